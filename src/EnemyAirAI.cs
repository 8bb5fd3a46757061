/*
 * Drives an airborne enemy as a state machine kept in enemyAI. Update refreshes the distances to
 * the current player every frame, and the Patrol, Target and Attack steps read them to move the
 * enemy by direct position changes and to switch state. Build readies an instance so it faces the
 * player and starts in the target state. An attack spans three calls: Attack sets isAttacking and
 * fires the animation trigger, AttackCallBack lands the hit or shot, and AttackFinishCallBack
 * clears the flag. TakeDamage feeds hits into the shared EnemyAIData, and at zero hp DeadYield
 * tears the enemy down and returns it to the pool.
 */
using UnityEngine;
using System.Collections;

public class EnemyAirAI : EnemyControll, ITakeDamage
{
    public Enemy_AIR_AI enemyAI = Enemy_AIR_AI.enemy_air_idle;



    protected float patrolTime = 5;
    protected float m_AttackTemp;
    protected float m_IdleTemp;

    /// <summary>
    /// A value of 0 means no attack has happened yet, so the first attack skips the AttackSpeed
    /// cooldown; AttackCallBack also restamps it.
    /// </summary>
    protected float attackStartTime;//攻击开始时间
    protected float idleStartTime;//IDLE开始时间
    protected float patrolStartTime;//巡逻开始时间
    [SerializeField]
    protected GameObject m_Target;//目标

    // 高度修正值
    public float height;
    //怪物血量
    protected int hp;

    private EnemyShoot m_Shoot;//射击组件
    /// <summary>
    /// While true, Attack returns early and CheckDirection and RotateLookAtTarget keep the current
    /// facing; only AttackFinishCallBack and Build clear it.
    /// </summary>
    [SerializeField]
    protected bool isAttacking;//攻击标志位
    public bool isForceBattle;
    private void Awake()
    {
        m_Shoot = GetComponent<EnemyShoot>();
        m_Collider = GetComponent<CapsuleCollider>();
    }

    /// <summary>
    /// 设计
    /// </summary>
    public virtual void Build()
    {
        // Undoes what DeadYield and OnWrap change (isDead, the Skip layer, the disabled Animator
        // and component), so a pooled instance can be reused; PlayerController.curPlayer must be
        // set, since it is read at once.
        m_EnemyAIData.isDead = false;
        gameObject.layer = (LayerMask.NameToLayer("Enemy"));
        MAnimator.enabled = true;//设置Animator可用
        m_Collider.enabled = true;
        m_Collider.isTrigger = false;
        this.enabled = true;
        MAnimator.SetTrigger(ani_Idle);
        isAttacking = false;
        isForceBattle = false;
        m_Target = (PlayerController.curPlayer.gameObject);
        enemyAI = (Enemy_AIR_AI.enemy_air_target);
        MDirection = (m_Target.transform.position.x > transform.position.x ? Enemy_Direction.enemy_dir_right : Enemy_Direction.enemy_dir_left);
        RotateLookAtTarget();
    }

    protected virtual void Update()
    {
        //计算和英雄距离
        m_EnemyAIData.distance = (Vector3.Distance(PlayerController.curPlayer.transform.position, transform.position));
        m_EnemyAIData.distanceX = (Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x));
        m_EnemyAIData.distanceY = (Mathf.Abs(PlayerController.curPlayer.transform.position.y - transform.position.y));
    }


    protected void Patrol()
    {
        // This compares the full 3D distance, not distanceX, so height difference counts toward
        // the warning range.
        if (m_EnemyAIData.distance <= ((m_EnemyAIData.Data.WarningDistanceX)))
        {
            //开始追击
            enemyAI = (Enemy_AIR_AI.enemy_air_target);
            return;
        }
        // Turns around when the patrol timer runs out or a wall ray from EnemyControll blocks the
        // way ahead; negating the direction's integer value performs the flip, and the timer
        // restarts with a random 3 to 5 seconds.
        if (Time.time - patrolStartTime >= (patrolTime) ||
           ((MDirection == Enemy_Direction.enemy_dir_left) && m_ColliderLeft) ||
           ((MDirection == Enemy_Direction.enemy_dir_right) && m_ColliderRight))
        {
            MDirection = ((Enemy_Direction)(-(int)MDirection));
            patrolStartTime = (Time.time);
            patrolTime = (Random.Range(3.0f, 5.0f));
        }
        // Patrol moves at a third of MovementSpeed, e.g. speed 0.3 gives 0.1 units per call at
        // timeScale 1, against twice the speed when chasing in Target.
        int dir = MDirection == Enemy_Direction.enemy_dir_left ? -1 : 1;
        MAnimator.SetFloat(ani_MoveSpeed, 1.0f);//播放走路动画

        //水平位移
        HorizonalForce(m_EnemyAIData.Data.MovementSpeed / 3f * dir);

        RotateLookAtTarget();

    }

    /// <summary>
    /// Chases the player: outside WarningDistanceX it drops to patrol, beyond AttackDistance
    /// horizontally it moves at twice MovementSpeed, otherwise it switches to attack while still
    /// correcting height.
    /// </summary>
    protected virtual void Target()
    {
        //是否为右侧
        CheckDirection();
        //朝向
        RotateLookAtTarget();
        //水平位移
        if ((m_EnemyAIData.distance > (m_EnemyAIData.Data.WarningDistanceX)))
        {
            //target到patrol切换
            SetPatrolState();
            return;
        }
        MAnimator.SetFloat(ani_MoveSpeed, 1.0f);//播放走路动画
        if ((m_EnemyAIData.distanceX > (m_EnemyAIData.Data.AttackDistance)))
        {
            HorizonalForce(m_EnemyAIData.Data.MovementSpeed * 2f * (int)MDirection);
            // The wanted height is the player's tempPosY plus this class's own height offset
            // (EnemyControll's height is private and separate). It moves vertically only when the
            // gap is at least 0.7: with tempPosY 1, height 2 and y 2.5 the gap of 0.5 leaves y
            // alone, while y 1.0 gives a gap of 2 and a step of MovementSpeed upward.
            if (Mathf.Abs(PlayerController.curPlayer.tempPosY + height - transform.position.y) >= 0.7f)
            {
                VerticalForce(m_EnemyAIData.Data.MovementSpeed * Mathf.Sign(PlayerController.curPlayer.tempPosY + height - transform.position.y));
            }
        }
        else
        {
            SetAttackState();
            if (Mathf.Abs(PlayerController.curPlayer.tempPosY + height - transform.position.y) >= 0.7f)
            {
                VerticalForce(m_EnemyAIData.Data.MovementSpeed * Mathf.Sign(PlayerController.curPlayer.tempPosY + height - transform.position.y));
            }
        }
    }

    //普通状态攻击（第一段，第二段，据攻击方式不同，播放不同的动作与特效）
    protected virtual void Attack()
    {
        CheckDirection();
        RotateLookAtTarget();

        if ((m_EnemyAIData.distance > m_EnemyAIData.Data.WarningDistanceX))
        {
            //attack到patrol切换
            SetPatrolState();
            return;
        }
        // Once an attack has started the enemy does not move or start another attack until
        // AttackFinishCallBack, though leaving the warning range above still switches to patrol.
        if (isAttacking)
        {
            return;
        }
        //水平位移
        if ((m_EnemyAIData.distanceX >= m_EnemyAIData.Data.AttackDistance))
        {
            HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);
        }
        if (Mathf.Abs(PlayerController.curPlayer.tempPosY + height - transform.position.y) >= 0.7f)
        {
            VerticalForce(m_EnemyAIData.Data.MovementSpeed * Mathf.Sign(PlayerController.curPlayer.tempPosY + height - transform.position.y));
        }
        //如果距离小于范围则攻击,判断攻击类型和攻击CD
        if ((m_EnemyAIData.distanceX < (m_EnemyAIData.Data.AttackDistance)))
        {
            // Cooldown example: with AttackSpeed 2, an attack started at 10 whose hit point comes
            // at 10.4 allows the next attack from 12.4 on.
            if (attackStartTime == 0 || Time.time - attackStartTime >= (m_EnemyAIData.Data.AttackSpeed))
            {
                GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
                MAnimator.SetTrigger(ani_Attack1);//播放攻击动画
                attackStartTime = (Time.time);
                isAttacking = true;
            }
        }
    }

    //攻击回调（攻击点）
    public virtual void AttackCallBack()
    {
        // Melee damage goes straight to PlayerController.curPlayer, with m_Target only checked for
        // null; remote attacks pass the bullet and explosion names to EnemyShoot with this enemy
        // as shooter.
        if ((m_EnemyAIData.attackType == Enemy_AttackType_Enum.enemy_attacktype_melee))
        {
            if (m_Target != (null))
            {
                PlayerController.curPlayer.TakeDamage(m_EnemyAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            }
        }
        else if ((m_EnemyAIData.attackType == Enemy_AttackType_Enum.enemy_attacktype_remote))
        {
            m_Shoot.Shoot(this, m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
        }
        // Restamping here makes the cooldown count from the hit point rather than from the attack
        // start.
        attackStartTime = (Time.time);
    }


    /// <summary>
    /// Until this is called, Attack does nothing past its range check and facing stays fixed.
    /// </summary>
    public virtual void AttackFinishCallBack()
    {
        isAttacking = false;
    }
    public virtual void ShowUpBeginCallBack()
    {

    }
    //出场
    public virtual void ShowUpFinishCallBack()
    {

    }
    //变成攻击状态
    protected void SetAttackState()
    {
        MAnimator.SetFloat(ani_MoveSpeed, 0.0f);
        enemyAI = (Enemy_AIR_AI.enemy_air_attack);
        m_AttackTemp = 0;
    }
    protected void SetTargetState()
    {
        enemyAI = (Enemy_AIR_AI.enemy_air_target);
        m_IdleTemp = 0;
        m_AttackTemp = 0;
    }

    //变成待机状态
    protected void SetIdleState()
    {
        MAnimator.SetFloat(ani_MoveSpeed, 0.0f);
        enemyAI = (Enemy_AIR_AI.enemy_air_idle);
        m_IdleTemp = 2.0f;
    }
    //巡逻状态
    protected void SetPatrolState()
    {
        enemyAI = (Enemy_AIR_AI.enemy_air_patrol);
        m_IdleTemp = 0;
        m_AttackTemp = 0;
    }

    //受到伤害
    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
    {
        if (m_EnemyAIData.isDead || (m_EnemyAIData.Data.Hp <= 0))
            return;
        // A damage of -1 changes no health and only shows a 0 number.
        if ((damage != -1))
        {
            m_EnemyAIData.Damage((int)damage);
            if ((damageType == DAMAGE_TYPE_ENUM.damage_type_normal))
            {
                FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
            }
            else if ((damageType == DAMAGE_TYPE_ENUM.damage_type_skill))
            {
                FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, gameObject);
            }
            else if ((damageType == DAMAGE_TYPE_ENUM.damage_type_critical))
            {
                FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, gameObject);
            }

            // 强力怪物判断
            if (isPowerfulEnemy && powerfulEnemySpawnTrigger != null)
            {
                // Both spawn triggers receive remaining health as a percentage; the float casts
                // avoid integer division, so Hp 30 of MaxHp 120 passes 25 rather than 0.
                StartCoroutine(powerfulEnemySpawnTrigger.SpawnEnemyChild(((float)m_EnemyAIData.Data.Hp / (float)m_EnemyAIData.Data.MaxHp) * 100f));
            }

            if (isLoopEnemy && enemyLoopSpawnTrigger != null)
            {
                enemyLoopSpawnTrigger.SpawnEnemy(((float)m_EnemyAIData.Data.Hp / (float)m_EnemyAIData.Data.MaxHp) * 100f, this);
            }

            StartCoroutine(m_EnemyAIData.OnHurt());
            if ((m_EnemyAIData.Data.Hp <= 0))
            {
                Dead();
            }
        }
        else
        {
            FontCreate.Instance.ShowNumber(0, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        }
    }
    protected virtual void CheckDirection()
    {
        // A hero at the same x counts as to the right; the direction changes only when the hero is
        // on the other side.
        if (isAttacking) return;
        heroX = (PlayerController.curPlayer.transform.position.x);
        selfX = (transform.position.x);
        if ((MDirection == Enemy_Direction.enemy_dir_left && (heroX >= selfX)))
        {
            MDirection = (Enemy_Direction.enemy_dir_right);
        }
        else if ((MDirection == Enemy_Direction.enemy_dir_right && (heroX < selfX)))
        {
            MDirection = (Enemy_Direction.enemy_dir_left);
        }
    }

    /// <summary>
    /// The body turns to yaw -90 for left or 90 for right, and the health bar gets its own local
    /// yaw of 180 or 0 to match.
    /// </summary>
    protected virtual void RotateLookAtTarget()
    {
        if (isAttacking) return;
        if ((MDirection == Enemy_Direction.enemy_dir_left))
        {
            MTransform.localEulerAngles = (new Vector3(0, -90, 0));
            m_EnemyAIData.hpPos.transform.localEulerAngles = (new Vector3(0, 180, 0));
        }
        else
        {
            MTransform.localEulerAngles = (new Vector3(0, 90, 0));
            m_EnemyAIData.hpPos.transform.localEulerAngles = (new Vector3(0, 0, 0));
        }
    }

    /// <summary>
    ///  包裹
    /// </summary>
    public void OnWrap()
    {
        // Takes the enemy out of play without a death: isDead makes TakeDamage ignore hits and the
        // layer becomes Skip, but it stays in LevelManager.enemies and is not despawned.
        enemyAI = (Enemy_AIR_AI.enemy_air_speical);
        m_EnemyAIData.isDead = true;
        m_EnemyAIData.hpBar.gameObject.SetActive(false);//设置血条不可用
        MAnimator.SetTrigger(ani_Idle);
        gameObject.layer = LayerMask.NameToLayer("Skip");
    }

    //死亡
    public void Dead()
    {
        StartCoroutine(DeadYield());
    }
    /// <summary>
    /// 死亡延长执行
    /// </summary>
    /// <returns></returns>
    public IEnumerator DeadYield()
    {
        // isDead is set first so further hits are rejected; the enemy then leaves
        // LevelManager.enemies and any force battle triggers, the death effect spawns after
        // DeadTime seconds, and 0.1 seconds later it returns to the pool disabled.
        m_EnemyAIData.isDead = true;
        m_EnemyAIData.hpBar.gameObject.SetActive(false);//设置血条不可用
        m_EnemyAIData.OnTargetLost();
        MAnimator.SetTrigger(ani_Die);
        gameObject.layer = LayerMask.NameToLayer("Skip");//设置层级为skip无碰撞层
        GameAudioManager.PlayBGM(m_EnemyAIData.m_DeadAudio);
        LevelManager.Instance.enemies.Remove(m_EnemyAIData);
        if (LevelManager.Instance.forceBattleTriggerIndex < LevelManager.Instance.forceBattleTriggers.Length && LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex])
        {
            LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex].KillEnemy(this.transform);
        }
        if (LevelManager.Instance.forceMovingBattlerTrigger != null)
        {
            LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(this.transform);
        }
        yield return new WaitForSeconds(m_EnemyAIData.Data.DeadTime);//暂停执行N秒 然后再继续执行
        LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_DeadEffect).transform.position = transform.position;
        MAnimator.enabled = false;//设置Animatorbuke用
        yield return new WaitForSeconds(0.1f);
        LevelManager.Instance.enemySpawnPool.Despawn(this.transform);
        this.enabled = false;
    }

    public virtual void SpeicalAI1()
    {

    }
    public virtual void SpeicalAI2()
    {

    }
    public virtual void SpeicalAI3()
    {

    }
}
