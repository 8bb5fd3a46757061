/*
 * A ground enemy with two starts chosen by its special AI type. Type 1 waits idle until it finds a
 * living player and then patrols. Type 2 sits in a special state that Update does not handle.
 * There, a coroutine faces the player and triggers attack animation 2 whenever the player is in
 * warning range, once per specialAttack1CDTime seconds. SpecialAttack1CallBack then plays
 * specialTP, which lifts the enemy 2.5 units. Build saves the warning and attack distances that
 * SetNormalState and SetTargetState put back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Enemy16 : EnemyGroundAI
{
    /// <summary>
    /// Its from and to are filled on the first SpecialAttack1CallBack and reused on later calls.
    /// </summary>
    [SerializeField]
    private TweenPosition specialTP;

    public override void Build()
    {
        base.Build();

        // Saved after base.Build, so the restores below return to the values present at build
        // time.
        originalWarningDistanceX = m_EnemyAIData.Data.WarningDistanceX;
        originalAttackDistance = m_EnemyAIData.Data.AttackDistance;

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
                Idle();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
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

            // While skipFindTargetTime is positive, the enemy patrols without searching.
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


        // Idle only searches. A found target with a living player moves the enemy to patrol from
        // the next frame on.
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

        // Once the warning range has changed, both ranges go back to their saved values.
        if(m_EnemyAIData.Data.WarningDistanceX != originalWarningDistanceX)
        {
            m_EnemyAIData.Data.WarningDistanceX = originalWarningDistanceX;
            m_EnemyAIData.Data.AttackDistance = originalAttackDistance;
        }

        // Type 1 returns to idle with its idle animation. Every other type, including the special
        // type 2, drops to normal patrol.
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
        while (true)
        {
            // The loop ends only through the death check, which runs only while no guide is active
            // and the player is alive.
            if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
            {
                if (m_EnemyAIData.isDead)
                {
                    break;
                }

                if (m_EnemyAIData.distance <= m_EnemyAIData.Data.WarningDistanceX)
                {
                    CheckDirection();

                    RotateLookAtTarget();

                    MAnimator.SetTrigger(ani_Attack2);
                }
            }

            // The wait happens on every pass, so checks repeat at the cooldown rate even while
            // they are skipped.
            yield return new WaitForSeconds(specialAttack1CDTime);
        }
    }

    public override void SpecialAttack1CallBack()
    {
        // A from of zero counts as unset, so the rise is fixed to the position at the first call.
        // For example, standing at (4, 1, 0) gives a tween from (4, 1, 0) to (4, 3.5, 0) on every
        // later call too. An enemy standing exactly at the origin refills it on each call.
        if (specialTP.from == Vector3.zero)
        {
            specialTP.from = transform.position;

            specialTP.to = transform.position + Vector3.up * 2.5f;
        }

        // Resetting before PlayForward replays the rise from its start on every callback.
        specialTP.ResetToBeginning();

        specialTP.PlayForward();
    }


}
