/*
 * An air enemy whose Update acts only while it has a target. Idle waits out m_IdleTemp before
 * chasing, and chase or attack fall back to idle once the player dies. Attack closes in
 * horizontally, matches height and triggers one of two attack animations on a cooldown.
 * AttackCallBack deals direct damage and hangs a bullet on the claw, and AttackFinishCallBack
 * restarts the cooldown.
 */
using UnityEngine;

public class Enemy7 : EnemyAirAI 
{
	[SerializeField]
	private Transform claw;

	public override void Build()
	{
		base.Build();
	}

	protected override void Update()
	{
		if (!(LevelManager.gameIsBegin && !LevelManager.gameIsOver))
			return;

		if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause
			|| LevelManager.Instance.GameState == Game_State_Enum.S_Revice
			|| LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
			return;

		if (m_EnemyAIData.isDead)
			return;
		
		base.Update();

		if (m_Target != null)
		{
			if (enemyAI == Enemy_AIR_AI.enemy_air_idle)
			{
				// m_IdleTemp is decremented in place, so it must be reset elsewhere for a later
				// idle to wait again.
				if ((m_IdleTemp -= Time.deltaTime) <= 0f)
					SetTargetState();
			}
			else if (enemyAI == Enemy_AIR_AI.enemy_air_target)
			{
				if (PlayerController.curPlayer.isDead)
				{
					SetIdleState();
					return;
				}

				Target();
			}
			else if (enemyAI == Enemy_AIR_AI.enemy_air_attack)
			{
				if (PlayerController.curPlayer.isDead)
				{
					SetIdleState();
					return;
				}

				Attack();
			}
			else if (enemyAI == Enemy_AIR_AI.enemy_air_patrol)
			{
				Patrol();
			}
		}
	}

	protected override void Attack()
	{
		CheckDirection();
		RotateLookAtTarget();
		
		if (m_EnemyAIData.distance > m_EnemyAIData.Data.WarningDistanceX)
		{
			SetPatrolState();
			return;
		}

		// While at or beyond AttackDistance and not mid-attack, the enemy pushes in its facing
		// direction, using the integer sign of MDirection, and returns to the target state.
		if (m_EnemyAIData.distanceX >= m_EnemyAIData.Data.AttackDistance && !isAttacking)
		{
			HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)MDirection);
			SetTargetState();
		}
		
		// Aims 'height' above the player's tempPosY with a 0.7 dead zone: for a player at y=1,
		// height 2 and self at 2.5, the gap is 0.5, so there is no vertical push.
		if (Mathf.Abs(PlayerController.curPlayer.tempPosY + height - transform.position.y) >= 0.7f)
		{
			VerticalForce(m_EnemyAIData.Data.MovementSpeed * Mathf.Sign(PlayerController.curPlayer.tempPosY + height - transform.position.y));
		}

		if (m_EnemyAIData.distanceX < m_EnemyAIData.Data.AttackDistance)
		{
			// An attackStartTime of 0 means no attack has happened yet; otherwise AttackSpeed is
			// the minimum number of seconds since the last start or finish. Random.Range(1, 3)
			// gives 1 or 2.
			if (attackStartTime == 0 || (Time.time - attackStartTime >= m_EnemyAIData.Data.AttackSpeed))
			{
				CheckDirection();
				RotateLookAtTarget();

				GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
				isAttacking = true;

				int i = Random.Range(1, 3);

				MAnimator.SetTrigger(i == 1 ? ani_Attack1 : ani_Attack2);

				attackStartTime = Time.time;
			}
		}
	}

	public override void AttackCallBack()
	{
		if (m_Target != null && m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance && !PlayerController.curPlayer.invincible)
			PlayerController.curPlayer.TakeDamage(m_EnemyAIData.Data.AttackDamage);

		// The bullet is parented to the claw at local zero, so it follows the claw while its short
		// lifetime runs.
		Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Bullet);
		bullet.GetComponent<Enemy7Bullet>().Initialze(m_Direction, m_EnemyAIData.Data.AttackDamage, Vector3.zero, m_EnemyAIData.m_Explosion);
		bullet.parent = claw;
		bullet.transform.localPosition = Vector3.zero;
	}

	public override void AttackFinishCallBack()
	{
		// Restarting the timer here measures the cooldown from the end of the animation rather
		// than from its start.
		attackStartTime = Time.time;
		isAttacking = false;
	}
}
