/*
 * A ground enemy that either runs the usual patrol, chase and attack state machine or, as AIType1,
 * stays in a special state that none of Update's branches handle. In that mode, a coroutine
 * repeats on a fixed cooldown and triggers the attack animation whenever the player is within the
 * warning distance. SpecialAttack1CallBack then plays a tween that lifts the enemy 2.5 units.
 */
using System.Collections;
using UnityEngine;

public class Enemy19 : EnemyGroundAI
{
  [SerializeField]
  private TweenPosition specialTP;

  public override void Build()
  {
    base.Build();
    // Only AIType1 uses the special mode; the other types keep the state that base.Build set.
    if (enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
      return;
    enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
    SpecialAI1();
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
    }
  }

  protected override void SpecialAI1()
  {
    StartCoroutine(SpeicalAction1());
  }

  private IEnumerator SpeicalAction1()
  {
    // Loops until the enemy dies. While a guide runs or the player is dead, it only waits out the
    // cooldown. The full distance, not just the horizontal one, is compared against
    // WarningDistanceX.
    while (true)
    {
      if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
      {
        if (m_EnemyAIData.isDead)
          break;
        if (m_EnemyAIData.distance <= m_EnemyAIData.Data.WarningDistanceX)
        {
          CheckDirection();
          RotateLookAtTarget();
          MAnimator.SetTrigger(ani_Attack1);
        }
      }

      // The cooldown is waited on every pass, including passes where no attack fires.
      yield return new WaitForSeconds(specialAttack1CDTime);
    }
  }

  public override void SpecialAttack1CallBack()
  {
    // A zero start point means the tween has not been set up. The first callback records the
    // current position and a point 2.5 units above it, and later callbacks replay the same path
    // even if the enemy has moved.
    if (specialTP.from == Vector3.zero)
    {
      specialTP.from = transform.position;
      specialTP.to = transform.position + Vector3.up * 2.5f;
    }
    // Rewinding first makes each replay start from the recorded start point.
    specialTP.ResetToBeginning();
    specialTP.PlayForward();
  }
}
