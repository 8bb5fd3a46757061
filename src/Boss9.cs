/*
 * Drives one boss that waits through its entrance, then rests 1.5 seconds between attacks and
 * picks one of three attacks at random. Each attack coroutine first sets Wait and stops movement.
 * After 0.5 seconds it faces the player and sets an animator flag, and after a fixed time it calls
 * AttackCallBack, which clears the flags and returns to Idle so FixedUpdate can roll the next
 * attack. The public callbacks spawn bombs, discs and charge effects from the enemy pool at
 * shootPos1 or shootPos2, and they freeze the animator during charge windups. During attack three
 * gravity is off, and each physics step the boss is moved onto the spawned Boss9Skill3 sphere
 * while a Boss9Skill4 damage zone rides along.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss9 : BossAIBase
{
    public Transform shootPos1;
    public Transform shootPos2;
    /// <summary>
    /// 是否已经充能过技巧2
    /// </summary>
    bool skill2Charge = false;
    Transform skill3;               //技巧3
    bool isSkilling3;               //是否正在放技能三（吸气）
    Vector3 dir;                    //技能3运动的方向
    /// <summary>
    /// Tween that lifts the boss in attack two; its from and to are rewritten on each use, so it
    /// always starts at the current position.
    /// </summary>
    public TweenPosition bossTp;

    #region 状态响应的方法
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInit()
    {
        //设置显示boss登场
        isShowUp = true;
        //设置boss状态
        attackTypeList = new List<int>() { 1, 2, 3 };
        bossAIData.OnTarget();
        // Starts in Wait rather than the Idle that Build set, so FixedUpdate rolls no attack until
        // ShowUpCallBack sets Idle and restarts idleStartTime.
        currentAction = Boss_Action_Enum.Wait;
    }

    private void FixedUpdate()
    {
        // Pause, revive and waiting states freeze the whole step, including the attack-three
        // follow below.
        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause ||
            LevelManager.Instance.GameState == Game_State_Enum.S_Revice ||
            LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
        {
            return;
        }
        if (bossAIData.isDead)
        {
            return;
        }
        switch (currentAction)
        {
            case Boss_Action_Enum.Die:
                break;
            case Boss_Action_Enum.Patrol:

                break;
            case Boss_Action_Enum.Attack1:
                break;
            case Boss_Action_Enum.Attack2:

                break;
            case Boss_Action_Enum.Attack3:

                break;
            case Boss_Action_Enum.Attack4:

                break;
            case Boss_Action_Enum.Attack5:

                break;
            case Boss_Action_Enum.Idle:
                // Starting an attack runs the coroutine up to its first yield at once, which sets
                // Wait, so this branch starts just one attack per idle period.
                if (Time.time - idleStartTime >= 1.5f)
                {
                    RandomAttackType();
                }
                break;
            case Boss_Action_Enum.Wait:
                break;
        }
        // Attack3Yield sets isSkilling3 and spawns skill3 in the same synchronous step, so skill3
        // is already assigned whenever this reads it.
        if (isSkilling3)
        {
            transform.position = skill3.position;
        }
    }

    //显示登场的回调
    public void ShowUpEvent()
    {
        LevelManager.Instance.sceneCamera.StartShake(1, 0.1f);
        LevelManager.Instance.enemySpawnPool.Spawn("Boss9ShowUp", transform.position, Quaternion.identity);
    }

    /// <summary>
    /// 显示boss登场时的动画回调
    /// </summary>
    public void ShowUpCallBack()
    {
        //从待机开始计算
        idleStartTime = Time.time;
        currentAction = Boss_Action_Enum.Idle;
        // Clearing isShowUp lets the base TakeDamage apply hits again.
        isShowUp = false;
    }

    /// <summary>
    /// 攻击方法一：向左/右前方抛出一个球形炸弹，碰到玩家或3秒后爆炸
    /// </summary>
    protected override IEnumerator Attack1Yield()
    {
        // Wait keeps the Idle branch in FixedUpdate from starting another attack during this
        // windup.
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0);

        //等待0.5秒强制转向玩家
        yield return new WaitForSeconds(0.5f);
        TurnAroundForwardPlayer();

        currentAction = Boss_Action_Enum.Attack1;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, true);
        // Attack one ends after a fixed 1.5 seconds; AttackCallBack does nothing if the boss died
        // in the meantime.
        yield return new WaitForSeconds(1.5f);
        AttackCallBack();
    }

    //发射炸弹的回调
    public void Attack1CallBack()
    {
        //创建炸弹
        Transform go = LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill1", shootPos1.position, Quaternion.identity);
        // Boss9Skill1.Build uses the direction's int value as the sign of the horizontal impulse,
        // so the bomb goes the way TurnAroundForwardPlayer set the boss to face.
        go.GetComponent<Boss9Skill1>().Build(currentDirection);
    }

    //发射炸弹充能开始的回调
    public void Attack1ChargeCallBack()
    {
        LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill1Charge", shootPos1.position, Quaternion.identity);
        StartCoroutine(Attack1ChargeCallBackDelay());
    }

    //attack1的蓄力动画时间
    IEnumerator Attack1ChargeCallBackDelay()
    {
        // Disabling the animator holds the current pose for 0.5 seconds while the charge effect
        // plays, then re-enabling resumes the animation.
        bossControll.MAnimator.enabled = false;
        yield return new WaitForSeconds(0.5f);
        bossControll.MAnimator.enabled = true;
    }

    /// <summary>
    /// 攻击方法二：跳起后向左/右前方抛出一个飞盘炸弹，碰壁反弹，碰到玩家或4秒后爆炸
    /// </summary>
    protected override IEnumerator Attack2Yield()
    {
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0);

        //等待0.5秒强制转向玩家
        yield return new WaitForSeconds(0.5f);
        // Reset here so Attack2ChargeCallBack spawns its charge effect only on its first call in
        // this attack.
        skill2Charge = false;
        TurnAroundForwardPlayer();

        currentAction = Boss_Action_Enum.Attack2;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack2, true);

        // Gravity is off so the rigidbody does not pull against the tween; JumpFallCallBack turns
        // it back on.
        bossControll.MRigidbody.useGravity = false; ;
        bossTp.from = transform.position;
        // For example, from y 1.0 the tween runs to y 3.5.
        bossTp.to = transform.position + Vector3.up * 2.5f;
        bossTp.ResetToBeginning();
        bossTp.PlayForward();

        // 3.5 seconds covers the rise, throw and fall before the boss returns to Idle.
        yield return new WaitForSeconds(3.5f);
        AttackCallBack();
    }

    /// <summary>
    /// 发射飞盘炸弹
    /// </summary>
    public void Attack2CallBack()
    {
        // The disc moves along its -right axis, so z = 45 gives about (-0.71, -0.71), down and
        // left, and z = 135 gives about (0.71, -0.71), down and right, matching the facing.
        LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill2", shootPos2.position, Quaternion.Euler(currentDirection == Boss_Direction_Enum.Boss_Direction_Left ? Vector3.forward * 45 : Vector3.forward * 135));
    }

    /// <summary>
    /// attack2飞盘的充能动画
    /// </summary>
    public void Attack2ChargeCallBack()
    {
        // Repeated calls within one attack spawn the charge effect and freeze the animator only
        // once.
        if (!skill2Charge)
        {
            skill2Charge = true;
            LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill2Charge", shootPos2.position, Quaternion.identity);
            StartCoroutine(Attack2ChargeCallBackDelay());
        }
    }

    //飞盘的蓄力动画时间
    IEnumerator Attack2ChargeCallBackDelay()
    {
        bossControll.MAnimator.enabled = false;
        yield return new WaitForSeconds(0.5f);
        bossControll.MAnimator.enabled = true;
    }

    /// <summary>
    /// 跳跃下落的回调
    /// </summary>
    public void JumpFallCallBack()
    {
        bossControll.MRigidbody.useGravity = true;
    }

    /// <summary>
    /// 跳跃结束的回调
    /// </summary>
    public void JumpEndCallBack()
    {
        LevelManager.Instance.sceneCamera.StartShake(1, 0.1f);
    }

    /// <summary>
    /// 攻击方法三：生成一个反弹移动的球体，boss跟随其移动并带有持续伤害区域，持续4秒
    /// </summary>
    protected override IEnumerator Attack3Yield()
    {
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0);

        //等待0.5秒强制转向玩家
        yield return new WaitForSeconds(0.5f);
        TurnAroundForwardPlayer();

        currentAction = Boss_Action_Enum.Attack3;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, true);

        isSkilling3 = true;
        bossControll.MRigidbody.useGravity = false;
        // The sphere and zone are spawned before the 4-second wait, so the follow in FixedUpdate
        // has a target from the first step.
        Attack3CallBack();

        yield return new WaitForSeconds(4);

        isSkilling3 = false;
        // Skips the rigidbody once the boss is dead, because Dead destroys it.
        if (!bossAIData.isDead)
        {
            bossControll.MRigidbody.useGravity = true;
        }
        AttackCallBack();
    }

    public void Attack3CallBack()
    {
        // Kept in skill3 so FixedUpdate can snap the boss onto it.
        skill3 = LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill3", transform.position, Quaternion.identity);

        Transform go = LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill4", transform.position, Quaternion.identity);
        // Build parents the zone to the boss so it moves with it; the zone despawns itself after 4
        // seconds.
        go.GetComponent<Boss9Skill4>().Build(transform, currentDirection);
    }

    /// <summary>
    /// 攻击结束
    /// </summary>
    public void AttackCallBack()
    {
        // After death the state Dead left stays in place, so no further attack is scheduled.
        if (bossAIData.isDead)
        {
            return;
        }
        // Restarting idleStartTime gives the next 1.5-second gap before FixedUpdate rolls an
        // attack.
        idleStartTime = Time.time;
        currentAction = Boss_Action_Enum.Idle;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack2, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, false);
    }

    /// <summary>
    /// 死亡
    /// </summary>
    protected override void Dead()
    {
        StopCoroutine(Attack1Yield());
        StopCoroutine(Attack2Yield());
        StopCoroutine(Attack3Yield());
        base.Dead();
    }

    /// <summary>
    /// 随机攻击攻击方法
    /// </summary>
    void RandomAttackType()
    {
        // Integer Random.Range excludes its upper bound, so with {1, 2, 3} each entry is equally
        // likely. Any other value hits default and starts nothing, which leaves the boss Idle so
        // it rolls again on the next step.
        int randomType = attackTypeList[Random.Range(0, attackTypeList.Count)];
        switch (randomType)
        {
            default:
                break;
            case 1:
                StartCoroutine(Attack1Yield());
                break;
            case 2:
                StartCoroutine(Attack2Yield());
                break;
            case 3:
                StartCoroutine(Attack3Yield());
                break;
        }
    }
    #endregion


}
