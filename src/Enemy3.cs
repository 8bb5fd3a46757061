/*
 * Sets up a ground enemy by its special AI type and then drives it each frame through a state
 * switch. Build picks the starting state: idle, patrol, one of two timed attack coroutines, or,
 * for types 5 to 8, a rope entrance. In a rope entrance, physics is switched off, the health bar
 * is hidden, and a pooled Rope is placed from ropePos and built with this enemy.
 * ShowUpBeginCallBack may slide the enemy sideways, and ShowUpFinishCallBack restores the bar and
 * hands over to SetNormalState. Warning and attack distances are saved in Build so SetNormalState
 * and SetTargetState can restore them if they have been changed.
 */
using System.Collections;
using UnityEngine;

public class Enemy3 : EnemyGroundAI
{
    /// <summary>
    /// Offsets read by local position: index 0 for type 5, index 1 for types 6 and 7, and index 2
    /// for type 8. Type 8 therefore needs at least three entries.
    /// </summary>
    [SerializeField] Transform[] ropePos;
    /// <summary>
    /// Set only for types 6 and 7. ShowUpBeginCallBack uses it to pick the slide direction, and for
    /// every other type it keeps its default of false.
    /// </summary>
    bool ropeDownDirectionIsRight;

    public override void Build()
    {
        base.Build();

        // Captured after base.Build, so the restore checks in SetNormalState and SetTargetState
        // compare against these values.
        originalWarningDistanceX = m_EnemyAIData.Data.WarningDistanceX;
        originalAttackDistance = m_EnemyAIData.Data.AttackDistance;

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
                Idle();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
                // Type 3 starts in the special state, which no case of this class's Update switch
                // handles, so its attacks come only from the coroutine that SpecialAI1 starts.
                MAnimator.SetTrigger(ani_IdleShoot);
                SpecialAI1();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4:
                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
                MAnimator.SetTrigger(ani_IdleSpecial);
                SpecialAI2();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5:
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType6:
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType7:
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType8:
                // Rope entrance: the rigidbody is frozen as kinematic with gravity off, and the
                // health bar stays hidden until ShowUpFinishCallBack, which also clears isSpawn.
                isSpawn = true;
                m_EnemyAIData.hpBar.gameObject.SetActive(false);
                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
                MDirection = Enemy_Direction.enemy_dir_left;
                MRigidbody.useGravity = false;
                MRigidbody.isKinematic = true;

                // One rope is taken from the enemy pool per build. It is positioned relative to
                // this enemy's current position before Build hands it the drop type and this
                // enemy.
                Transform rope = LevelManager.Instance.enemySpawnPool.Spawn("Rope");

                switch (enemySpeicalAIType)
                {
                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5:
                        transform.eulerAngles = Vector3.up * -90f;
                        rope.transform.position = transform.position + ropePos[0].localPosition;
                        rope.GetComponent<Rope>().Build(Rope.RopeDownType.RopeDownType1, this);
                        break;
                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType6:
                        // Faces +90 degrees when the spawn point lies to the right, otherwise -90.
                        // The same comparison picks the rope drop type and
                        // ropeDownDirectionIsRight; for example, spawn x 5 and enemy x 2 give 90
                        // degrees, RopeDownType2 and true.
                        transform.eulerAngles = spawnPoint.position.x > transform.position.x ? Vector3.up * 90f : Vector3.up * -90f;
                        rope.transform.position = transform.position + ropePos[1].localPosition;
                        rope.GetComponent<Rope>().Build(spawnPoint.position.x > transform.position.x ? Rope.RopeDownType.RopeDownType2 : Rope.RopeDownType.RopeDownType3, this);
                        ropeDownDirectionIsRight = spawnPoint.position.x > transform.position.x;
                        break;
                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType7:
                        transform.eulerAngles = spawnPoint.position.x > transform.position.x ? Vector3.up * 90f : Vector3.up * -90f;
                        rope.transform.position = transform.position + ropePos[1].localPosition;
                        rope.GetComponent<Rope>().Build(spawnPoint.position.x > transform.position.x ? Rope.RopeDownType.RopeDownType4 : Rope.RopeDownType.RopeDownType5, this);
                        ropeDownDirectionIsRight = spawnPoint.position.x > transform.position.x;
                        break;
                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType8:
                        transform.eulerAngles = Vector3.up * 180f;
                        rope.transform.position = transform.position + ropePos[2].localPosition;
                        rope.GetComponent<Rope>().Build(Rope.RopeDownType.RopeDownType6, this);
                        break;
                }
                break;
        }
    }

    protected override void Update()
    {
        // Nothing runs until the game has begun and while it is over, paused, reviving or waiting,
        // or once this enemy is dead.
        if (!LevelManager.gameIsBegin || LevelManager.gameIsOver)
            return;

        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause
            || LevelManager.Instance.GameState == Game_State_Enum.S_Revice
            || LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
        {
            return;
        }

        if (m_EnemyAIData.isDead)
            return;

        base.Update();

        switch (enemyAI)
        {
            // Patrol runs every frame, but target search is suppressed until skipFindTargetTime
            // counts down to zero.
            case Enemy_GROUND_AI.enemy_ground_normal:
                Patrol();
                if (skipFindTargetTime > 0)
                {
                    skipFindTargetTime -= Time.deltaTime;
                }
                else
                {
                    FindTarget();
                }
                break;
            case Enemy_GROUND_AI.enemy_ground_target:
                FindTarget();
                // When skipTargetState is set, the state is left as FindTarget set it this frame
                // instead of following or dropping back to normal.
                if (!skipTargetState)
                {
                    if (m_Target == null || PlayerController.curPlayer.isDead)
                        SetNormalState();
                    else
                        Follow();
                }
                break;
            case Enemy_GROUND_AI.enemy_ground_attack:
                FindTarget();
                if (!skipTargetState)
                {
                    if (m_Target == null || PlayerController.curPlayer.isDead)
                        SetNormalState();
                    else
                        Attack();
                }
                break;
            case Enemy_GROUND_AI.enemy_ground_idle:
                // Idle only watches: once a target is found it switches to the normal patrol
                // state, not to the target state.
                FindTarget();
                if (m_Target != null && !PlayerController.curPlayer.isDead)
                    enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                break;
            case Enemy_GROUND_AI.enemy_ground_wait:
                Wait();
                break;
            // Spawn immediately moves enemyAI to the special state, so this case runs once per
            // entry into the spawn state.
            case Enemy_GROUND_AI.enemy_ground_spawn:
                Spawn();
                break;
        }
    }

    protected override void Spawn()
    {
        enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
        // Type 3 uses the first show-up animation, and every other type uses the second.
        MAnimator.SetTrigger(enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3 ? ani_Showup1 : ani_Showup2);
        // Moves the enemy from its current position to the spawn point over 1.5 seconds. Gravity
        // and a dynamic rigidbody are restored only when the tween finishes, after which the tween
        // component is destroyed.
        TweenPosition tp = UITweener.Begin<TweenPosition>(gameObject, 1.5f);
        tp.from = transform.position;
        tp.to = spawnPoint.transform.position;
        tp.onFinished.Add(new EventDelegate(() =>
        {
            MAnimator.SetTrigger(ani_ShowupDone);
            MRigidbody.useGravity = true;
            MRigidbody.isKinematic = false;
            Destroy(tp);
        }));
    }

    public override void ShowUpBeginCallBack()
    {
        // Types 5 and 8 drop without a sideways step. Other types slide 2 units toward
        // ropeDownDirectionIsRight over 0.6 seconds, for example from x 4 to x 6 when it is true.
        if (enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5 && enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType8)
        {
            TweenPosition tp2 = UITweener.Begin<TweenPosition>(gameObject, 0.6f);
            tp2.from = transform.position;
            tp2.to = (ropeDownDirectionIsRight ? transform.position + Vector3.right * 2 : transform.position - Vector3.right * 2);
            tp2.onFinished.Add(new EventDelegate(() =>
            {
                Destroy(tp2);
            }));
        }
    }

    public override void ShowUpFinishCallBack()
    {
        // Ends the entrance: clears isSpawn, shows the health bar again and enters the normal or
        // idle state.
        isSpawn = false;
        m_EnemyAIData.hpBar.gameObject.SetActive(true);
        SetNormalState();
    }

    protected override void SetNormalState()
    {
        m_Target = null;
        // Both distances are put back whenever the warning distance differs from the value saved
        // in Build.
        if (m_EnemyAIData.Data.WarningDistanceX != originalWarningDistanceX)
        {
            m_EnemyAIData.Data.WarningDistanceX = originalWarningDistanceX;
            m_EnemyAIData.Data.AttackDistance = originalAttackDistance;
        }

        // Type 1 returns to idle with its idle animation, and every other type patrols.
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            MAnimator.SetTrigger(ani_Idle);
            enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
        }
        else
        {
            enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
        }
    }

    protected override void SetTargetState()
    {
        // The same restore as SetNormalState, done after the base target-state setup.
        base.SetTargetState();
        if (m_EnemyAIData.Data.WarningDistanceX != originalWarningDistanceX)
        {
            m_EnemyAIData.Data.WarningDistanceX = originalWarningDistanceX;
            m_EnemyAIData.Data.AttackDistance = originalAttackDistance;
        }
    }

    protected override void SpecialAI1()
    {
        StartCoroutine(SpeicalAction1());
    }

    /// <summary>
    /// Every specialAttack1CDTime seconds, if no guide is running and the player is alive, it turns
    /// toward the target and triggers the attack animation when within warning distance. It exits
    /// by itself only when the enemy is found dead during such a check.
    /// </summary>
    IEnumerator SpeicalAction1()
    {
        while (true)
        {
            // While guiding or while the player is dead, the dead check is skipped too, so the
            // loop just keeps waiting.
            if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
            {
                if (m_EnemyAIData.isDead)
                    yield break;

                if (m_EnemyAIData.distance <= m_EnemyAIData.Data.WarningDistanceX)
                {
                    CheckDirection();
                    RotateLookAtTarget();
                    MAnimator.SetTrigger(ani_Attack2);
                }
            }
            yield return new WaitForSeconds(specialAttack1CDTime);
        }
    }

    protected override void SpecialAI2()
    {
        StartCoroutine(SpeicalAction2());
    }

    /// <summary>
    /// The same loop as SpeicalAction1, except it neither checks direction nor turns before
    /// triggering its attack. It also waits specialAttack1CDTime between checks.
    /// </summary>
    IEnumerator SpeicalAction2()
    {
        while (true)
        {
            if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
            {
                if (m_EnemyAIData.isDead)
                    yield break;

                if (m_EnemyAIData.distance <= m_EnemyAIData.Data.WarningDistanceX)
                {
                    MAnimator.SetTrigger(ani_Attack3);
                }
            }
            yield return new WaitForSeconds(specialAttack1CDTime);
        }
    }

    public override void SpecialAttack2CallBack()
    {
        // Fires one shot through m_Shoot from its shoot position, using the bullet and explosion
        // named in the enemy data.
        m_Shoot.Shoot(this, m_Shoot.m_ShootPos, m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
    }
}
