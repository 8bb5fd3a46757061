/*
 * A ground enemy that patrols, chases, strikes with a short-range shot, and for some special types
 * leaps at the player. Update routes each frame by enemyAI: normal uses base movement, target
 * follows, attack strikes, idle waits for the player, wait pauses and then restores lastEnemyAI,
 * spawn starts the entry leap, and patrol walks slowly. SetNormalState sends the enemy to patrol,
 * not normal, and FindTarget switches it to normal when it turns away from a wall or ledge. For
 * AIType3 and AIType4, the spawn entry ends when SpecialAttack1CallBack's tween reaches the spawn
 * point. The needTrackDelay flag adds a one-second pause after the player, having come within 2
 * units, moves away again.
 */
using UnityEngine;

public class Enemy2 : EnemyGroundAI
{
  /// <summary>
  /// Set once the player comes within 2 units horizontally. If the player then moves beyond 2 while
  /// the move animation plays, FindTarget makes the enemy wait 1 second.
  /// </summary>
  [SerializeField]
  private bool needTrackDelay;
  /// <summary>
  /// Allows one leap per chase; it is cleared when the patrol animation restarts.
  /// </summary>
  [SerializeField]
  private bool isThrew;
  [SerializeField]
  protected float waitToTrackTime = 1f;
  /// <summary>
  /// The point where the attack effect spawns.
  /// </summary>
  [SerializeField]
  private Transform mousePos;

  public override void Build()
  {
    base.Build();
    needTrackDelay = false;
    isThrew = false;
    switch (enemySpeicalAIType)
    {
      case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
      case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
        enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
        Idle();
        break;
      // Spawn entries hide the hp bar until the entry tween finishes.
      case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
      case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4:
        isSpawn = true;
        m_EnemyAIData.hpBar.gameObject.SetActive(false);
        enemyAI = Enemy_GROUND_AI.enemy_ground_spawn;
        break;
    }
  }

  protected override void Update()
  {
    if (!LevelManager.gameIsBegin || LevelManager.gameIsOver || (LevelManager.Instance.GameState == Game_State_Enum.S_Pause || LevelManager.Instance.GameState == Game_State_Enum.S_Revice || LevelManager.Instance.GameState == Game_State_Enum.S_Waiting) || m_EnemyAIData.isDead)
      return;
    base.Update();
    if (enemyAI == Enemy_GROUND_AI.enemy_ground_normal)
    {
      Move();
      if (skipFindTargetTime > 0.0)
      {
        skipFindTargetTime -= Time.deltaTime;
        return;
      }
      FindTarget();
    }
    else
    {
      if (enemyAI == Enemy_GROUND_AI.enemy_ground_target)
      {
        FindTarget();
        if (skipTargetState)
          return;
        if (m_Target == null || PlayerController.curPlayer.isDead)
        {
          SetNormalState();
          return;
        }
        Follow();
        return;
      }
      if (enemyAI == Enemy_GROUND_AI.enemy_ground_attack)
      {
        FindTarget();
        if (skipTargetState)
          return;
        if (m_Target == null || PlayerController.curPlayer.isDead)
        {
          SetNormalState();
          return;
        }
        Attack();
      }
      else if (enemyAI == Enemy_GROUND_AI.enemy_ground_idle)
      {
        FindTarget();
        if (m_Target == null || PlayerController.curPlayer.isDead)
          return;
        enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
      }
      else
      {
        if (enemyAI == Enemy_GROUND_AI.enemy_ground_wait)
        {
          // The countdown runs only while it is positive. At zero the enemy returns to
          // lastEnemyAI, which FindTarget sets to target.
          if (waitToTrackTime > 0.0)
          {
            waitToTrackTime -= Time.deltaTime;
            if (waitToTrackTime <= 0.0)
            {
              needTrackDelay = false;
              enemyAI = lastEnemyAI;
            }
          }
          Wait();
          return;
        }
        if (enemyAI == Enemy_GROUND_AI.enemy_ground_spawn)
        {
          Spawn();
          return;
        }
        // The first check is always true when the second holds, so this branch runs only in the
        // patrol state.
        if (enemyAI != Enemy_GROUND_AI.enemy_ground_speical && enemyAI == Enemy_GROUND_AI.enemy_ground_patrol)
        {
          Patrol();
          FindTarget();
        }
      }
    }
  }

  protected override void Patrol()
  {
    CheckDirection();
    RotateLookAtTarget();
    // The patrol animation restarts only when it is not already playing, and that is also where
    // another leap is allowed.
    if (!stateInfo.IsName("patrol"))
    {
      MAnimator.SetFloat(ani_MoveSpeed, 0.0f);
      MAnimator.SetTrigger(ani_Patrol);
      isThrew = false;
    }
    // Patrol speed is a fraction of the movement speed; for example, a speed of 3 gives 0.4.
    HorizonalForce(m_EnemyAIData.Data.MovementSpeed / 7.5f * (int) MDirection);
    patrolTime -= Time.deltaTime;
    // Turns around when the leg's time runs out, a wall is ahead, or there is no ground ahead. The
    // next leg lasts 2 to 3 seconds.
    if (patrolTime <= 0.0 || MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)
    {
      MDirection = (Enemy_Direction)(-(int) MDirection);
      RotateLookAtTarget();
      patrolTime = Random.Range(2f, 3f);
    }
  }

  protected override void Follow()
  {
    CheckDirection();
    RotateLookAtTarget();
    if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance)
    {
      // The patrol animation is switched to idle because force is applied only in idle or move.
      if (stateInfo.IsName("patrol"))
        MAnimator.SetTrigger(ani_Idle);
      if (stateInfo.IsName("idle") || stateInfo.IsName("move"))
      {
        MAnimator.SetFloat(ani_MoveSpeed, 1f);
        HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int) MDirection);
      }
      // For AIType2, AIType4 and AIType6, reaching a horizontal gap between 1.9 and 2.1 triggers
      // one leap attempt. At exactly 2.1, SpecialAI1 goes back to chasing instead.
      if (m_EnemyAIData.distanceX <= 2.1f && m_EnemyAIData.distanceX >= 1.9f && (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 || enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4 || enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType6) && !isThrew)
      {
        isThrew = true;
        SpecialAI1();
      }
    }
    else
    {
      MAnimator.SetFloat(ani_MoveSpeed, 0.0f);
      SetAttackState();
    }
  }

  protected override void Wait()
  {
    MAnimator.SetFloat(ani_MoveSpeed, 0.0f);
  }

  /// <summary>
  /// The special state matches no branch in Update, so the enemy stays put until the entry tween's
  /// finish handler sets target.
  /// </summary>
  protected override void Spawn()
  {
    MAnimator.SetTrigger(ani_Attack2);
    enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
    transform.eulerAngles = spawnPoint.localEulerAngles;
  }

  protected override void SetNormalState()
  {
    base.SetNormalState();
    needTrackDelay = false;
    // After losing the player, Update runs Patrol and FindTarget every frame.
    enemyAI = Enemy_GROUND_AI.enemy_ground_patrol;
  }

  protected override void FindTarget()
  {
    if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving || isForceBattle)
    {
      m_Target = PlayerController.curPlayer.gameObject;
      SetTargetState();
      skipTargetState = false;
    }
    else if (m_EnemyAIData.distanceY >= 0.25f && MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)
    {
      m_Target = null;
      MDirection = (Enemy_Direction)(-(int) MDirection);
      RotateLookAtTarget();
      enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
      // For 2 seconds Update skips FindTarget, and skipTargetState makes the calling target or
      // attack branch return.
      skipFindTargetTime = 2f;
      skipTargetState = true;
    }
    else if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.WarningDistanceX && m_EnemyAIData.distanceY <= m_EnemyAIData.Data.WarningDistanceY)
    {
      // Example: the player comes to 1.8 units, so the flag is set. Later, at 2.5 units while the
      // enemy is moving, it waits 1 second and then targets again.
      if (m_EnemyAIData.distanceX <= 2.0 && !needTrackDelay)
        needTrackDelay = true;
      if (m_EnemyAIData.distanceX > 2.0 && needTrackDelay && stateInfo.IsName("move"))
      {
        waitToTrackTime = 1f;
        enemyAI = Enemy_GROUND_AI.enemy_ground_wait;
        lastEnemyAI = Enemy_GROUND_AI.enemy_ground_target;
      }
      else
      {
        m_Target = PlayerController.curPlayer.gameObject;
        SetTargetState();
        skipTargetState = false;
      }
    }
    else
    {
      m_Target = null;
      skipTargetState = false;
    }
  }

  public override void AttackCallBack()
  {
    // Does nothing while the spawn entry is still running.
    if (isSpawn)
      return;
    GameAudioManager.PlayBGM("attack_enemy2");
    Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Bullet);
    bullet.position = mousePos.position;
    bullet.eulerAngles = m_Direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;
    // The effect always spawns, but damage needs a target in reach and a player who is not
    // invincible.
    if (m_Target == null || m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || PlayerController.curPlayer.invincible)
      return;
    PlayerController.curPlayer.TakeDamage(m_EnemyAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
    LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Explosion).position = PlayerController.curPlayer.center.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0.0f);
  }

  public override void AttackFinishCallBack()
  {
    isAttacking = false;
  }

  protected override void SpecialAI1()
  {
    // Example: at a gap of 2.0 the enemy stops and plays the leap animation; at 2.1 or more it
    // resumes the chase instead.
    if (m_EnemyAIData.distanceX >= 2.1f)
    {
      SetTargetState();
      MAnimator.SetTrigger(ani_Idle);
    }
    else
    {
      MAnimator.SetFloat(ani_MoveSpeed, 0.0f);
      MAnimator.SetTrigger(ani_Attack2);
      enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
    }
  }

  public override void SpecialAttack1CallBack()
  {
    // A 0.4 second tween whose finish handler removes it; either branch sets the target state when
    // it finishes.
    TweenPosition tp = UITweener.Begin<TweenPosition>(gameObject, 0.4f, 0.0f);
    if (isSpawn)
    {
      tp.from = transform.position;
      tp.to = spawnPoint.transform.position;
      tp.onFinished.Add(new EventDelegate(() =>
      {
        // Ends the spawn entry: attacks work again and the hp bar is shown.
        isSpawn = false;
        m_EnemyAIData.hpBar.gameObject.SetActive(true);
        SetTargetState();
        Destroy(tp);
      }));
    }
    else
    {
      tp.from = transform.position;
      // Leaps 1.5 units in the facing direction; for example, facing right moves the enemy +1.5 on
      // x.
      tp.to = transform.position + Vector3.right * 1.5f * (int) MDirection;
      tp.AddOnFinished(new EventDelegate(() =>
      {
        SetTargetState();
        Destroy(tp);
      }));
    }
  }
}
