/*
 * Adds environment sensing, raw movement and spawn-time setup to enemies. Every physics step
 * FixedUpdate clears the contact flags and recasts short rays below and to each side, so the flags
 * and terrain data describe the latest step and subclasses such as EnemyAirAI steer by them. The
 * movement helpers shift localPosition directly instead of using physics. Init picks whichever
 * ground or air AI is present, resets the spawn-trigger flags, builds EnemyAIData from
 * LevelManager's table and registers it in LevelManager.enemies.
 */
using UnityEngine;

public class EnemyControll : EnemyComponent
{
    
	public bool m_ColliderBelow;//底部碰撞
	public bool m_ColliderLeftBelow;//左部碰撞
	public bool m_ColliderRightBelow;//右部碰撞
	public bool m_ColliderLeft;//左部碰撞
	public Transform leftSceneObject;
	public bool m_ColliderRight;//右部碰撞
	public Transform rightSceneObject;
	public bool m_ColliderAbove;

    public float terrainHeight;     //#region 平台的高度
	public string tempRoad;
	public Transform tempRoadTransform;
	public string tempTop;
	public Transform tempTopTransform;
   public LayerMask layer;//碰撞层
   	private EnemyAIData enemyAIData;//自己




	public EnemyAIData m_EnemyAIData
	{ get
		{
			if ((enemyAIData == null))
			{
				enemyAIData = GetComponent <EnemyAIData>();
			}
			return enemyAIData;
		} set
		{
			enemyAIData = value;
		}
	}

	public EnemyGroundAI enemyGroundAI;
	public EnemyAirAI enemyFlyAI;
	public Enemy_Speical_AI enemySpeicalAI;
	public Enemy_Speical_AI_Type enemySpeicalAIType;
    private float m_RayOffSet = 0.5f;
    //出生点（后续工作会生成时注入）
    protected Transform spawnPoint;
    protected float heroX;
    protected float selfX;

    public bool isPowerfulEnemy = false;                            //是否是强力怪物
    public PowerfulEnemySpawnTrigger powerfulEnemySpawnTrigger;     //强力怪物触发器
    public bool isLoopEnemy = false;                            //是否是循环怪物
    public EnemyLoopSpawnTrigger enemyLoopSpawnTrigger;     //循环怪物触发器

    //影子部分
    protected GameObject shadow;

	private void Start()
    {
        if (transform.Find("shadow"))
            shadow = transform.Find("shadow").gameObject;

        // Collider bounds set the ray geometry: height is the upward ray origin, and half the
        // width offsets the edge rays below and the side ray reach.
        height = MCollider.bounds.size.y;
        width = MCollider.bounds.size.x / 2;
    }

    float height;
    float width;
    protected virtual void FixedUpdate()
    {
        // Reset must run first because the checks only ever set flags to true.
        Reset();
        CheckRayToBelow();
        CheckRayToSide();
    }
 	protected void CheckRayToAbove()
    {
        // This is not part of FixedUpdate, so m_ColliderAbove and tempTop change only when it is
        // called; the hit transform must have a grandparent for the name lookup.
        HitBox hit = GeneralFunction.DrawDebugRay(transform.position + Vector3.up * height, Vector3.up, m_RayOffSet, layer, true, Color.white);
		if (hit!=null)
		{
			m_ColliderAbove = true;
			tempTop = hit.value.parent.parent.name;
			tempTopTransform = hit.value;
		}
	}
	protected void CheckRayToBelow()
    {
        
        // The ray starts 0.2 above the pivot and is 0.5 long, so ground up to 0.3 below the pivot
        // counts; the hit transform needs a grandparent for tempRoad.
        HitBox hit = GeneralFunction.DrawDebugRay(transform.position + Vector3.up * 0.2f, -Vector3.up, m_RayOffSet, layer, true, Color.white);

        // The shadow sits 0.03 above the hit point: with pivot y 1 and hit distance 0.4 the ground
        // is at 0.8 and the shadow at 0.83.
        if (hit!=null)
		{
			m_ColliderBelow = true;
            terrainHeight = hit.value.position.y;
			tempRoad = hit.value.parent.parent.name;//获取父名称
			tempRoadTransform = hit.value;
            //影子位置
            if (shadow)
            shadow.transform.position = transform.position + Vector3.up * 0.2f - Vector3.up * hit.distance+Vector3.up*0.03f;
        }
        
        if (GeneralFunction.DrawDebugRay(transform.position + Vector3.up * 0.2f + Vector3.right * (-width), -Vector3.up, m_RayOffSet, layer, true, Color.white)!=null)
        {
            m_ColliderLeftBelow = true;
        }
        if (GeneralFunction.DrawDebugRay(transform.position + Vector3.up * 0.2f + Vector3.right * (width), -Vector3.up, m_RayOffSet, layer, true, Color.white)!=null)
        {
            m_ColliderRightBelow = true;
        }
        if(shadow)
        shadow.SetActive(m_ColliderBelow);
    }
   protected void CheckRayToSide()
    {
        // Only a hit on the Wall layer, or a Terrain object tagged Wall, blocks a side; other
        // terrain is hit but ignored. Rays reach 0.15 past half the collider width.
        LayerMask mask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Terrain");
        HitBox hit1 = GeneralFunction.DrawDebugRay(transform.position, Vector3.left, width + 0.15f, mask, true, Color.white);
        m_ColliderLeft = hit1 != null && ((hit1.layer.Equals("Terrain") && hit1.tag.Equals("Wall")) || hit1.layer.Equals("Wall")); ;        
        leftSceneObject = m_ColliderLeft ? hit1.value : null;

        HitBox hit2 = GeneralFunction.DrawDebugRay(transform.position, Vector3.right, width + 0.15f, mask, true, Color.white);
        m_ColliderRight = hit2 != null && ((hit2.layer.Equals("Terrain") && hit2.tag.Equals("Wall")) || hit2.layer.Equals("Wall"));
        rightSceneObject = m_ColliderRight ? hit2.value : null;
    }
    protected virtual void Reset()
    {
        m_ColliderBelow = false;
        m_ColliderLeft = false;
        m_ColliderRight = false;
        m_ColliderAbove = false;
        m_ColliderLeftBelow = false;
        m_ColliderRightBelow = false;
    }
    /// <summary>
    /// Moves by Time.timeScale rather than deltaTime, bypassing the rigidbody: force 0.2 at
    /// timeScale 0.5 moves 0.1 per call, and timeScale 0 freezes it.
    /// </summary>
    public void VerticalForce(float force)
	{
        transform.localPosition += new Vector3(0, force, 0) * Time.timeScale;
    }
    public void HorizonalForce(float force)
	{
        transform.localPosition += new Vector3(force, 0, 0) * Time.timeScale;
    }
    // 外部施加的力
    public void ExternalForce(Vector3 velocity)
	{
        transform.localPosition += velocity * Time.timeScale;
    }
    //死亡方法
    public void ShowDeathEffect()
    {
        GameObject go = NewSingleton<ResourceManager>.ShareInstance.LoadSyncAndInstantiate(PathTool.GetPathByResType(Resource_Type_Enum.E_EnemyDestoryEffect, "")) as GameObject;
        go.transform.position = transform.position + new Vector3(0, 0.5f, 0);
    }
    /// <summary>
    /// Clears the powerful and loop flags and triggers so nothing carries over to a reused
    /// instance, then runs the init for each AI component present.
    /// </summary>
    public void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        //地面怪物与空中怪物的AI初始化不通
        enemyGroundAI = GetComponent<EnemyGroundAI>();
        enemyFlyAI = GetComponent<EnemyAirAI>();
        //设置怪物状态
        isPowerfulEnemy = false;
        powerfulEnemySpawnTrigger = null;
        isLoopEnemy = false;
        enemyLoopSpawnTrigger = null;
        enemySpeicalAIType = _enemySpeicalAIType;

        if (enemyGroundAI != null)
        {
            InitGroundEnemy(_enemySpeicalAI);
        }
        if (enemyFlyAI != null)
        {
            InitFlyEnemy(_enemySpeicalAI);
        }
    }

    private void InitGroundEnemy(Enemy_Speical_AI _enemySpeicalAI)
    {
        enemySpeicalAI = _enemySpeicalAI;
        // Both init paths build the data from LevelManager.enemyData at this enemy's enemyIndex
        // and add it to LevelManager.enemies, which DeadYield later removes it from.
        m_EnemyAIData.Build(LevelManager.enemyData[m_EnemyAIData.enemyIndex]);
		LevelManager.Instance.enemies.Add(m_EnemyAIData);
    }
	public void SetSpawnPoint(Transform _spawnPoint)
    {
        spawnPoint = _spawnPoint;
    }
    private void InitFlyEnemy(Enemy_Speical_AI _enemySpeicalAI = Enemy_Speical_AI.Enemy_SpeicalAI_AIAction1)
    {
        enemySpeicalAI = _enemySpeicalAI;
        m_EnemyAIData.Build(LevelManager.enemyData[m_EnemyAIData.enemyIndex]);
        LevelManager.Instance.enemies.Add(m_EnemyAIData);
    }
    public void CameraShake(float shakeTime)
    {
        LevelManager.Instance.sceneCamera.StartShake(shakeTime, 0.25f);
    }

}
