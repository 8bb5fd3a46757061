/*
 * A ground enemy whose first attack throws the axe it carries and whose later attacks are close
 * strikes. Update returns early unless play is running and the enemy is alive, then steps a state
 * machine on enemyAI: normal patrols and looks for the player, target follows, attack strikes,
 * idle waits for a target, and wait counts down after a spawn jump. The firstAttack flag links
 * Update, Attack and AttackCallBack: while it is set, the reach is 5 and the throw animation
 * plays, and the first callback clears it. JumpCallBack and JumpFinishCallBack carry the AIType2
 * spawn entry into the wait state.
 */
using UnityEngine;

public class Enemy17 : EnemyGroundAI
{
  [SerializeField]
  private GameObject axe;
  /// <summary>
  /// Set until the first AttackCallBack throws the axe; it picks both the attack reach and the
  /// attack animation.
  /// </summary>
  private bool firstAttack = true;
  /// <summary>
  /// The data's own attack distance, kept so Update can restore it after the first attack.
  /// </summary>
  private float orignalAttackDistance;
  /// <summary>
  /// Countdown for the wait state; JumpFinishCallBack rearms it to 0.15 seconds before entering
  /// that state.
  /// </summary>
  private float waitToJumpTime = 0.5f;

  public override void Build()
  {
    base.Build();
    axe.SetActive(true);
    firstAttack = true;
    // Captured every Build, because Update overwrites the shared data value with 5 while
    // firstAttack is set.
    orignalAttackDistance = m_EnemyAIData.Data.AttackDistance;
    switch (enemySpeicalAIType)
    {
      case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
        enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
        Idle();
        break;
      // Spawn entry: the hp bar is hidden and the special state matches no branch in Update, so
      // the enemy only turns and jumps until the jump callbacks move it to wait.
      case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
        isSpawn = true;
        m_EnemyAIData.hpBar.gameObject.SetActive(false);
        enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
        transform.eulerAngles = Vector3.up * 180f;
        Jump();
        break;
    }
  }

  protected override void Update()
  {
    if (!LevelManager.gameIsBegin || LevelManager.gameIsOver || (LevelManager.Instance.GameState == Game_State_Enum.S_Pause || LevelManager.Instance.GameState == Game_State_Enum.S_Revice || LevelManager.Instance.GameState == Game_State_Enum.S_Waiting) || m_EnemyAIData.isDead)
      return;
    base.Update();
    // Example: with a stored distance of 2, the reach is 5 until the axe is thrown and 2
    // afterwards.
    m_EnemyAIData.Data.AttackDistance = firstAttack ? 5f : orignalAttackDistance;
    if (enemyAI == Enemy_GROUND_AI.enemy_ground_normal)
    {
      Patrol();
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
      else if (enemyAI == Enemy_GROUND_AI.enemy_ground_wait && waitToJumpTime > 0.0)
      {
        waitToJumpTime -= Time.deltaTime;
        if (waitToJumpTime <= 0.0)
        {
          isSpawn = false;
          CheckDirection();
          RotateLookAtTarget();
          m_EnemyAIData.hpBar.gameObject.SetActive(true);
          SetNormalState();
        }
      }
    }
  }

  protected override void Attack()
  {
    CheckDirection();
    RotateLookAtTarget();
    // Falls back to chasing when the player is out of reach, there is no target, a wall is ahead,
    // or there is no ground ahead in the facing direction.
    if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || !m_Target || MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft || MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)
    {
      SetTargetState();
    }
    else
    {
      // Cooldown, where 0 means the enemy has never attacked. Example: with AttackSpeed 1.5 and
      // the last attack at 10, a call at 11 is skipped and a call at 11.5 attacks.
      if (attackStartTime != 0.0 && Time.time - attackStartTime < m_EnemyAIData.Data.AttackSpeed)
        return;
      GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
      isAttacking = true;
      MAnimator.SetTrigger(firstAttack ? ani_Attack2 : ani_Attack1);
      attackStartTime = Time.time;
    }
  }

  public override void AttackCallBack()
  {
    CheckDirection();
    RotateLookAtTarget();
    // The throw happens once: the flag clears, the held axe is hidden, and the shot uses the
    // bullet and explosion names with a 2 appended.
    if (firstAttack)
    {
      firstAttack = false;
      axe.SetActive(false);
      m_Shoot.Shoot(this, m_EnemyAIData.m_Bullet + 2, m_EnemyAIData.m_Explosion + 2);
    }
    else
    {
      // The strike effect always spawns, but damage applies only if the player is still in reach
      // and not invincible when the callback runs.
      Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Bullet + "1");
      bullet.position = transform.position;
      bullet.eulerAngles = m_Direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;
      if (m_Target == null || m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || PlayerController.curPlayer.invincible)
        return;
      PlayerController.curPlayer.TakeDamage(m_EnemyAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
      Transform effect = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Explosion + "1");
      effect.position = PlayerController.curPlayer.center.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0.0f);
      effect.eulerAngles = m_Direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;
    }
  }

  public override void JumpCallBack()
  {
    // Moves the enemy to the spawn point over 0.35 seconds; the tween removes itself when done so
    // each jump starts a fresh one.
    TweenPosition tp = UITweener.Begin<TweenPosition>(gameObject, 0.35f, 0.0f);
    tp.from = transform.position;
    tp.to = spawnPoint.transform.position;
    tp.onFinished.Add(new EventDelegate(() => { Destroy(tp); }));
  }

  public override void JumpFinishCallBack()
  {
    // Example: after landing the enemy pauses 0.15 seconds, not the initial 0.5, before Update
    // shows its hp bar.
    waitToJumpTime = 0.15f;
    enemyAI = Enemy_GROUND_AI.enemy_ground_wait;
  }
}
