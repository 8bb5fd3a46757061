/*
 * Base component for damageable scene objects such as turrets. On Start it scales the level's
 * turret hp and attack by per-type rates into the attached data and, if asked, shows an enemy hp
 * bar. Every frame it records how far the current player is and counts down the ignore-target
 * flag. Subclasses read the distance fields to decide when to act, run Hurt as a coroutine for a
 * hit flash, and override Build to take string parameters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneObjectBase : MonoBehaviour
{
    /// <summary>
    /// GetDataRateByTurretType switches on these values; Nothing has no case, so it keeps the
    /// serialized rates.
    /// </summary>
    public enum TurretType
    { 
        Nothing = 0,
        Base,
        Core,
        CannonTurret,
        Flamethrower,
        LaserTurret,
        LightingMaker,
        MortarTurret,
        RadarTurret,
        SpreadTurret,
    }
    /// <summary>
    /// The values also work as signs along x: Left is -1, Right is 1.
    /// </summary>
    public enum SceneObject_Direction
    {
        Nothing = 0,
        Left = -1,
        Right = 1,
    }
    public SceneObject_Direction curDirection = SceneObject_Direction.Left;
    public TurretType curTurretType;
    public SceneObjectData data;
    [SerializeField]
    protected List<MeshRenderer> meshs = null;
    [SerializeField]
    protected List<SkinnedMeshRenderer> skinMeshs = null;
    [SerializeField]
    protected float force = 0;
    [SerializeField]
    protected float dataAttackRate = 1;
    [SerializeField]
    protected float dataHpRate = 1;

    [SerializeField]
    protected bool needHpBar = false;
    [SerializeField]
    protected GameObject hpPos = null;
    protected HpBar hpBar = null;

    public Transform center;

    public float distance;
    public float distanceX;
    public float distanceY;

    public bool isDestroyed;
    public bool isIngoreTarget;

    /// <summary>
    /// Channel values from 0 to 255 are divided by 255 to fit Color's 0 to 1 range.
    /// </summary>
    protected Color hurtColor = new Color(249.0f / 255.0f, 94.0f / 255.0f, 94.0f / 255.0f);

    public TweenScale aimTs = null;

    /// <summary>
    /// Seconds isIngoreTarget stays true once set; OnIngoreTarget puts it back to 0.5 after each
    /// expiry.
    /// </summary>
    private float ingoreTargetTime = 0.5f;

    protected virtual void Start()
    {
        SetData();
        if (needHpBar)
        {
            // hpPos has to be assigned whenever needHpBar is set, because it serves as both parent
            // and anchor.
            hpBar = HpBar.ShowHpBar(hpPos, hpPos.transform, HpBar.HpBar_Type.Enemy);
        }
    }

    protected virtual void Update()
    {
        // Needs PlayerController.curPlayer to be set; SpreadTurret checks it before calling this.
        distance = Vector3.Distance(PlayerController.curPlayer.transform.position, this.transform.position);
        // Per-axis gaps: player at (3,1) and object at (0,5) give distanceX 3, distanceY 4,
        // distance 5.
        distanceX = Mathf.Abs(PlayerController.curPlayer.transform.position.x - this.transform.position.x);
        distanceY = Mathf.Abs(PlayerController.curPlayer.transform.position.y - this.transform.position.y);
        OnIngoreTarget();
    }

    private void SetData()
    {
        GetDataRateByTurretType();
        // The cast truncates: turretHp 100 at rate 1.5 gives 150, and turretAttack 7 at rate 0.3
        // gives 2.
        data.hp = (int)(LevelManager.Instance.stMap.turretHp * dataHpRate);
        data.damage = (int)(LevelManager.Instance.stMap.turretAttack * dataAttackRate);
        // maxHp is fixed at the starting hp so an hp bar can show hp divided by maxHp.
        data.maxHp = data.hp;
    }

    /// <summary>
    /// Only CannonTurret and MortarTurret join LevelManager's turret list, and types without a
    /// dataHpRate line keep their serialized hp rate.
    /// </summary>
    protected void GetDataRateByTurretType()
    {
        switch (curTurretType)//拿场景物件枚举类型判断
        {
            case TurretType.Base:
                dataAttackRate = 1;
                break;
            case TurretType.Core:
                dataAttackRate = 1;
                break;
            case TurretType.CannonTurret:
                dataAttackRate = 1;
                dataHpRate = 1;
                LevelManager.Instance.turrets.Add(this);
                break;
            case TurretType.Flamethrower:
                dataAttackRate = 1;
                break;
            case TurretType.LaserTurret:
                dataAttackRate = 0.3f;
                dataHpRate = 2;
                break;
            case TurretType.LightingMaker:
                dataAttackRate = 0.5f;
                break;
            case TurretType.MortarTurret:
                dataAttackRate = 1.5f;
                dataHpRate = 1.5f;
                LevelManager.Instance.turrets.Add(this);
                break;
            case TurretType.RadarTurret:
                dataAttackRate = 0.7f;
                break;
            case TurretType.SpreadTurret:
                dataAttackRate = 0.5f;
                dataHpRate = 1.5f;
                break;
        }
    }



    public virtual void Build(params string[] properties)
    {

    }

    protected IEnumerator Hurt()
    {
        if (meshs != null && meshs.Count > 0)
        {
            foreach (MeshRenderer temp in meshs)
            {
                // Reading material gives each renderer its own material instance, so only this
                // object is tinted.
                temp.material.color = hurtColor;
            }
        }

        if (skinMeshs != null && skinMeshs.Count > 0)
        {
            foreach (SkinnedMeshRenderer temp in skinMeshs)
            {
                temp.material.color = hurtColor;
            }
        }
        // After 0.1 seconds every renderer is set to white, not to the colour it held before the
        // hit.
        yield return new WaitForSeconds(0.1f);
        if (meshs != null && meshs.Count > 0)
        {
            foreach (MeshRenderer temp in meshs)
            {
                temp.material.color = Color.white;
            }
        }

        if (skinMeshs != null && skinMeshs.Count > 0)
        {
            foreach (SkinnedMeshRenderer temp in skinMeshs)
            {
                temp.material.color = Color.white;
            }
        }

    }

    public void OnTarget()
    {

    }

    public void OnTargetLost()
    {

    }

    /// <summary>
    /// Runs every frame from Update; at 60 frames per second the flag clears after about 30 frames.
    /// </summary>
    protected void OnIngoreTarget()
    {
        if (isIngoreTarget)
        {
            ingoreTargetTime -= Time.deltaTime;
            if (ingoreTargetTime <= 0)
            {
                isIngoreTarget = false;
                ingoreTargetTime = 0.5f;
            }
        }
    }
}
