/*
 * A ground enemy that shoots and damages the player within attack range, switching to special
 * animations when close or hit. Build chooses one of three starts: idle; a stationary special mode
 * that attacks on a timer until the enemy turns away from its starting direction; or patrol.
 * Update runs the patrol, chase and attack states. Follow closes the distance and hands over to
 * Attack, which on an AttackSpeed cooldown triggers the attack animation and spawns a bullet.
 * AttackCallBack deals damage if the player is still in range, and AttackFinishCallBack clears
 * isAttacking.
 */
using System.Collections;
using UnityEngine;

public class Enemy5 : EnemyGroundAI
{
    /// <summary>
    /// Direction recorded at build time for type 2. SpeicalAction1 ends the special mode once
    /// MDirection differs from it.
    /// </summary>
    Enemy_Direction originalDirection;

    public override void Build()
    {
        base.Build();

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
                Idle();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
                // The special state has no case in this class's Update, so only the coroutine
                // acts.
                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
                MAnimator.SetTrigger(ani_IdleSpecial);
                originalDirection = MDirection;
                SpecialAI1();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                // Type 3 patrols but starts from the special idle animation.
                MAnimator.SetTrigger(ani_IdleSpecial);
                break;
        }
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
                FindTarget();
                if (m_Target != null && !PlayerController.curPlayer.isDead)
                    enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                break;
        }
    }

    protected override void Follow()
    {
        CheckDirection();
        RotateLookAtTarget();
        // Within 2 units, the special idle or special move animation is triggered, depending on
        // whether the animator is in the plain idle or move state.
        if (m_EnemyAIData.distance <= 2f)
        {
            if (stateInfo.IsName("idle"))
            {
                MAnimator.SetTrigger(ani_IdleSpecial);
            }
            else if (stateInfo.IsName("move"))
            {
                MAnimator.SetTrigger(ani_MoveSpecial);
            }
        }

        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance)
        {
            // Movement happens only while the animator is in one of these four states, so other
            // animations hold the enemy in place.
            if (stateInfo.IsName("idle") || stateInfo.IsName("move") || stateInfo.IsName("idle_shield") || stateInfo.IsName("move_shield"))
            {
                MAnimator.SetFloat(ani_MoveSpeed, 1f);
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
        // Falls back to chasing when out of range, when the target is lost, or when a wall or a
        // missing floor lies ahead in the facing direction.
        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || !m_Target || MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)
        {
            SetTargetState();
            return;
        }

        // An attackStartTime of zero means no attack yet. After that, attacks are spaced by
        // AttackSpeed seconds: with AttackSpeed 1.5 and the last attack at 10, the next can come
        // at 11.5.
        if (attackStartTime == 0 || Time.time - attackStartTime >= m_EnemyAIData.Data.AttackSpeed)
        {
            GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
            isAttacking = true;
            MAnimator.SetTrigger(ani_Attack1);
            var bullet = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Bullet);
            bullet.transform.position = transform.position;
            // Orientation comes from m_Direction: right keeps zero rotation, and anything else
            // turns 180 degrees about Y.
            bullet.eulerAngles = m_Direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;
            attackStartTime = Time.time;
        }
    }

    public override void AttackCallBack()
    {
        // Damage applies only if the target is still within attack distance when this is called
        // and the player is not invincible. The hit effect is jittered by up to 0.1 units on X and
        // Y.
        if (m_Target != null && m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance)
        {
            if (!PlayerController.curPlayer.invincible)
            {
                PlayerController.curPlayer.TakeDamage(m_EnemyAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            
                var effect = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Explosion);
                effect.position = PlayerController.curPlayer.center.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f);
                effect.eulerAngles = m_Direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;
            }
        }
    }

    public override void AttackFinishCallBack()
    {
        // Clears the attacking flag that Attack set.
        isAttacking = false;
    }

    protected override void OnTakeDamage()
    {
        // Taking damage in plain idle or move switches to the matching special animation.
        if (stateInfo.IsName("idle"))
        {
            MAnimator.SetTrigger(ani_IdleSpecial);
        }
        else if (stateInfo.IsName("move"))
        {
            MAnimator.SetTrigger(ani_MoveSpecial);
        }
    }

    protected override void SpecialAI1()
    {
        StartCoroutine(SpeicalAction1());
    }

    /// <summary>
    /// Every specialAttack1CDTime seconds, while no guide is running and the player is alive, it
    /// checks direction and attacks if within attack distance. Once CheckDirection leaves a
    /// direction different from originalDirection, it goes idle, enters the normal state and stops.
    /// </summary>
    IEnumerator SpeicalAction1()
    {
        while (true)
        {
            if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
            {
                if (m_EnemyAIData.isDead)
                    yield break;

                CheckDirection();
                if (m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance)
                {
                    RotateLookAtTarget();
                    MAnimator.SetTrigger(ani_Attack1);
                }

                if (originalDirection != MDirection)
                {
                    Idle();
                    SetNormalState();
                    yield break;
                }
            }
            yield return new WaitForSeconds(specialAttack1CDTime);
        }
    }
}
