/*
 * An air enemy whose Build picks a starting state from its special AI type. Type 1 starts idle.
 * Type 2 hides its mesh and health bar and plays a show-up animation, and the two show-up
 * callbacks then reveal the mesh, then the bar, and set it idle. Update runs only while the game
 * has begun, isn't over or paused, and the enemy is alive. Even then it dispatches on the air AI
 * state only while a target is set.
 */
using UnityEngine;

public class Enemy12 : EnemyAirAI
{
    public override void Build()
    {
        base.Build();

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_AIR_AI.enemy_air_idle;
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
                // The mesh stays hidden until ShowUpBeginCallBack enables it again, and the health
                // bar stays hidden until ShowUpFinishCallBack.
                m_EnemyAIData.skinnedMeshRenderer.enabled = false;
                m_EnemyAIData.hpBar.gameObject.SetActive(false);
                enemyAI = Enemy_AIR_AI.enemy_air_spawn;
                MAnimator.SetTrigger(ani_Showup1);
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

        // Pause, S_Revice and S_Waiting freeze the whole AI, including the idle countdown.
        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause || LevelManager.Instance.GameState == Game_State_Enum.S_Revice || LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
        {
            return;
        }

        if (m_EnemyAIData.isDead)
        {
            return;
        }

        base.Update();

        // With no target, none of the states below run, so an idle enemy does not count down.
        if (m_Target != null)
        {
            if (enemyAI == Enemy_AIR_AI.enemy_air_idle)
            {
                // m_IdleTemp drops by the frame time. Once it reaches zero or below, the enemy
                // switches to the target state.
                if ((m_IdleTemp -= Time.deltaTime) <= 0)
                {
                    SetTargetState();
                }
                return;
            }

            if (enemyAI == Enemy_AIR_AI.enemy_air_target)
            {
                // A dead player sends the enemy back to idle instead of chasing or attacking.
                if (PlayerController.curPlayer.isDead)
                {
                    SetIdleState();
                    return;
                }
                Target();
                return;
            }


            if (enemyAI == Enemy_AIR_AI.enemy_air_attack)
            {
                if (PlayerController.curPlayer.isDead)
                {
                    SetIdleState();
                    return;
                }
                Attack();
                return ;
            }

            if (enemyAI == Enemy_AIR_AI.enemy_air_patrol)
            {
                Patrol();
                return;
            }
        }

    }

    public override void ShowUpBeginCallBack()
    {
        m_EnemyAIData.skinnedMeshRenderer.enabled = true;
    }

    public override void ShowUpFinishCallBack()
    {
        m_EnemyAIData.hpBar.gameObject.SetActive(true);
        // For type 2, this is the only place the enemy leaves the spawn state.
        enemyAI = Enemy_AIR_AI.enemy_air_idle;
    }

}
