/*
 * A ground enemy with two randomly chosen ranged attacks and a jump-and-slam. Update runs the
 * patrol, target and attack states. In the jump state, it triggers the landing animation once
 * m_ColliderBelow is set. Whenever canJump is false, a timer in Update sets it back to true after
 * 10 seconds. JumpEvent lifts the enemy 10 units with a tween, moves it above the player and lets
 * it fall. JumpEndEvent then spawns a damaging blast where it lands and returns it to attack.
 * Attack 1 keeps isAttacking set until three finish callbacks have been counted.
 */
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public class Enemy14 : EnemyGroundAI
{
    /// <summary>
    /// Counts finished attack-1 animations since the last attack began.
    /// </summary>
    [SerializeField]
    private int attack1Count;

    [SerializeField]
    private bool canJump = true;

    private int attackType;

    [SerializeField]
    private Transform shoot2;

    /// <summary>
    /// Time.time when the restore timer started, or 0 while no timer runs.
    /// </summary>
    [SerializeField]
    private float jumpRestoreTime;

    public override void Build()
    {
        base.Build();

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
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

            if (skipFindTargetTime > 0)
            {
                skipFindTargetTime -= Time.deltaTime;
            }
            else
            {
                FindTarget();
            }
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_target)
        {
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
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_attack)
        {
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
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_jump)
        {
            // Landing is read from m_ColliderBelow. The jumpend trigger is set on every frame that
            // the state stays jump and the flag is set.
            if (m_ColliderBelow)
            {
               MAnimator.SetTrigger("jumpend");
            }
        }

        if (!canJump)
        {
            // A value of 0 marks no running timer, so the first frame with canJump false starts
            // one. For example, a timer started at 20 s restores jumping at 30 s.
            if (jumpRestoreTime == 0)
            {
                jumpRestoreTime = Time.time;
            }

            if (Time.time - jumpRestoreTime >= 10f)
            {
                jumpRestoreTime = 0;
                canJump = true;
            }
        }

    }
 

    protected override void Follow()
    {

        CheckDirection();

        RotateLookAtTarget();

        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance)
        {
            // Coming from patrol, the enemy first switches to its idle animation. It only moves
            // once the animator is in the idle or move state.
            if (stateInfo.IsName("patrol"))
            {
                MAnimator.SetTrigger(ani_Idle);
            }

            if (stateInfo.IsName("idle") || stateInfo.IsName("move"))
            {
                MAnimator.SetFloat(ani_MoveSpeed, 1f);

                // The force is the movement speed signed by the direction's integer value.
                HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);
            }

        }
        else
        {
            MAnimator.SetFloat(ani_MoveSpeed, 0f);

            SetAttackState();
        }
    }

    protected void JumpEvent()
    {
        // Gravity stays off while the tween lifts the body and comes back on when the fall starts.
        MRigidbody.useGravity = false;

        TweenPosition tp = UITweener.Begin<TweenPosition>(this.gameObject, 0.25f, 0f);

        tp.from = transform.position;

        tp.to = transform.position + Vector3.up * 10f;

        // When the rise ends, the enemy enters the jump state and snaps to the player's X at its
        // raised height. It then falls under gravity with the fall animation, and the tween
        // component is destroyed.
        tp.onFinished.Add(new EventDelegate(()=> {

            enemyAI = Enemy_GROUND_AI.enemy_ground_jump;

            transform.position = new Vector3(PlayerController.curPlayer.transform.position.x, transform.position.y, transform.position.z);

            MRigidbody.useGravity = true;

            MAnimator.SetTrigger("fall");

            Destroy(tp);
        }));
    }

    protected void JumpEndEvent()
    {
        // Landing returns the enemy to attack and spawns the blast prefab from the enemy pool at
        // the landing point. The blast takes its damage from the enemy's AttackDamage.
        SetAttackState();

        SpawnPool spawnPool = LevelManager.Instance.enemySpawnPool;
        Transform explosionSpawn = spawnPool.Spawn("Enemy14Bullet3");
        explosionSpawn.position = transform.position;

        ExplosionEffect ep = explosionSpawn.GetComponent<ExplosionEffect>();
        ep.Build(m_EnemyAIData.Data.AttackDamage, 2.75f, true, 0.4f, false);

        LevelManager.Instance.sceneCamera.StartShake(0.25f, 0.1f);
    }

    protected override void Attack()
    {
        // The enemy falls back to target in three cases. It is out of AttackDistance or has no
        // target. A side-collider flag is set on the facing side. Or the below-flag on the facing
        // side is clear.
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

            // The int overload of Random.Range excludes its upper bound, so attackType is 1 or 2.
            attackType = UnityEngine.Random.Range(1, 3);

            MAnimator.SetTrigger("attack" + attackType);

            attackStartTime = Time.time;

            // The count restarts with each new attack, so three attack-1 finishes are needed
            // again.
            attack1Count = 0;
        }
    }

    public override void AttackCallBack()
    {
        if (attackType == 1)
        {
            // Shots use world rotations: none when facing right and 180 degrees about Y otherwise.
            // Attack 2 fires from shoot2 instead of the main shoot point.
            m_Shoot.Shoot(this, m_Shoot.m_ShootPos, MDirection == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f, m_EnemyAIData.m_Bullet + "1", m_EnemyAIData.m_Explosion);
        }
        else
        {
            m_Shoot.Shoot(this, shoot2, MDirection == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f, m_EnemyAIData.m_Bullet + "2", m_EnemyAIData.m_Explosion);
        }
    }

    public override void AttackFinishCallBack()
    {
        if (attackType == 1)
        {
            attack1Count++;

            // Only the third attack-1 finish clears isAttacking. For example, counts of 1 and 2
            // leave it set.
            if(attack1Count == 3)
            {
                isAttacking = false;
            }
        }
        else
        {
            isAttacking = false;
        }
    }

}
