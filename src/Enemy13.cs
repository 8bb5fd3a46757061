/*
 * A ground enemy that picks one of three attacks by its distance to the target. Build can start it
 * hidden in a spawn state with a show-up animation, and ShowUpFinishCallBack releases it to
 * patrol. Update runs a state machine of patrol, target, attack and idle. Attack stores attackType
 * and fires trigger attack1, attack2 or attack3. AttackCallBack later reads the stored attackType
 * to fire the matching bullet and explosion, whose prefab names carry the same 1, 2 or 3 suffix.
 * AttackFinishCallBack clears isAttacking.
 */
using UnityEngine;

public class Enemy13 : EnemyGroundAI
{
    /// <summary>
    /// Set in Attack and read in AttackCallBack, so the shot matches the triggered animation. It
    /// holds 1, 2 or 3.
    /// </summary>
    private int attackType;

    [SerializeField]
    private Transform shoot2;

    [SerializeField]
    private Transform shoot3;

    public override void Build()
    {
        base.Build();

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                m_EnemyAIData.skinnedMeshRenderer.enabled = false;
                enemyAI = Enemy_GROUND_AI.enemy_ground_spawn;
                MAnimator.SetTrigger(ani_Showup1);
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

        if (enemyAI == Enemy_GROUND_AI.enemy_ground_normal)
        {
            Patrol();

            // While skipFindTargetTime is positive, the enemy only patrols and does not look for a
            // target.
            if (skipFindTargetTime > 0)
            {
                skipFindTargetTime -= Time.deltaTime;
            }
            else
            {
                FindTarget();
            }
            return;
        }

        if (enemyAI == Enemy_GROUND_AI.enemy_ground_target)
        {
            FindTarget();

            // While skipTargetState is set, this state does nothing beyond FindTarget.
            if (!skipTargetState)
            {
                if (m_Target == null || PlayerController.curPlayer.isDead)
                {
                    SetNormalState();
                    return;
                }
                Follow();
            }
            return;
        }

        if (enemyAI == Enemy_GROUND_AI.enemy_ground_attack)
        {
            FindTarget();

            if (!skipTargetState)
            {
                if (m_Target == null || PlayerController.curPlayer.isDead)
                {
                    SetNormalState();
                    return;
                }
                Attack();
            }
            return;
        }

        if (enemyAI == Enemy_GROUND_AI.enemy_ground_idle)
        {
            Idle();
            return;
        }

    }

    protected override void Attack()
    {

        CheckDirection();

        RotateLookAtTarget();

        // The enemy falls back to the target state in three cases. The target is beyond
        // AttackDistance or gone. m_ColliderLeft or m_ColliderRight is set on the facing side. Or
        // the matching ...Below flag on the facing side is clear.
        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || m_Target == null || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)))
        {
            SetTargetState();
            return;
        }

        // 攻击
        if (attackStartTime == 0 || (Time.time - attackStartTime >= m_EnemyAIData.Data.AttackSpeed))
        {
            GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);

            isAttacking = true;

            // Distance bands pick the attack. Up to 2.5 gives attack 3, above 2.5 up to 5.5 gives
            // attack 2, and farther gives attack 1. For example, distance 4 fires trigger attack2.
            if (m_EnemyAIData.distance <= 2.5f)
            {
                attackType = 3;
            }
            else if (m_EnemyAIData.distance > 2.5f && m_EnemyAIData.distance <= 5.5f)
            {
                attackType = 2;
            }
            else
            {
                attackType = 1;
            }

            MAnimator.SetTrigger("attack" + attackType);

            // attackStartTime stays 0 until the first attack, so that attack fires at once. After
            // that, attacks are at least AttackSpeed seconds apart.
            attackStartTime = Time.time;
        }
    }

    public override void AttackCallBack()
    {
        switch (attackType)
        {
            case 1:
                // Attack 1 aims by the shoot point's pitch, 90 minus its X euler angle. That value
                // is negated when its Y euler angle is above 180, then signed by the direction's
                // integer value. Example: X = 30 and Y = 0 give 60 times minus the direction value
                // about Z.
                if (m_Shoot.m_ShootPos.eulerAngles.y > 180f)
                {
                    m_Shoot.Shoot(this, Vector3.forward * -(90f - m_Shoot.m_ShootPos.eulerAngles.x) * -((int)MDirection), m_EnemyAIData.m_Bullet + "1", m_EnemyAIData.m_Explosion + "1");
                }
                else
                {
                    m_Shoot.Shoot(this, Vector3.forward * (90f - m_Shoot.m_ShootPos.eulerAngles.x) * -((int)MDirection), m_EnemyAIData.m_Bullet + "1", m_EnemyAIData.m_Explosion + "1");

                }
                break;
            case 2:
                // Attacks 2 and 3 fire from their own shoot transforms and pass the facing
                // direction and the AI data.
                m_Shoot.Shoot(this, MDirection, shoot2, m_EnemyAIData.m_Bullet + "2", m_EnemyAIData.m_Explosion + "2", m_EnemyAIData);
                break;
            case 3:
                m_Shoot.Shoot(this, MDirection, shoot3, m_EnemyAIData.m_Bullet + "3", m_EnemyAIData.m_Explosion + "3", m_EnemyAIData);
                break;

            default:
                break;
        }
    }

    public override void AttackFinishCallBack()
    {
        isAttacking = false;
    }

    public override void ShowUpBeginCallBack()
    {
        m_EnemyAIData.skinnedMeshRenderer.enabled = true;

        GameAudioManager.PlayBGM("showup_enemy13");

    }

    public override void ShowUpFinishCallBack()
    {
        // Clearing isSpawn and moving to normal hands the enemy to the patrol branch of Update.
        isSpawn = false;

        enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
    }
}
