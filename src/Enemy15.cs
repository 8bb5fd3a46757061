/*
 * A ground enemy whose special AI type picks one of three starts. Type 1 waits idle until it finds
 * a target and then patrols. Type 2 patrols at once. Type 3 stays in a special state. Update has
 * no branch for that state, so a coroutine alone drives it: it faces the player and triggers
 * attack animation 2 whenever the player is within warning range. Build saves the warning and
 * attack distances so that SetNormalState and SetTargetState can put them back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy15 : EnemyGroundAI
{
    public override void Build()
    {
        base.Build();

        // Saved after base.Build, so later restores return to the values present at build time.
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
                MAnimator.SetTrigger(ani_IdleShoot);
                SpecialAI1();
                break;
            default:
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

            // While skipFindTargetTime is positive, the enemy patrols without looking for a
            // target.
            if (skipFindTargetTime > 0)
            {
                skipFindTargetTime -= Time.deltaTime;
                return;
            }

            FindTarget();
            return;
        }

        if (enemyAI == Enemy_GROUND_AI.enemy_ground_target)
        {
            FindTarget();

            // While skipTargetState is set, these states do nothing beyond FindTarget.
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


        // Idle only watches for a target. Once one is found and the player is alive, the enemy
        // switches to patrol, which takes over from the next frame.
        if (enemyAI == Enemy_GROUND_AI.enemy_ground_idle)
        {
            FindTarget();

            if(m_Target != null && !PlayerController.curPlayer.isDead)
            {
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                return;
            }

        }

        if (enemyAI == Enemy_GROUND_AI.enemy_ground_wait)
        {
            Wait();
            return;
        }

        if (enemyAI == Enemy_GROUND_AI.enemy_ground_spawn)
        {
            Spawn();
            return;
        }

    }

    protected override void SetNormalState()
    {

        m_Target = null;

        // The restore runs only when the warning distance differs from the saved one, and then
        // both distances are reset together. A changed attack distance alone is left as it is.
        if(m_EnemyAIData.Data.WarningDistanceX != originalWarningDistanceX)
        {
            m_EnemyAIData.Data.WarningDistanceX = originalWarningDistanceX;
            m_EnemyAIData.Data.AttackDistance = originalAttackDistance;
        }

        // Type 1 goes back to idle with its idle animation. Every other type goes back to patrol.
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
        base.SetTargetState();

        // Because this runs after base.SetTargetState, the distances end at their saved values
        // whatever the base call set.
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

    IEnumerator SpeicalAction1()
    {
        // The loop ends only through the death check. That check runs only while no guide is
        // active and the player is alive.
        while (true)
        {
            if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
            {
                if (m_EnemyAIData.isDead)
                {
                    break;
                }

                // The range test uses the current WarningDistanceX, which the state changes above
                // may have restored.
                if (m_EnemyAIData.distance <= m_EnemyAIData.Data.WarningDistanceX)
                {
                    CheckDirection();

                    RotateLookAtTarget();

                    MAnimator.SetTrigger(ani_Attack2);
                }
            }

            // The wait runs on every pass, including while guiding or while the player is dead, so
            // the checks repeat once per cooldown.
            yield return new WaitForSeconds(specialAttack1CDTime);
        }

    }

}
