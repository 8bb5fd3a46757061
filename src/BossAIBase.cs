/*
 * Base boss behaviour that holds state, direction, timing and the attack list, and handles damage,
 * death, patrol movement and facing. Build must run first. It fetches BossControll and BossAIData
 * from the same object, takes the current player as target, sets Idle with Left as the fallback
 * direction, rotates the model and then calls the subclass's OnInit. TakeDamage updates HP through
 * BossAIData, shows a floating number and a hurt flash, and calls OnDie when HP reaches zero. The
 * attack methods are empty virtual hooks for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAIBase : MonoBehaviour, ITakeDamage
{
    #region 相关属性

    //boss的状态属性
    [SerializeField] protected Boss_State_Enum currentState;
    [SerializeField] protected Boss_Phase_Enum currentPhase;
    /// <summary>
    /// Read by subclass update loops to choose what runs each step.
    /// </summary>
    [SerializeField] protected Boss_Action_Enum currentAction;
    [SerializeField] protected Boss_Direction_Enum currentDirection;

    //boss自身控制器脚本
    protected BossControll bossControll;
    //boss移动速度
    [SerializeField] protected float movementSpeed = 0.05f;
    //boss的数据脚本
    public BossAIData bossAIData;
    [SerializeField] protected List<int> attackTypeList = new List<int>();              //攻击方法列表
    //boss的攻击目标
    protected PlayerController target;
    protected AnimatorStateInfo stateInfo;
    //记录计时器的开始时间
    protected float attackStartTime;
    //记录boss待机时的开始时间
    protected float idleStartTime;
    /// <summary>
    /// Only the first entry is used here, as the anchor for floating damage numbers, so it must
    /// hold at least one entry.
    /// </summary>
    public List<Transform> canBeAttackedPositions;

    //boss的idle计时器
    protected float idleTime = 2.5f;
    #endregion


    #region 构造函数
    /// <summary>
    /// While true, TakeDamage discards every hit.
    /// </summary>
    public bool isShowUp = false;

    public void Build(Boss_Phase_Enum phase, Boss_Direction_Enum direction)
    {
        bossControll = GetComponent<BossControll>();
        bossAIData = GetComponent<BossAIData>();

        target = PlayerController.curPlayer;

        currentState = Boss_State_Enum.Stage_Normal;
        currentPhase = phase;
        // none falls back to Left, so RotateBoss gets a side direction at build.
        currentDirection = direction == Boss_Direction_Enum.none ? Boss_Direction_Enum.Boss_Direction_Left : direction;
        currentAction = Boss_Action_Enum.Idle;
        idleStartTime = Time.time;
        RotateBoss();
        
        // OnInit runs last so a subclass can override the action set above, as Boss9 replaces Idle
        // with Wait.
        OnInit();
    }
    #endregion

    #region 状态响应的方法
    protected virtual void OnInit() { }

    protected virtual void Attack1() { }

    protected virtual IEnumerator Attack1Yield()
    {
        yield return null;
    }

    protected virtual void Attack2() { }

    protected virtual IEnumerator Attack2Yield()
    {
        yield return null;
    }

    protected virtual void Attack3()
    {
    }

    protected virtual IEnumerator Attack3Yield()
    {
        yield return null;
    }

    protected virtual void Attack4() { }

    protected virtual IEnumerator Attack4Yield()
    {
        yield return null;
    }

    protected virtual void Attack5() { }

    protected virtual IEnumerator Attack5Yield()
    {
        yield return null;
    }
    #endregion

    #region 公共方法
    
    //实现ITakeDamage
    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
    {
        // Hits are dropped once HP is 0, so this path reaches OnDie at most once.
        if (bossAIData.Data.Hp <= 0)
        {
            return;
        }
        if (isShowUp)
        {
            return;
        }
        // -1 means no damage. Other values are cast to int (12.7 becomes 12) and passed to
        // BossAIData.Damage, where a negative value heals.
        if (damage != -1)
        {
            bossAIData.Damage((int)damage);
            if (damageType == DAMAGE_TYPE_ENUM.damage_type_normal)
            {
                FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, canBeAttackedPositions[0].gameObject);
            }
            else if (damageType == DAMAGE_TYPE_ENUM.damage_type_skill)
            {
                FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, canBeAttackedPositions[0].gameObject);
            }
            else if (damageType == DAMAGE_TYPE_ENUM.damage_type_critical)
            {
                FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, canBeAttackedPositions[0].gameObject);
            }
            MainGameUIManager.Instance.UpdateBossHp();

            StartCoroutine(bossAIData.OnHurt());

            // Damage clamps at 0, so a killing blow of any size leaves HP exactly at zero and
            // triggers death here.
            if (bossAIData.Data.Hp <= 0)
            {
                OnDie();
            }
        }
    }
    #endregion

    #region 攻击状态的方法

    //死亡方法
    protected virtual void OnDie()
    {
        Dead();
    }

    /// <summary>
    /// boss死亡
    /// </summary>
    protected virtual void Dead()
    {
        LevelManager.Instance.sceneCamera.isBossTime = false;
        bossAIData.isDead = true;
        bossControll.MAnimator.SetTrigger(bossControll.ani_Die);
        // Removing the rigidbody and disabling the collider stop physics and further contact; the
        // level is then set to the win state.
        Destroy(GetComponent<Rigidbody>());
        bossControll.MCollider.enabled = false;
        LevelManager.gameIsOver = true;
        LevelManager.Instance.WaitTimeWin = 0.5f;
        LevelManager.Instance.GameState = Game_State_Enum.S_Win;
        PlayerController.curPlayer.GameFinish();
    }

    /// <summary>
    /// 路径移动方法
    /// </summary>
    protected virtual void Patrol(float movementRate = 1)
    {
        if (currentAction != Boss_Action_Enum.Patrol)
        {
            currentAction = Boss_Action_Enum.Patrol;
            bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 1);
        }
        RunEvent(movementRate);
    }

    //跑动方法
    protected virtual void RunEvent(float movementRate = 1)
    {
        // Each call moves 0.05 × movementRate along local x toward the facing side, for example
        // 0.1 units at rate 2. The boss turns instead once the distance on that side is 0.5 or
        // less. Both checks are plain ifs, so after a turn to Right the Right branch runs in the
        // same call.
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Left)
        {
            if (bossAIData.leftDistance <= 0.5f)
            {
                TurnAround();
            }
            else
            {
                transform.localPosition += new Vector3(-movementSpeed * movementRate, 0, 0);
            }
        }
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Right)
        {
            if (bossAIData.rightDistance <= 0.5f)
            {
                TurnAround();
            }
            else
            {
                transform.localPosition += new Vector3(movementSpeed * movementRate, 0, 0);
            }
        }
    }

    //boss旋转方法
    protected virtual void RotateBoss()
    {
        // Left faces -90 degrees about y, Right +90, and any other value 180.
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Left)
        {
            transform.localEulerAngles = Vector3.up * -90;
        }
        else if (currentDirection == Boss_Direction_Enum.Boss_Direction_Right)
        {
            transform.localEulerAngles = Vector3.up * 90;
        }
        else
        {
            transform.localEulerAngles = Vector3.up * 180;
        }
    }

    //转向方法
    protected virtual void TurnAround()
    {
        //左转右
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Left && bossControll.m_ColliderLeft)
        {
            // Reached only when BossControll's left flag is set; without it the boss keeps its
            // facing and RunEvent tries again on the next call.
            currentDirection = Boss_Direction_Enum.Boss_Direction_Right;
            RotateBoss();
        }
        //右转左
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Right && bossControll.m_ColliderRight)
        {
            currentDirection = Boss_Direction_Enum.Boss_Direction_Left;
            RotateBoss();
        }
    }

    /// <summary>
    /// 面向玩家的朝向方法
    /// </summary>
    protected virtual bool TurnAroundForwardPlayer()
    {
        bool turned = false;
        // A player at the same x counts as being to the right. turned reports whether the facing
        // flipped; for example, a Left-facing boss at x 2 with the player at x 5 becomes Right and
        // returns true.
        if (transform.position.x <= PlayerController.curPlayer.transform.position.x)
        {
            turned = currentDirection == Boss_Direction_Enum.Boss_Direction_Left;
            currentDirection = Boss_Direction_Enum.Boss_Direction_Right;
            transform.localEulerAngles = Vector3.up * 90;
        }
        else
        {
            turned = currentDirection == Boss_Direction_Enum.Boss_Direction_Right;
            currentDirection = Boss_Direction_Enum.Boss_Direction_Left;
            transform.localEulerAngles = Vector3.up * -90;
        }
        return turned;
    }

    #endregion
}
