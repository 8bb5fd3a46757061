/*
 * A ground enemy with the same patrol, chase, attack, idle, wait and spawn loop. Type 1 idles,
 * calling SpecialIdle each frame. Types 2 and 3 run only a cooldown coroutine that triggers
 * ani_Attack3: type 2 turns toward the player first, while type 3 keeps the 180-degree facing set
 * in Build. Normal attacks choose melee or ranged by horizontal distance. SpecialAttack2CallBack
 * fires the variant-3 shot.
 */
using UnityEngine;
using System.Collections;

public class Enemy8 : EnemyGroundAI
{
	/// <summary>
	/// Set when Attack triggers the animation and read by AttackCallBack, so the hit uses the
	/// choice made at trigger time even if the player has moved since.
	/// </summary>
	private bool isMeleeAttack;

	public override void Build()
	{
		base.Build();

		originalWarningDistanceX = m_EnemyAIData.Data.WarningDistanceX;
		originalAttackDistance = m_EnemyAIData.Data.AttackDistance;

		switch (enemySpeicalAIType)
		{
			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
				enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
				Idle();
				break;
			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
				enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
				SpecialAI1();
				break;
			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
				enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
				transform.eulerAngles = Vector3.up * 180f;
				SpecialAI2();
				break;
		}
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

		if (enemyAI == Enemy_GROUND_AI.enemy_ground_normal)
		{
			Patrol();

			if (skipFindTargetTime > 0)
			{
				skipFindTargetTime -= Time.deltaTime;
				return;
			}
			else
			{
				FindTarget();
			}
		}
		else if (enemyAI == Enemy_GROUND_AI.enemy_ground_target)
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
		}
		else if (enemyAI == Enemy_GROUND_AI.enemy_ground_attack)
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

			// Returning here skips SpecialIdle on the frame the enemy leaves idle.
			if (m_Target != null && !PlayerController.curPlayer.isDead)
			{
				enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
				return;
			}
			
			SpecialIdle();
		}
		else if (enemyAI == Enemy_GROUND_AI.enemy_ground_wait)
		{
			Wait();
		}
		else if (enemyAI == Enemy_GROUND_AI.enemy_ground_spawn)
		{
			Spawn();
		}
	}

	protected override void Attack()
	{
		CheckDirection();
		RotateLookAtTarget();
		
		// Falls back to chasing when out of AttackDistance, when the target is gone, when the
		// collider flag on the facing side is set, or when the below flag on that side is clear.
		if(m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || !m_Target || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft|| MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow || MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)))
		{
			SetTargetState();
			return;
		}
		
		// At a distanceX of 1.2 the enemy plays ani_Attack2 and marks a melee attack; at 2.0 it
		// plays ani_Attack1 and the callback shoots instead. The cooldown works as in the other
		// enemies: 0 means no attack yet.
		if (attackStartTime == 0 || (Time.time - attackStartTime >= m_EnemyAIData.Data.AttackSpeed))
		{
			GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
			isAttacking = true;
			MAnimator.SetTrigger(m_EnemyAIData.distanceX <= 1.5f ? ani_Attack2 : ani_Attack1);
			isMeleeAttack = m_EnemyAIData.distanceX <= 1.5f;
			attackStartTime = Time.time;
		}
	}

	public override void AttackCallBack()
	{
		CheckDirection();
		RotateLookAtTarget();

		// Melee spawns the variant-2 bullet and explosion, named by adding 2 to m_Bullet and
		// m_Explosion, and deals damage only if the player is still within AttackDistance and not
		// invincible when the callback fires.
		if (isMeleeAttack)
		{
			Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Bullet + 2);
			bullet.transform.position = transform.position;
			bullet.eulerAngles = m_Direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;

			if (m_Target != null && m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance && !PlayerController.curPlayer.invincible)
			{
				PlayerController.curPlayer.TakeDamage(m_EnemyAIData.Data.AttackDamage);

				Transform bezoom = LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Explosion + 2);
				bezoom.position = PlayerController.curPlayer.center.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f);
			}
		}
		else
		{
			// The ranged shot picks its bullet and explosion names by appending the integer value
			// of enemySpeicalAIType.
			m_Shoot.Shoot(this, m_EnemyAIData.m_Bullet + (int)enemySpeicalAIType, m_EnemyAIData.m_Explosion + (int)enemySpeicalAIType);
		}
	}

	protected override void SetNormalState()
	{
		// Same reset as the other ground enemies: clear the target, restore the saved distances if
		// changed, then idle for type 1 and patrol otherwise.
		m_Target = null;
		
		if (m_EnemyAIData.Data.WarningDistanceX != originalWarningDistanceX)
		{
			m_EnemyAIData.Data.WarningDistanceX = originalWarningDistanceX;
			m_EnemyAIData.Data.AttackDistance = originalAttackDistance;
		}
		
		if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
		{
			MAnimator.SetTrigger(ani_Idle);
			enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
		}
		else
		{
			enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
		}
	}
	
	protected override void SetTargetState()
	{
		base.SetTargetState();
		
		if (m_EnemyAIData.Data.WarningDistanceX != originalWarningDistanceX)
		{
			m_EnemyAIData.Data.WarningDistanceX = originalWarningDistanceX;
			m_EnemyAIData.Data.AttackDistance = originalAttackDistance;
		}
	}

	protected override void SpecialAI1()
	{
		StartCoroutine(SpeicalAction1());
	}

	private IEnumerator SpeicalAction1()
	{
		while(true)
		{
			if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
			{
				if (m_EnemyAIData.isDead)
					break;

				// Both coroutines test distanceX, the horizontal distance only, against
				// WarningDistanceX; this one turns toward the player before attacking, every
				// specialAttack1CDTime seconds.
				if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.WarningDistanceX)
				{
					heroX = PlayerController.curPlayer.transform.position.x;
					selfX = transform.position.x;
					if ((MDirection == Enemy_Direction.enemy_dir_left && heroX >= selfX) || (MDirection == Enemy_Direction.enemy_dir_right && heroX < selfX))
					{
						MDirection = (Enemy_Direction)(-(int)MDirection);
						RotateLookAtTarget();
					}
					MAnimator.SetTrigger(ani_Attack3);
				}
			}

			yield return new WaitForSeconds(specialAttack1CDTime);
		}
	}

	protected override void SpecialAI2()
	{
		StartCoroutine(SpeicalAction2());
	}
	
	/// <summary>
	/// Never turns, so type 3 keeps the 180-degree facing from Build, and it repeats every
	/// specialAttack2CDTime seconds.
	/// </summary>
	private IEnumerator SpeicalAction2()
	{
		while(true)
		{
			if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
			{
				if (m_EnemyAIData.isDead)
					break;

				if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.WarningDistanceX)
				{
					MAnimator.SetTrigger(ani_Attack3);
				}
			}
			
			yield return new WaitForSeconds(specialAttack2CDTime);
		}
	}

	public override void SpecialAttack2CallBack()
	{
		// Type 2 passes its current facing; the other types pass default(Enemy_Direction), value
		// 0, which Enemy8Bullet launches along the z axis instead of x.
		m_Shoot.Shoot(this, enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 ? MDirection : default(Enemy_Direction), m_EnemyAIData.m_Bullet + 3, m_EnemyAIData.m_Explosion + 3);
	}
}
