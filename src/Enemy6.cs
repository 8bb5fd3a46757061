/*
 * A ground enemy that picks its starting behaviour in Build from enemySpeicalAIType and then runs
 * a per-frame state machine in Update, keyed on enemyAI. Type 1 starts idle and type 2 starts
 * patrolling. Type 3 hands control to a looping coroutine that attacks on a cooldown. Types 4 to 7
 * start frozen on a pooled Rope; Spawn then moves them to spawnPoint, and ShowUpFinishCallBack
 * puts them into normal play. Every return to patrol or chase goes through SetNormalState or
 * SetTargetState, which restore the distances saved in Build, and DieYield runs the timed death
 * sequence.
 */
using UnityEngine;
using System.Collections;

public class Enemy6 : EnemyGroundAI
{
	/// <summary>
	/// Offsets added to this enemy's position to place the rope: index 0 for type 4, index 1 for
	/// types 5 and 6, index 2 for type 7, so the array needs three entries for those types.
	/// </summary>
	[SerializeField]
	private Transform[] ropePos;

	public override void Build()
	{
		base.Build();

		// Saved after base.Build so SetNormalState and SetTargetState can put these two values
		// back whenever WarningDistanceX no longer matches.
		originalWarningDistanceX = m_EnemyAIData.Data.WarningDistanceX;
		originalAttackDistance = m_EnemyAIData.Data.AttackDistance;

		// Types 3 to 7 leave enemyAI at enemy_ground_speical, which none of Update's branches
		// handle, so only base.Update, the coroutine or the rope drives them.
		switch (enemySpeicalAIType)
		{
			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
				enemyAI = Enemy_GROUND_AI.enemy_ground_idle;
				Idle();
				break;

			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
				enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
				break;

			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
				enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
				SpecialAI1();
				break;

			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4:
			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5:
			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType6:
			case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType7:
				// The enemy hangs in place with its HP bar hidden and its rigidbody kinematic and
				// without gravity, until Spawn hands it back to physics; Rope.Build receives this
				// enemy.
				isSpawn = true;
				m_EnemyAIData.hpBar.gameObject.SetActive(false);
				enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
				MDirection = Enemy_Direction.enemy_dir_left;
				MRigidbody.useGravity = false;
				MRigidbody.isKinematic = true;

				Transform rope = LevelManager.Instance.enemySpawnPool.Spawn("Rope");

				// For types 5 and 6 the side of spawnPoint picks both the facing and the rope
				// variant: with the enemy at x=0 and spawnPoint at x=3, type 5 turns to yaw 90 and
				// uses RopeDownType2; with spawnPoint at x=-3 it turns to -90 and uses
				// RopeDownType3.
				switch (enemySpeicalAIType)
				{
					case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4:
						transform.eulerAngles = Vector3.up * -90f;
						rope.transform.position = transform.position + ropePos[0].localPosition;
						rope.GetComponent<Rope>().Build(Rope.RopeDownType.RopeDownType1, this);
						break;

					case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5:
						transform.eulerAngles = spawnPoint.position.x > transform.position.x ? Vector3.up * 90f : Vector3.up * -90f;
						rope.transform.position = transform.position + ropePos[1].localPosition;
						rope.GetComponent<Rope>().Build(spawnPoint.position.x > transform.position.x ? Rope.RopeDownType.RopeDownType2 : Rope.RopeDownType.RopeDownType3, this);
						break;

					case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType6:
						transform.eulerAngles = spawnPoint.position.x > transform.position.x ? Vector3.up * 90f : Vector3.up * -90f;
						rope.transform.position = transform.position + ropePos[1].localPosition;
						rope.GetComponent<Rope>().Build(spawnPoint.position.x > transform.position.x ? Rope.RopeDownType.RopeDownType4 : Rope.RopeDownType.RopeDownType5, this);
						break;

					case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType7:
						transform.eulerAngles = Vector3.up * 180f;
						rope.transform.position = transform.position + ropePos[2].localPosition;
						rope.GetComponent<Rope>().Build(Rope.RopeDownType.RopeDownType6, this);
						break;
				}
				break;
		}
	}

	protected override void Update()
	{
		// Nothing runs before the level begins, after it ends, while paused, reviving or waiting,
		// or once this enemy is dead.
		if (!(LevelManager.gameIsBegin && !LevelManager.gameIsOver))
			return;

		if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause
			|| LevelManager.Instance.GameState == Game_State_Enum.S_Revice
			|| LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
			return;

		if (m_EnemyAIData.isDead)
			return;

		base.Update();

		// While patrolling, skipFindTargetTime counts down by deltaTime each frame and holds off
		// FindTarget until it reaches zero or below.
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
			// FindTarget refreshes m_Target first; losing the target or a dead player drops back
			// to SetNormalState before Follow runs.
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

			// Idle only watches; once a live player is found it switches to patrol, and the next
			// frames take over from there.
			if (m_Target != null && !PlayerController.curPlayer.isDead)
			{
				enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
			}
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

	/// <summary>
	/// Switching enemyAI away from enemy_ground_spawn right away makes this run once, although
	/// Update calls it on every frame in that state.
	/// </summary>
	protected override void Spawn()
	{
		enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
		MAnimator.SetTrigger(enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3 ? ani_Showup1 : ani_Showup2);

		// Moves the enemy over 1.5 seconds from where it hangs to spawnPoint; when the move
		// finishes, the ShowupDone trigger fires, gravity and physics come back, and the tween
		// component is removed.
		var tp = UITweener.Begin<TweenPosition>(gameObject, 1.5f, 0f);
		tp.from = transform.position;
		tp.to = spawnPoint.transform.position;
		tp.onFinished.Add(new EventDelegate(() =>
		{
			MAnimator.SetTrigger(ani_ShowupDone);
			MRigidbody.useGravity = true;
			MRigidbody.isKinematic = false;
			Destroy(tp);
		}));
	}

	/// <summary>
	/// Ends the entry phase: clears isSpawn, shows the HP bar, turns toward the player and enters
	/// idle or patrol through SetNormalState.
	/// </summary>
	public override void ShowUpFinishCallBack()
	{
		isSpawn = false;
		m_EnemyAIData.hpBar.gameObject.SetActive(true);
		CheckDirection();
		RotateLookAtTarget();
		SetNormalState();
	}

	/// <summary>
	/// Drops the target, restores the saved distances if WarningDistanceX has changed, and sends
	/// type 1 back to idle with its animation and every other type to patrol.
	/// </summary>
	protected override void SetNormalState()
	{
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

	protected override IEnumerator DieYield()
	{
		// isDead is set first, so Update and SpeicalAction1 stop acting on this enemy from this
		// point on.
		m_EnemyAIData.isDead = true;
		m_EnemyAIData.hpBar.gameObject.SetActive(false);
		m_EnemyAIData.OnTargetLost();
		// Random.Range with ints excludes the upper bound, so it returns 0 or 1, and each death
		// animation plays half the time.
		MAnimator.SetTrigger(Random.Range(0, 2) == 0 ? ani_Die : ani_DieHeadShot);
		gameObject.layer = LayerMask.NameToLayer("Skip");
		GameAudioManager.PlayBGM(m_EnemyAIData.m_DeadAudio);
		LevelManager.Instance.enemies.Remove(m_EnemyAIData);

		// Only the force-battle trigger at the current index is told, and only when that index is
		// in range and the entry is not null.
		if (LevelManager.Instance.forceBattleTriggerIndex < LevelManager.Instance.forceBattleTriggers.Length)
		{
			if (LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex])
				LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex].KillEnemy(transform);
		}

		if (LevelManager.Instance.forceMovingBattlerTrigger != null)
			LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);

		// After DeadTime the death effect spawns where the enemy lies, and OnDead starts; one
		// second later the animator stops and the object goes back to the pool.
		yield return new WaitForSeconds(m_EnemyAIData.Data.DeadTime);

		LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_DeadEffect).transform.position = transform.position;
		StartCoroutine(m_EnemyAIData.OnDead());
		yield return new WaitForSeconds(1);

		MAnimator.enabled = false;
		LevelManager.Instance.enemySpawnPool.Despawn(transform);
		enabled = false;
	}

	protected override void SpecialAI1()
	{
		StartCoroutine(SpeicalAction1());
	}

	/// <summary>
	/// Repeats every specialAttack1CDTime seconds, does nothing while a guide is showing or the
	/// player is dead, and ends when this enemy dies. Within WarningDistanceX it turns to face the
	/// player and triggers ani_Attack2.
	/// </summary>
	private IEnumerator SpeicalAction1()
	{
		while (true)
		{
			if (!GameGuideManager.isGuiding && !PlayerController.curPlayer.isDead)
			{
				if (m_EnemyAIData.isDead)
					break;

				if (m_EnemyAIData.distance <= m_EnemyAIData.Data.WarningDistanceX)
				{
					heroX = PlayerController.curPlayer.transform.position.x;
					selfX = transform.position.x;

					// Facing left with the player at or past selfX, or facing right with the
					// player to the left, means the player is behind. Negating the integer value
					// turns the enemy around, which relies on left and right being stored as
					// opposite numbers.
					if ((MDirection == Enemy_Direction.enemy_dir_left && heroX >= selfX)
						|| (MDirection == Enemy_Direction.enemy_dir_right && heroX < selfX))
					{
						MDirection = (Enemy_Direction)(-(int)MDirection);
						RotateLookAtTarget();
					}

					MAnimator.SetTrigger(ani_Attack2);
				}
			}

			yield return new WaitForSeconds(specialAttack1CDTime);
		}
	}
}
