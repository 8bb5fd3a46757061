/*
 * A ground enemy that, after each attack, keeps pushing toward the player for up to a second in a
 * hit-and-run state before it resumes the chase. Update runs the same state machine as the other
 * ground enemies and adds wait and spawn branches. FindTarget does nothing during hit-and-run, so
 * the AttackChargeAndMove coroutine that AttackFinishCallBack starts owns the state until it sets
 * target again. Outside that state, a forced battle always targets the player; otherwise the
 * player must be inside both warning distances.
 */
using System.Collections;
using UnityEngine;

public class Enemy18 : EnemyGroundAI
{
  /// <summary>
  /// The push continues only while the horizontal gap to the player is at least this value, 1.5 by
  /// default.
  /// </summary>
  [SerializeField]
  private float attack1MoveDistance = 1.5f;

  public override void Build()
  {
    base.Build();
    originalWarningDistanceX = m_EnemyAIData.Data.WarningDistanceX;
    originalAttackDistance = m_EnemyAIData.Data.AttackDistance;
    switch (enemySpeicalAIType)
    {
      case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
        // AIType1 starts out patrolling instead of idling.
        enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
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
      else if (enemyAI == Enemy_GROUND_AI.enemy_ground_wait)
        Wait();
      else if (enemyAI == Enemy_GROUND_AI.enemy_ground_spawn)
        Spawn();
    }
  }

  protected override void FindTarget()
  {
    // Leaving the target and state unchanged here keeps SetTargetState from cutting short the
    // hit-and-run coroutine.
    if (enemyAI == Enemy_GROUND_AI.enemy_ground_hitandrun)
      return;
    if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving || isForceBattle)
    {
      m_Target = PlayerController.curPlayer.gameObject;
      SetTargetState();
      skipTargetState = false;
    }
    else
    {
      bool find = false;
      // Both axes must be inside the warning box. Example: with WarningDistanceX 6, a player 4
      // units away horizontally and within WarningDistanceY is targeted.
      if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.WarningDistanceX && m_EnemyAIData.distanceY <= m_EnemyAIData.Data.WarningDistanceY)
      {
        find = true;
        m_Target = PlayerController.curPlayer.gameObject;
        SetTargetState();
        skipTargetState = false;
      }
      if (find)
        return;
      // Out of range, the target is cleared, and Update's branches then return the enemy to
      // normal.
      m_Target = null;
      skipTargetState = false;
    }
  }

  protected override void Follow()
  {
    CheckDirection();
    if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance)
    {
      // Force is applied only in the idle or move animation, so a playing attack animation is not
      // pushed along.
      if (!stateInfo.IsName("idle") && !stateInfo.IsName("move"))
        return;
      MAnimator.SetFloat(ani_MoveSpeed, 1f);
      // The direction's integer value sets the sign of the force.
      HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int) MDirection);
    }
    else
    {
      MAnimator.SetFloat(ani_MoveSpeed, 0.0f);
      SetAttackState();
    }
  }

  public override void AttackFinishCallBack()
  {
    // The end of the swing is stored as the attack start time.
    attackStartTime = Time.time;
    isAttacking = false;
    // Set before starting the coroutine, which runs up to its first yield at once and alone
    // switches back to target.
    enemyAI = Enemy_GROUND_AI.enemy_ground_hitandrun;
    StartCoroutine(AttackChargeAndMove());
  }

  private IEnumerator AttackChargeAndMove()
  {
    float tempStartTime = Time.time;
    // Runs for up to 1 second and stops early if there is a wall on either side or no ground under
    // either side.
    while (
      Time.time - tempStartTime < 1.0
      && !m_ColliderLeft
      && (!m_ColliderRight && (m_ColliderLeftBelow && m_ColliderRightBelow)))
    {
      // Pushes at half the movement speed and only while the player is at least
      // attack1MoveDistance away. Closer than that, the enemy holds still until the second is up.
      if (m_EnemyAIData.distanceX >= attack1MoveDistance)
      {
        MAnimator.SetFloat(ani_MoveSpeed, 1f);
        HorizonalForce(m_EnemyAIData.Data.MovementSpeed * 0.5f * (int) MDirection);
      }

      yield return new WaitForEndOfFrame();
    }

    // The only way out of hit-and-run, because FindTarget ignores that state.
    enemyAI = Enemy_GROUND_AI.enemy_ground_target;
  }
}
