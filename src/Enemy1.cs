/*
 * Drives one ground enemy through a per-frame state machine keyed on enemyAI, with the starting
 * state chosen in Build from enemySpeicalAIType. Update runs only while the level is live and the
 * enemy alive, then dispatches to patrol, follow, attack, turn-around or spawn handling. Turns
 * share one hand-off: a method sets waitToTurnAroundTime, turnAroundSpeed, lookAtTarget and
 * lastEnemyAI and enters the turn-around state, RotateLookAtTarget swings the body, and
 * OnRotateLookAtTargetFinished restores lastEnemyAI. Attacks are split across animation callbacks
 * that fire a three-shot spread and then a short charge, while the special variant acts only
 * through a timed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1 : EnemyGroundAI
{
    /// <summary>
    /// Horizontal gap to the player below which the charge after a volley stops pushing forward.
    /// </summary>
    [SerializeField]
    private float attack1MoveDistance = 2f;
    /// <summary>
    /// Shots fired in the current volley; it picks the spread angle in AttackCallBack and is reset
    /// to 0 each time Attack triggers a new volley.
    /// </summary>
    [SerializeField]
    private int attack1Count = 0;

    public override void Build()
    {
        base.Build();

        // Type1 patrols. Type2 starts in the spawn state with its HP bar hidden until the spawn
        // turn completes. Type3 sits in the special state, which Update ignores, and is driven
        // only by the SpeicalAction1 coroutine.
        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
                isSpawn = true;
                m_EnemyAIData.hpBar.gameObject.SetActive(false);
                enemyAI = Enemy_GROUND_AI.enemy_ground_spawn;
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
                SpecialAI1();
                break;
        }
    }

    protected override void Update()
    {
        // Nothing runs before the level starts, after it ends, while paused, reviving or waiting,
        // or once this enemy is dead, so timers such as patrolTime and waitToTurnAroundTime freeze
        // in those cases.
        if (!LevelManager.gameIsBegin || LevelManager.gameIsOver)
        {
            return;
        }

        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause || LevelManager.Instance.GameState == Game_State_Enum.S_Revice || LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
        {
            return;
        }

        if(m_EnemyAIData.isDead)
        {
            return;
        }

        base.Update();

        switch (enemyAI)
        {
            case Enemy_GROUND_AI.enemy_ground_normal:
                Patrol();

                // FindTarget sets skipFindTargetTime to 2 after an obstacle turn, and it counts
                // down only here, so patrol does not call FindTarget again until it reaches zero.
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

                // FindTarget sets skipTargetState when it has just started an obstacle turn; the
                // check below then skips Follow or Attack for this frame so they do not override
                // the turn.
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
                Idle();
                break;
            case Enemy_GROUND_AI.enemy_ground_turnAround:
                // The turn waits until waitToTurnAroundTime runs out, then RotateLookAtTarget runs
                // each frame until it reaches its end angle and restores lastEnemyAI.
                waitToTurnAroundTime -= Time.deltaTime;

                if (waitToTurnAroundTime <= 0)
                {
                    RotateLookAtTarget();
                }
                break;
            case Enemy_GROUND_AI.enemy_ground_spawn:
                Spawn();
                break;
            // The special state does nothing per frame; SpeicalAction1 acts on its own timer.
            case Enemy_GROUND_AI.enemy_ground_speical:
                break;
        }
    }

    protected override void Patrol()
    {
        MAnimator.SetFloat(ani_MoveSpeed, 1);

        HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);

        patrolTime -= Time.deltaTime;

        // Turns when patrolTime runs out, when a collider blocks the facing side, or when no
        // ground is detected below on that side.
        if (patrolTime <= 0 || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))
        {
            // Negating the int value of MDirection to flip it relies on the two directions being
            // opposite numbers, the same sign HorizonalForce uses as the push direction. The body
            // turns after 1 second, and patrol resumes with a new 2 to 3 second timer.
            waitToTurnAroundTime = 1f;
            turnAroundSpeed = 1f;
            lookAtTarget = false;
            MDirection = (Enemy_Direction)(-(int)MDirection);
            enemyAI = Enemy_GROUND_AI.enemy_ground_turnAround;
            lastEnemyAI = Enemy_GROUND_AI.enemy_ground_normal;
            patrolTime = Random.Range(2f, 3f);
        }
    }

    protected override void Follow()
    {
        // CheckDirection may start a 2 second turn if the target is behind; the movement below
        // still runs this frame.
        CheckDirection();

        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance)
        {
            // Pushes only while the animator is in idle or move, so the enemy does not slide
            // during an attack or another clip; inside AttackDistance it stops and hands over to
            // the attack state.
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
        //判断是否满足攻击距离
        //判断是否存在目标
        if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || !m_Target || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))))
        {
            // Out of range, target lost, or a wall or ledge ahead sends the enemy back to the
            // target state instead of attacking.
            SetTargetState();
        }
        else
        {
            // An attackStartTime of 0 means no attack yet; otherwise AttackSpeed seconds must pass
            // since the last trigger or finish callback. For example, with AttackSpeed 2 and a
            // finish at 10 s, the next volley can start from 12 s.
            if (attackStartTime == 0 || Time.time - attackStartTime >= m_EnemyAIData.Data.AttackSpeed)
            {
                GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
                MAnimator.SetTrigger(ani_Attack1);
                attackStartTime = Time.time;
                attack1Count = 0;
                lastEnemyAI = Enemy_GROUND_AI.enemy_ground_attack;
            }
        }
    }

    protected override void FindTarget()
    {
        // In ForceMoving levels or forced battles the player is always the target, with no range
        // or obstacle check.
        if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving || isForceBattle)
        {
            m_Target = PlayerController.curPlayer.gameObject;
            SetTargetState();
            skipTargetState = false;
            return;
        }

        //是否遇到障碍
        if ((MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))
        {
            // A wall or ledge ahead drops the target, blocks detection for 2 seconds of patrol,
            // and queues a turn after 0.5 seconds that returns to patrol; skipTargetState tells
            // Update not to run Follow or Attack this frame.
            m_Target = null;
            skipFindTargetTime = 2f;
            waitToTurnAroundTime = 0.5f;
            turnAroundSpeed = 1f;
            lookAtTarget = false;
            MDirection = (Enemy_Direction)(-(int)MDirection);
            enemyAI = Enemy_GROUND_AI.enemy_ground_turnAround;
            lastEnemyAI = Enemy_GROUND_AI.enemy_ground_normal;
            skipTargetState = true;
            return;
        }

        //判断是否存在目标
        bool find = false;

        // The player is found only inside the warning box, with both the horizontal and the
        // vertical gap at most their warning limits.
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

    protected override void Spawn()
    {
        // Switching to the special state first makes Spawn run only once, because Update ignores
        // that state while the tween plays.
        enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
        MAnimator.SetTrigger(ani_Idle);
        transform.eulerAngles = spawnPoint.localEulerAngles;
        // Slides from the current position to spawnPoint over 2.5 seconds, after taking
        // spawnPoint's local rotation as the enemy's world rotation.
        TweenPosition tp = UITweener.Begin<TweenPosition>(this.gameObject, 2.5f);
        tp.from = transform.position;
        tp.to = spawnPoint.transform.position;
        tp.onFinished.Add(new EventDelegate(delegate ()
        {
            waitToTurnAroundTime = 0.5f;
            turnAroundSpeed = 1f;
            lookAtTarget = false;
            // After the slide the enemy turns to face the player; lastEnemyAI spawn tells
            // OnRotateLookAtTargetFinished to complete the spawn.
            MDirection = PlayerController.curPlayer.transform.position.x >= this.transform.position.x ? Enemy_Direction.enemy_dir_right : Enemy_Direction.enemy_dir_left;
            enemyAI = Enemy_GROUND_AI.enemy_ground_turnAround;
            lastEnemyAI = Enemy_GROUND_AI.enemy_ground_spawn;

            Destroy(tp);
        }));
    }

    protected override void CheckDirection()
    {
        if (m_Target)
        {
            heroX = m_Target.transform.position.x;
            selfX = transform.position.x;

            // If the target is behind the current facing, a turn starts after 2 seconds with
            // lookAtTarget set, so RotateLookAtTarget flips MDirection itself after rechecking the
            // target's side, then returns to the target state.
            if ((MDirection == Enemy_Direction.enemy_dir_left && heroX >= selfX) || (MDirection == Enemy_Direction.enemy_dir_right && heroX < selfX))
            {
                waitToTurnAroundTime = 2f;
                turnAroundSpeed = 1f;
                lookAtTarget = true;
                enemyAI = Enemy_GROUND_AI.enemy_ground_turnAround;
                lastEnemyAI = Enemy_GROUND_AI.enemy_ground_target;
            }
        }
    }

    protected override void RotateLookAtTarget()
    {
        // lookAtTarget is cleared on first use, so the side recheck happens once per turn, on its
        // first frame.
        if (lookAtTarget)
        {
            if (m_Target)
            {
                lookAtTarget = false;
                heroX = m_Target.transform.position.x;
                selfX = transform.position.x;

                if ((MDirection == Enemy_Direction.enemy_dir_left && heroX >= selfX) || (MDirection == Enemy_Direction.enemy_dir_right && heroX < selfX))
                {
                    MDirection = (Enemy_Direction)(-(int)MDirection);
                }
            }
        }

        // Facing left means yaw 270 and facing right means yaw 90. The yaw moves 180 degrees per
        // second times turnAroundSpeed, so the swing takes 1 second at speed 1 and 0.5 seconds at
        // speed 2, and it is clamped to the end angle.
        if (MDirection == Enemy_Direction.enemy_dir_left)
        {
            transform.localEulerAngles += Vector3.up * 180 * Time.deltaTime * turnAroundSpeed;

            if (transform.localEulerAngles.y >= 270)
            {
                transform.localEulerAngles = Vector3.up * 270;
                // The HP bar holder gets a fixed local yaw per facing: 180 when the body is at 270
                // and 0 when it is at 90.
                m_EnemyAIData.hpPos.transform.localEulerAngles = new Vector3(0, 180, 0);

                OnRotateLookAtTargetFinished();
            }
        }
        else
        {
            transform.localEulerAngles -= Vector3.up * 180 * Time.deltaTime * turnAroundSpeed;

            if (transform.localEulerAngles.y <= 90)
            {
                transform.localEulerAngles = Vector3.up * 90;
                m_EnemyAIData.hpPos.transform.localEulerAngles = new Vector3(0, 0, 0);

                OnRotateLookAtTargetFinished();
            }
        }
    }

    public void OnRotateLookAtTargetFinished()
    {
        // When a spawn turn ends, isSpawn is cleared, the HP bar is shown and the enemy resumes in
        // the target state; any other turn resumes whatever state set lastEnemyAI.
        if (lastEnemyAI == Enemy_GROUND_AI.enemy_ground_spawn)
        {
            isSpawn = false;
            m_EnemyAIData.hpBar.gameObject.SetActive(true);
            lastEnemyAI = Enemy_GROUND_AI.enemy_ground_target;
        }
        enemyAI = lastEnemyAI;
    }

    public override void AttackCallBack()
    {
        isAttacking = true;

        // The shot angle follows attack1Count: 0 gives forward times -15, 1 gives zero, and 2 or
        // more gives forward times 15.
        m_Shoot.Shoot(this, attack1Count == 0 ? Vector3.forward * -15 : (attack1Count == 1 ? Vector3.zero : Vector3.forward * 15), m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
    }

    public override void AttackFinishCallBack()
    {
        // Restarting the cooldown here means AttackSpeed is also measured from the end of each
        // shot.
        attackStartTime = Time.time;

        attack1Count++;

        // After the third finish callback since the trigger, the volley is over and the charge
        // starts.
        if (attack1Count == 3)
        {
            isAttacking = false;

            StartCoroutine(AttackChargeAndMove());
        }
    }

    IEnumerator AttackChargeAndMove()
    {
        float tempStartTime = Time.time;

        // Charges for at most 1.5 seconds and stops early once the animator reaches move, a side
        // collider hits, or ground is missing under either side. It pushes at half speed only
        // while the player is at least attack1MoveDistance away horizontally.
        while (Time.time - tempStartTime < 1.5f && (!stateInfo.IsName("move") && !m_ColliderLeft && !m_ColliderRight && m_ColliderLeftBelow && m_ColliderRightBelow))
        {
            if(m_EnemyAIData.distanceX >= attack1MoveDistance)
            {
                HorizonalForce(m_EnemyAIData.Data.MovementSpeed * 0.5f * (int)MDirection);
            }

            yield return new WaitForEndOfFrame();
        }
    }

    protected override void SpecialAI1()
    {
        StartCoroutine(SpeicalAction1());
    }

    IEnumerator SpeicalAction1()
    {
        // Loops until this enemy dies, checking every specialAttack1CDTime seconds; a tick does
        // nothing during a guide, while turning, or after the player has died.
        while (true)
        {
            if (!GameGuideManager.isGuiding)
            {
                if (enemyAI != Enemy_GROUND_AI.enemy_ground_turnAround && !PlayerController.curPlayer.isDead)
                {
                    if (m_EnemyAIData.isDead)
                    {
                        break;
                    }
                    else
                    {
                        // The full distance is compared with WarningDistanceX. If the player is
                        // behind, the enemy flips and turns twice as fast after 0.5 seconds, then
                        // returns to the special state; otherwise the Attack2 clip is triggered.
                        if (m_EnemyAIData.distance <= m_EnemyAIData.Data.WarningDistanceX)
                        {
                            heroX = PlayerController.curPlayer.transform.position.x;
                            selfX = transform.position.x;

                            if ((MDirection == Enemy_Direction.enemy_dir_left && heroX >= selfX) || (MDirection == Enemy_Direction.enemy_dir_right && heroX < selfX))
                            {
                                MDirection = (Enemy_Direction)(-(int)MDirection);

                                waitToTurnAroundTime = 0.5f;
                                turnAroundSpeed = 2f;
                                lookAtTarget = true;
                                enemyAI = Enemy_GROUND_AI.enemy_ground_turnAround;
                                lastEnemyAI = Enemy_GROUND_AI.enemy_ground_speical;
                            }
                            else
                            {
                                MAnimator.SetTrigger(ani_Attack2);
                            }
                        }
                    }
                }
            }
            yield return new WaitForSeconds(specialAttack1CDTime);
        }
    }

    public override void SpecialAttack1CallBack()
    {
        m_Shoot.Shoot(this, Vector3.zero, m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
    }
}
