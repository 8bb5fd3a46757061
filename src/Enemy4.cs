/*
 * A ground enemy that starts idle, patrols, chases, jumps onto obstacles in its way and destroys
 * itself in an explosion when its attack lands. FindTarget decides each frame: force-moving games
 * and forced battles always target the player. Otherwise, a missing floor ahead turns it round and
 * pauses searching, a wall ahead starts a jump sized to the wall's top, and failing both, the
 * player is targeted if within the warning distances. The jump state waits waitToJumpTime before
 * calling Jump, then keeps pushing forward until JumpFinishCallBack restores the target state.
 */
using UnityEngine;

public class Enemy4 : EnemyGroundAI
{
    public override void Build()
    {
        base.Build();

        enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
        Idle();
    }

    protected override void Update()
    {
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
                // Target and attack states drop back to normal as soon as the target is lost or
                // the player dies.
                if (m_Target == null || PlayerController.curPlayer.isDead)
                    SetNormalState();
                else
                    Follow();
                break;
            case Enemy_GROUND_AI.enemy_ground_attack:
                FindTarget();
                if (m_Target == null || PlayerController.curPlayer.isDead)
                    SetNormalState();
                else
                    Attack();
                break;
            case Enemy_GROUND_AI.enemy_ground_idle:
                FindTarget();
                // Unlike patrol, idle goes straight to the target state once a target is found.
                if (m_Target != null && !PlayerController.curPlayer.isDead)
                    SetTargetState();
                break;
            case Enemy_GROUND_AI.enemy_ground_jump:
                // The countdown triggers Jump once, on the frame it reaches zero. Later frames
                // push the enemy forward at movement speed until the jump finishes.
                if (waitToJumpTime > 0f)
                {
                    waitToJumpTime -= Time.deltaTime;
                    if (waitToJumpTime <= 0f)
                    {
                        Jump();
                    }
                }
                else
                {
                    HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);
                }
                break;
        }
    }

    /// <summary>
    /// FindTarget sets this to 0.25 each time it enters the jump state.
    /// </summary>
    private float waitToJumpTime = 0.5f;

    public override void AttackCallBack()
    {
        // Flagging the enemy dead first stops this class's Update. The layer named Skip then
        // replaces its current layer.
        m_EnemyAIData.isDead = true;
        m_EnemyAIData.hpBar.gameObject.SetActive(false);
        gameObject.layer = LayerMask.NameToLayer("Skip");
        var explosion = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Bullet);
        // The explosion comes from the enemy's bullet entry, is built with the attack damage and
        // 1.15, and is placed half a unit above the enemy.
        explosion.GetComponent<ExplosionEffect>().Build(m_EnemyAIData.Data.AttackDamage, 1.15f);
        explosion.transform.position = transform.position + Vector3.up * 0.5f;
        LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_DeadEffect).transform.position = transform.position;
        LevelManager.Instance.enemies.Remove(m_EnemyAIData);

        // Only the trigger at the current index is told, and only when that index is in range and
        // its slot is set.
        if (LevelManager.Instance.forceBattleTriggerIndex < LevelManager.Instance.forceBattleTriggers.Length
            && LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex])
        {
            LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex].KillEnemy(transform);
        }

        if (LevelManager.Instance.forceMovingBattlerTrigger != null)
        {
            LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);
        }

        // The animator and this component are disabled after the object is returned to the pool.
        MAnimator.enabled = false;
        LevelManager.Instance.enemySpawnPool.Despawn(transform);
        enabled = false;
    }

    /// <summary>
    /// Pushes the enemy each frame and reverses when the patrol timer runs out, a wall is ahead, or
    /// there is no floor ahead. The timer then restarts at a random 2 to 3 seconds.
    /// </summary>
    protected override void Patrol()
    {
        HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);

        patrolTime -= Time.deltaTime;
        if (patrolTime <= 0 || MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)
        {
            // Directions flip by negation, so left and right are opposite integers; the same value
            // gives the sign used in HorizonalForce.
            MDirection = (Enemy_Direction)(-(int)MDirection);
            RotateLookAtTarget();
            patrolTime = Random.Range(2f, 3f);
        }
    }

    protected override void FindTarget()
    {
        if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving || isForceBattle)
        {
            m_Target = PlayerController.curPlayer.gameObject;
            SetTargetState();
        }
        else
        {
            // Ledge ahead: drop the target, turn round, stop searching for 2 seconds and go back
            // to patrol.
            if (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)
            {
                m_Target = null;
                MDirection = (Enemy_Direction)(-(int)MDirection);
                RotateLookAtTarget();
                skipFindTargetTime = 2f;
                skipTargetState = true;
                SetNormalState();
            }
            else if (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight)
            {
                // jumpForce is the height from the enemy to the top of the blocking box: its y
                // plus box height times world y scale, minus the enemy's y. For example, a box at
                // y 1 with height 2 and scale 1.5 and an enemy at y 0 give 4.
                jumpForce = MDirection == Enemy_Direction.enemy_dir_left ? leftSceneObject.position.y + leftSceneObject.GetComponent<BoxCollider>().size.y * leftSceneObject.lossyScale.y - transform.position.y :
                                                                           rightSceneObject.position.y + rightSceneObject.GetComponent<BoxCollider>().size.y * rightSceneObject.lossyScale.y - transform.position.y;
                waitToJumpTime = 0.25f;
                enemyAI = Enemy_GROUND_AI.enemy_ground_jump;
                // The move animation is stopped while the enemy waits to jump.
                MAnimator.SetFloat(ani_MoveSpeed, 0f);
            }
            else if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.WarningDistanceX && m_EnemyAIData.distanceY <= m_EnemyAIData.Data.WarningDistanceY)
            {
                m_Target = PlayerController.curPlayer.gameObject;
                SetTargetState();
            }
            else
            {
                m_Target = null;
            }
        }
    }

    public override void JumpFinishCallBack()
    {
        // Resumes the move animation and chases again after the jump.
        MAnimator.SetFloat(ani_MoveSpeed, 1f);
        SetTargetState();
    }
}
