/*
 * Runs a ground enemy whose starting behavior Build picks: Type1 patrols and hunts the player,
 * Types 2 to 4 move in the patrol state after triggering Attack2, Attack3 or Attack4, and Type5
 * slides in from a spawn point. Update uses the same gating and state dispatch as the other ground
 * enemies, but direction changes call RotateLookAtTarget at once instead of entering a timed turn
 * state. AttackCallBack and SpecialAttack2CallBack share attackCount, and only every third counted
 * call fires a bullet.
 */
using UnityEngine;

public class Enemy10 : EnemyGroundAI
{
    [SerializeField]
    private Transform shootPos2;
    /// <summary>
    /// Shared shot counter; Build resets it so the first bullet comes on the third counted call.
    /// </summary>
    private int attackCount = 0;

    public override void Build()
    {
        base.Build();

        attackCount = 0;

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
                enemyAI = Enemy_GROUND_AI.enemy_ground_patrol;
                MAnimator.SetTrigger(ani_Attack2);
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
                // Types 3 and 4 get a fixed facing, left and right, and Move never reverses them.
                enemyAI = Enemy_GROUND_AI.enemy_ground_patrol;
                MAnimator.SetTrigger(ani_Attack3);
                MDirection = Enemy_Direction.enemy_dir_left;
                RotateLookAtTarget();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4:
                enemyAI = Enemy_GROUND_AI.enemy_ground_patrol;
                MAnimator.SetTrigger(ani_Attack4);
                MDirection = Enemy_Direction.enemy_dir_right;
                RotateLookAtTarget();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5:
                isSpawn = true;
                m_EnemyAIData.hpBar.gameObject.SetActive(false);
                enemyAI = Enemy_GROUND_AI.enemy_ground_spawn;
                break;
        }
    }

    protected override void Update()
    {
        if (!LevelManager.gameIsBegin || LevelManager.gameIsOver)
        {
            return;
        }

        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause || LevelManager.Instance.GameState == Game_State_Enum.S_Revice || LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
        {
            return;
        }

        if (m_EnemyAIData.isDead)
        {
            return;
        }

        base.Update();

        switch (enemyAI)
        {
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
                if (!skipTargetState)
                {
                    if (m_Target == null || PlayerController.curPlayer.isDead)
                    {
                        SetNormalState();
                    }
                    else
                    {
                        Follow();
                    }
                }
                break;
            case Enemy_GROUND_AI.enemy_ground_attack:
                FindTarget();
                if (!skipTargetState)
                {
                    if (m_Target == null || PlayerController.curPlayer.isDead)
                    {
                        SetNormalState();
                    }
                    else
                    {
                        Attack();
                    }
                }
                break;
            case Enemy_GROUND_AI.enemy_ground_patrol:
                Move();
                break;
            case Enemy_GROUND_AI.enemy_ground_speical:
                break;
            case Enemy_GROUND_AI.enemy_ground_spawn:
                Spawn();
                break;
        }
    }

    protected override void Move()
    {
        HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);

        // Types 3 and 4 keep pushing one way; other patrollers reverse at a wall or at a ledge
        // ahead.
        if (enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3 && enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4)
        {
            if ((MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))
            {
                MDirection = (Enemy_Direction)(-(int)MDirection);
                RotateLookAtTarget();
            }
        }
    }

    protected override void Follow()
    {
        CheckDirection();
        RotateLookAtTarget();

        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance)
        {
            // The move speed parameter is set only outside the move clip, but the push below
            // happens every frame while out of range.
            if (!stateInfo.IsName("move"))
            {
                MAnimator.SetFloat(ani_MoveSpeed, 1f);
            }

            HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);
        }
        else
        {
            MAnimator.SetFloat(ani_MoveSpeed, 0f);
            SetAttackState();
        }
    }

    protected override void Attack()
    {
        CheckDirection();
        RotateLookAtTarget();

        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || !m_Target || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))))
        {
            SetTargetState();
        }
        else
        {
            // There is no cooldown timer: the attack clip is retriggered whenever the animator is
            // not in attack1.
            if (!stateInfo.IsName("attack1"))
            {
                GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
                MAnimator.SetFloat(ani_MoveSpeed, 0f);
                MAnimator.SetTrigger(ani_Attack1);
            }
        }

        // Beyond 2.5 units the enemy keeps closing in, both while attacking and after falling back
        // to the target state this frame.
        if (m_EnemyAIData.distance > 2.5f)
        {
            HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);
        }
    }

    protected override void Spawn()
    {
        // Switching to the special state first makes Spawn run only once while the 2.5 second
        // slide plays.
        enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
        transform.eulerAngles = spawnPoint.localEulerAngles;
        TweenPosition tp = UITweener.Begin<TweenPosition>(this.gameObject, 2.5f);
        tp.from = transform.position;
        tp.to = spawnPoint.transform.position;
        tp.onFinished.Add(new EventDelegate(delegate ()
        {
            // Finishing the slide shows the HP bar and goes straight to the normal state, with no
            // turn.
            isSpawn = false;
            m_EnemyAIData.hpBar.gameObject.SetActive(true);
            SetNormalState();

            Destroy(tp);
        }));
    }

    public override void AttackCallBack()
    {
        attackCount++;

        // Fires on calls 3, 6, 9 and so on from m_ShootPos, yawed 180 degrees when facing left.
        if (attackCount % 3 == 0)
        {
            m_Shoot.Shoot(this, m_Shoot.m_ShootPos, MDirection == Enemy_Direction.enemy_dir_left ? Vector3.up * 180 : Vector3.zero, m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
        }
    }

    public override void SpecialAttack1CallBack()
    {
        // Goes through AttackCallBack only in attack range with the player on the facing side or
        // level with the enemy, so only those calls advance the shared counter.
        if (m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance)
        {
            if ((MDirection == Enemy_Direction.enemy_dir_left && PlayerController.curPlayer.transform.position.x <= transform.position.x) || (MDirection == Enemy_Direction.enemy_dir_right && PlayerController.curPlayer.transform.position.x >= transform.position.x))
            {
                AttackCallBack();
            }
        }
    }

    public override void SpecialAttack2CallBack()
    {
        // Uses only the horizontal gap; fires from shootPos2 on every third counted call, yawed
        // -90 for Type3 and +90 otherwise.
        if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.AttackDistance)
        {
            attackCount++;

            if (attackCount % 3 == 0)
            {
                m_Shoot.Shoot(this, shootPos2, enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3 ? Vector3Int.up * -90 : Vector3Int.up * 90, m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
            }
        }
    }

    public override void Die()
    {
        // The state is set before base.Die, so no branch of the Update switch matches it.
        enemyAI = Enemy_GROUND_AI.enemy_ground_dead;
        base.Die();
    }
}
