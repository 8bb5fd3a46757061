/*
 * Runs a ground enemy that Build snaps to face the player and puts in the target state; it then
 * chases and picks a melee or a ranged attack by distance. Update stops entirely while isAttacking
 * is set. Attack sets it and the animation end callbacks clear it, so each attack clip plays out
 * without AI changes. Patrol and obstacle turns flip direction at once instead of using a timed
 * turn state.
 */
using UnityEngine;

public class Enemy11 : EnemyGroundAI
{
    /// <summary>
    /// attack1 is active during the melee clip; weapon is hidden while the ranged shot is out.
    /// </summary>
    [SerializeField]
    private GameObject attack1,weapon;
    /// <summary>
    /// While set, FindTarget skips its wall and ledge turn; Build sets it, and only
    /// OnRotateLookAtTargetFinished clears it, when lastEnemyAI is spawn.
    /// </summary>
    private bool isBlockRotate;

    public override void Build()
    {
        base.Build();
        isBlockRotate = true;

        enemyAI = Enemy_GROUND_AI.enemy_ground_target;

        heroX = PlayerController.curPlayer.transform.position.x;
        selfX = transform.position.x;
        // Faces the player's side with no turn: yaw 90 with HP holder 180 for right, yaw -90 with
        // HP holder 0 for left.
        if (heroX >= selfX)
        {
            MDirection = Enemy_Direction.enemy_dir_right;
            transform.localEulerAngles = Vector3.up * 90;
            m_EnemyAIData.hpPos.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            MDirection = Enemy_Direction.enemy_dir_left;
            transform.localEulerAngles = Vector3.up * -90;
            m_EnemyAIData.hpPos.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        Idle();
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

        //如果正在进行攻击，那么敌人的AI行为都不起作用
        if (isAttacking)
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
            case Enemy_GROUND_AI.enemy_ground_idle:

                FindTarget();

                // When FindTarget finds a living player, idle hands over to the normal state.
                if (m_Target != null && !PlayerController.curPlayer.isDead)
                {
                    enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                }
                break;
            case Enemy_GROUND_AI.enemy_ground_spawn:
                break;
        }
    }

    protected override void Patrol()
    {
        MAnimator.SetFloat(ani_MoveSpeed, 1);

        HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);

        patrolTime -= Time.deltaTime;

        if (patrolTime <= 0 || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))
        {
            // Patrol flips direction and calls RotateLookAtTarget at once, keeping the normal
            // state, with a new 2 to 3 second timer.
            MDirection = (Enemy_Direction)(-(int)MDirection);
            RotateLookAtTarget();
            enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
            patrolTime = Random.Range(2f, 3f);
        }
    }

    protected override void Follow()
    {
        CheckDirection();

        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance)
        {
            if (stateInfo.IsName("idle") || stateInfo.IsName("move"))
            {
                MAnimator.SetFloat(ani_MoveSpeed, 1);

                HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);
            }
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
        //判断是否满足攻击距离
        //判断是否存在目标
        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || !m_Target || ( MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || ( MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || ( MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow ) ) ))
        {
            SetTargetState();
        }
        else
        {
            // attackStartTime is set at each trigger here, so AttackSpeed seconds must pass
            // between attack starts.
            if (attackStartTime == 0 || Time.time - attackStartTime >= m_EnemyAIData.Data.AttackSpeed)
            {
                MAnimator.SetFloat(ani_MoveSpeed, 0f);
                GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
                // Within 3 units the melee Attack1 plays, otherwise the ranged Attack2; with
                // AttackDistance 6, a gap of 2.5 picks Attack1 and a gap of 4 picks Attack2.
                if (m_EnemyAIData.distance <= 3)
                {
                    MAnimator.SetTrigger(ani_Attack1);
                }
                else
                {
                    MAnimator.SetTrigger(ani_Attack2);
                }
                attackStartTime = Time.time;
                lastEnemyAI = Enemy_GROUND_AI.enemy_ground_attack;
                // Blocks Update until Attack1EndCallBack or Attack2EndCallBack clears it.
                isAttacking = true;
            }
        }
    }

    protected override void FindTarget()
    {
        if (!isBlockRotate)
        {
            //是否遇到障碍
            if ((MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))
            {
                // A wall or ledge ahead drops the target, reverses direction and returns to normal
                // patrol with no turn state, blocking detection for 2 seconds.
                m_Target = null;
                skipFindTargetTime = 2;
                waitToTurnAroundTime = 0.5f;
                turnAroundSpeed = 1f;
                lookAtTarget = false;
                MDirection = (Enemy_Direction)(-(int)MDirection);
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                skipTargetState = true;
                return;
            }
        }

        //判断是否存在目标
        bool find = false;

        if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.WarningDistanceX && m_EnemyAIData.distanceY <= m_EnemyAIData.Data.WarningDistanceY)
        {
            find = true;
            m_Target = PlayerController.curPlayer.gameObject;
            SetTargetState();
            skipTargetState = false;
        }

        if (!find)
        {
            m_Target = null;
            skipTargetState = false;
        }
    }

    public void OnRotateLookAtTargetFinished()
    {
        if (lastEnemyAI == Enemy_GROUND_AI.enemy_ground_spawn)
        {
            isBlockRotate = false;
            m_EnemyAIData.hpBar.gameObject.SetActive(true);
            lastEnemyAI = Enemy_GROUND_AI.enemy_ground_target;
        }
        enemyAI = lastEnemyAI;
    }

    public void Attack1StartCallBack()
    {
        GameAudioManager.PlayAudio("attack_enemy11");
        // The melee hit window stays open until Attack1EndCallBack.
        attack1.SetActive(true);
    }

    public void Attack1EndCallBack()
    {
        attack1.SetActive(false);
        isAttacking = false;
    }

    public void Attack2StartCallBack()
    {
        GameAudioManager.PlayAudio("attack_enemy11");
        // The weapon is shown again in Attack2EndCallBack, which also lets Update run again.
        weapon.SetActive(false);
        m_Shoot.Shoot(this, m_Direction, m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
    }

    public void Attack2EndCallBack()
    {
        weapon.SetActive(true);
        isAttacking = false;
    }
}
