/*
 * Holds an enemy's per-instance data: stats in Data, health and hp bar, attack asset names,
 * distances to the player and the ignore-target timer. Awake merges the child renderers into one
 * skinned mesh and keeps its materials, which OnInit, OnHurt and OnDead tint through _Emission and
 * _DEAD. Build runs on each use. It loads stats, resets the materials and the hp bar, then builds
 * whichever ground or air AI component is attached. Damage changes Hp and the hp bar and returns
 * the amount applied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DigitalOpus.MB.Core;

/// <summary>  
/// Enemy数据类   
/// </summary>  
public class EnemyAIData:MonoBehaviour
{
    //属性
    public Enemy_Type_Enum enemyIndex;

    public Enemy_AttackType_Enum attackType = Enemy_AttackType_Enum.enemy_attacktype_remote;

    //属性
    public GameDataEnemy Data;

    //死亡状态
    public bool isDead = false;

    private EnemyGroundAI groundAI;
    private EnemyAirAI airAI;

    //属性
    public SkinnedMeshRenderer skinnedMeshRenderer;
    /// <summary>
    /// Material instances of the combined renderer; this stays empty when no combined mesh was
    /// found, and the tint methods then do nothing.
    /// </summary>
    private List<Material> materials = new List<Material>();

    //颜色
    private Color normalColor = new Color(0, 0, 0);
    private Color hurtColor = new Color(0.4f, 0.4f, 0.4f);

    public Transform center;
    public GameObject hpPos;
    public HpBar hpBar;

    public bool invincible = false;
    
    public string m_AttackAudio;
    public string m_Bullet;
    public string m_Explosion;
    public string m_DeadEffect;
    public string m_DeadAudio;

    //与玩家之间的距离
    public float distance = 0;
    public float distanceX = 0;
    public float distanceY = 0;

    //仇恨值系统-目前只针对矿坑怪
    public bool isIngoreTarget = false;
    /// <summary>
    /// Countdown for isIngoreTarget; OnIngoreTarget and Build reset it to 0.5.
    /// </summary>
    private float ingoreTargetTime = 0.5f;
    public GameObject aim;

    //燃烧弹
    public Bullet4Explosion burning;
    public Transform Bullet4ExplosionRoot;

    void Awake()
    {
        MeshBaker();
    }

    private void MeshBaker()
    {
        MB3_MeshBaker mb3 = this.gameObject.AddComponent<MB3_MeshBaker>();
        var goList = new List<GameObject>();
        var mrs = this.GetComponentsInChildren<MeshRenderer>();
        var srs = this.GetComponentsInChildren<SkinnedMeshRenderer>();

        // Renderers whose name contains "hp", or whose tag contains Bacthing_Pass, are left out of
        // the merge.
        for (int i = 0; i < mrs.Length; i++)
            if (!mrs[i].name.Contains("hp") && !mrs[i].tag.Contains("Bacthing_Pass"))
            {
                goList.Add(mrs[i].gameObject);
            }

        for (int i = 0; i < srs.Length; i++)
            if (!srs[i].name.Contains("hp") && !srs[i].tag.Contains("Bacthing_Pass"))
            {
                goList.Add(srs[i].gameObject);
            }

        //下面的代码参考自MB3_EditorMethods->BuildPrefabFromSelection

        mb3.meshCombiner.renderType = MB_RenderType.skinnedMeshRenderer;
        mb3.AddDeleteGameObjects(goList.ToArray(), null, true);
        mb3.Apply();

        // The baker's output is found by its generated name. If it is missing, nothing below runs
        // and materials stays empty.
        var gmesh = GameObject.Find(this.name + "-mesh-mesh");
        if (gmesh)
        {
            Transform more = gmesh.transform.parent;

            // Renamed so that a later Find for the "-mesh-mesh" name doesn't match this object.
            gmesh.name = this.name + "CombinedMesh";
            var r = gmesh.GetComponent<SkinnedMeshRenderer>();
            r.skinnedMotionVectors = false;
            r.updateWhenOffscreen = true;
            r.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            r.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            r.receiveShadows = false;
            r.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
            r.allowOcclusionWhenDynamic = false;
            this.skinnedMeshRenderer = r;
            // Renderer.materials gives this renderer its own material instances, so tinting them
            // leaves other enemies unchanged.
            this.materials = new List<Material>(r.materials);

            // Moved under the enemy before its old parent is destroyed, otherwise the mesh would
            // be destroyed with it.
            gmesh.transform.SetParent(this.transform);

            //残留着‘last’的扩展命名,这里最好删除
            Destroy(more.gameObject);
            //将添加的所有组件都销毁， MB3_MeshBaker
            Destroy(mb3);
        }
    }

    public void Build(StEnemy stEnemy)
    {
        //初始化静态数据
        Data.SetEnemyData(stEnemy, 1f);

        //初始化数据 
        OnInit();

        //hpBar
        BuildHpBar();

        //go on GroundAI
        groundAI = this.GetComponent<EnemyGroundAI>();
        // Each AI component is optional and is built only if present. This runs after the stats
        // and hp bar are ready, because Enemy9.Build hides the hp bar again.
        if(groundAI)
        groundAI.Build();

        airAI = this.GetComponent<EnemyAirAI>();
        if (airAI)
            airAI.Build();

        isIngoreTarget = false;
        ingoreTargetTime = 0.5f;
    }

    public void BuildHpBar()
    {
        if (this.hpBar != null)
        {
            this.hpBar.gameObject.SetActive(true);
        }
        else
        {
            // The hp bar is created once under the enemy spawn pool and reused by later builds.
            this.hpBar = HpBar.ShowHpBar(LevelManager.Instance.enemySpawnPool.gameObject, hpPos.transform, HpBar.HpBar_Type.Enemy);
        }

        //更新hpbar
        this.hpBar.UpdateHp(1f);
    }

    void OnInit()
    {
        foreach (var m in materials)
        {
            m.SetColor("_Emission", normalColor);
            // Sets _DEAD to 1, the value OnDead counts down from.
            m.SetFloat("_DEAD", 1);
        }
    }

    public void OnBurning(string explosion)
    {
        // Spawns a burning effect the first time and replaces one marked released; otherwise it
        // restores the existing one.
        if (burning == null)
        {
            burning = PlayerController.playerSpawnPool.Spawn(explosion, Vector3.zero, Quaternion.identity).GetComponent<Bullet4Explosion>();
            burning.Build();
            burning.transform.SetParent(Bullet4ExplosionRoot, false);
            burning.transform.localScale = Vector3.one;
        }
        else if (burning.isRelease)
        {
            burning.ReleaseImmediate();
            burning = PlayerController.playerSpawnPool.Spawn(explosion, Vector3.zero, Quaternion.identity).GetComponent<Bullet4Explosion>();
            burning.Build();
            burning.transform.SetParent(Bullet4ExplosionRoot, false);
            burning.transform.localScale = Vector3.one;
        }
        else
        {
            burning.Restore();
        }
    }

    public IEnumerator OnHurt()
    {
        foreach (var m in materials)
        {
            m.SetColor("_Emission", hurtColor);
        }
        // The hurt tint lasts 0.2 s, so this must run as a coroutine.
        yield return new WaitForSeconds(0.2f);

        foreach (var m in materials)
        {
            m.SetColor("_Emission", normalColor);
        }

    }

    public IEnumerator OnDead()
    {
        // Lowers _DEAD by the frame time each frame starting from 1. The loop has no exit, so it
        // runs until the coroutine is stopped or the object is disabled.
        float dead = 1;
        while (true)
        {
            dead -= Time.deltaTime;
            foreach (var m in materials)
            {
                m.SetFloat("_DEAD", dead);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void OnTarget()
    {

    }

    public void OnTargetLost()
    {

    }

    public void OnIngoreTarget()
    {
        if (isIngoreTarget)
        {
            // Each call subtracts the frame time; once a total of 0.5 s has passed while flagged,
            // the flag clears and the timer resets.
            ingoreTargetTime -= Time.deltaTime;
            if (ingoreTargetTime <= 0f)
            {
                isIngoreTarget = false;
                ingoreTargetTime = 0.5f;
            }
        }
    }

    public int Damage(int damage)
    {
        if (damage >= 0)
        {
            // Damage above the remaining Hp is clamped: for example, Hp 30 with damage 50 sets Hp
            // to 0 and returns 30.
            if (damage > Data.Hp)
            {
                int _damage = Data.Hp;
                Data.Hp = 0;
                return _damage;
            }
            else
            {
                Data.Hp -= damage;
                hpBar.UpdateHp((float)Data.Hp / (float)Data.MaxHp);
                return damage;
            }
        }
        else
        {
            // Negative damage heals, capped at MaxHp; what was actually healed is returned.
            if ((Data.Hp - damage) >= Data.MaxHp)
            {
                // The result here is Hp minus MaxHp, a negative number: Hp 80, MaxHp 100 and
                // damage -30 give 110 >= 100, so Hp becomes 100 and -20 is returned.
                damage = Data.Hp - Data.MaxHp;
                Data.Hp = Data.MaxHp;
                hpBar.UpdateHp(1);
                return damage;
            }
            else
            {
                // Subtracting a negative value raises Hp: Hp 50 with -10 becomes 60 and -10 is
                // returned.
                Data.Hp -= damage;
                hpBar.UpdateHp((float)Data.Hp / (float)Data.MaxHp);
                return damage;
            }
        }
    }
}
