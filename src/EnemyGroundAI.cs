/*
 * Runs one ground enemy through patrol, follow, attack, retreat, hurt and death, with each state's
 * behaviour in its own method. Update refreshes the animator state and the distances to the player
 * each frame, and the other methods rely on these values. The enemyAI field records the current
 * state, and the Set*State methods change it. Animation events call AttackCallBack,
 * AttackFinishCallBack and JumpCallBack to deal damage, start a short retreat or tween a jump.
 * TakeDamage can lead to DieYield, which returns the object to the pool, and Build must run again
 * before the object is reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGroundAI : EnemyControll, ITakeDamage
{
	[SerializeField]
	protected float patrolTime = 2f;
	protected float attackStartTime;
	protected float idleStartTime;
	private float idleTotalTime = 3.0f;

	public Enemy_GROUND_AI enemyAI;
	public Enemy_GROUND_AI lastEnemyAI;

	protected Vector2 m_Speed;

	[SerializeField]
	protected GameObject m_Target;

	protected AnimatorStateInfo stateInfo;
	
	public EnemyShoot m_Shoot;
	
	protected float jumpForce;
	
	[SerializeField]
	protected bool isSpawn = false;
	
	public bool isForceBattle = false;
	
	[SerializeField]
	protected bool isAttacking = false;

	[SerializeField]
	protected float skipFindTargetTime = 0f;
	protected bool skipTargetState = false;
	
	protected bool lookAtTarget = false;
	
	protected float originalWarningDistanceX = 0;
	protected float originalAttackDistance = 0;

	[SerializeField]
	protected float specialAttack1CDTime = 3f;
	[SerializeField]
	protected float specialAttack2CDTime = 3f;
	
	[SerializeField]
	protected float waitToTurnAroundTime = 2f;
	[SerializeField]
	protected float turnAroundSpeed = 1f;
	
	void Awake()
	{
		m_Shoot = GetComponent<EnemyShoot> ();
		m_Collider = GetComponent<CapsuleCollider>();
	}
	
	// Use this for initialization
	public virtual void Build () {
		// Build runs again when a pooled enemy is reused, so it must undo everything that DieYield
		// and OnWrap switched off: the dead flag, the layer, the animator, the collider, gravity
		// and the kinematic flag.
		m_EnemyAIData.isDead = false;

		gameObject.layer = LayerMask.NameToLayer("Enemy");

		MAnimator.enabled = true;
		m_Collider.enabled = true;
		MRigidbody.useGravity = true;
		MRigidbody.isKinematic = false;
		// This large distance makes every range check treat the player as far away until the next
		// Update measures the real distance.
		m_EnemyAIData.distance = 99999f;
		isForceBattle = false;

		enabled = true;
		isAttacking = false;

		// The enemy starts out facing the player. When both have the same x it faces right.
		if (PlayerController.curPlayer.transform.position.x < transform.position.x)
		{
			MDirection = Enemy_Direction.enemy_dir_left;
		}
		else
		{
			MDirection = Enemy_Direction.enemy_dir_right;
		}
		transform.eulerAngles = MDirection == Enemy_Direction.enemy_dir_right ? Vector3.up * 90 : Vector3.up * -90;
	}
	
	/// <summary>
	/// Overrides must call this base method, or stateInfo and all three distances go stale for the
	/// checks that read them.
	/// </summary>
	protected virtual void Update() {
		stateInfo = MAnimator.GetCurrentAnimatorStateInfo(0);
		m_EnemyAIData.distance = Vector3.Distance(PlayerController.curPlayer.transform.position, transform.position);
		m_EnemyAIData.distanceX = Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x);
		m_EnemyAIData.distanceY = Mathf.Abs(PlayerController.curPlayer.transform.position.y - transform.position.y);
	}

	protected virtual void Move()
	{
		MAnimator.SetFloat(ani_MoveSpeed, 1f);
		HorizonalForce((int)MDirection * m_EnemyAIData.Data.MovementSpeed);
		
		patrolTime -= Time.deltaTime;
		
		// The enemy turns when its patrol timer runs out, when a wall blocks the side it faces, or
		// when there is no ground below on that side.
		if (patrolTime <= 0 || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))
		{
			// Negating the integer value flips the direction. This works only because left and
			// right are opposite signed values, which HitAndRun's {-1, 1} list also assumes.
			MDirection = (Enemy_Direction)(-(int)MDirection);
			
			// The next leg lasts a random 2 to 3 seconds.
			patrolTime = UnityEngine.Random.Range (2f, 3f);
		}
	}
	
	protected virtual void Patrol()
	{
		MAnimator.SetFloat(ani_MoveSpeed, 1f);
		HorizonalForce((int)MDirection * m_EnemyAIData.Data.MovementSpeed);
		
		patrolTime -= Time.deltaTime;

		// These are the same turn conditions as in Move, but here the model is also rotated to
		// face the new way.
		if (patrolTime <= 0
		    || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft)
		    || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) 
		    || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) 
		    || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow))
		{
			MDirection = (Enemy_Direction)(-(int)MDirection);
			
			RotateLookAtTarget();

			patrolTime = UnityEngine.Random.Range (2f, 3f);
		}
	}

	protected virtual void Follow()
	{
		CheckDirection ();
		RotateLookAtTarget();

		// Outside attack range the enemy walks only while the animator is in idle or move. If it
		// is in patrol, it first triggers idle so a later frame can walk.
		if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance) {
			if (stateInfo.IsName ("patrol")) {
				MAnimator.SetTrigger (ani_Idle);
			}
			
			if (stateInfo.IsName ("idle") || stateInfo.IsName("move"))
			{
				MAnimator.SetFloat(ani_MoveSpeed, 1f);
				HorizonalForce((int)MDirection * m_EnemyAIData.Data.MovementSpeed);
			}
		} else {
			MAnimator.SetFloat(ani_MoveSpeed, 0f);
			SetAttackState ();
		}
	}
	protected virtual void Attack()
	{
		CheckDirection();
		RotateLookAtTarget();

		// The enemy leaves the attack state when the player is out of range, when it has no
		// target, or when a wall or edge lies on the side it faces.
		if (m_EnemyAIData.distance > m_EnemyAIData.Data.AttackDistance || !m_Target || (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)) {
			SetTargetState();
		} else {
			// A zero attackStartTime means no attack has happened yet. Otherwise the enemy waits
			// AttackSpeed seconds: with AttackSpeed 1.5 and a last mark at 10.0, the next swing
			// starts at 11.5. AttackFinishCallBack resets the mark, so the wait counts from the
			// end of the previous attack.
			if (attackStartTime == 0 || Time.time - attackStartTime >= m_EnemyAIData.Data.AttackSpeed)
			{
				GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
				isAttacking = true;
				MAnimator.SetTrigger(ani_Attack1);
				attackStartTime = Time.time;
				GameAudioManager.PlayBGM("attack_enemy" + (int)m_EnemyAIData.enemyIndex);
			}
		}
	}
	
	protected virtual void Idle()
	{
		MAnimator.SetTrigger(ani_Idle);
	}
	
	/// <summary>
	/// The special idle plays after idleTotalTime seconds spent in idle, and each time it plays a
	/// new wait of 3 to 5 seconds is picked. Leaving idle restarts the count.
	/// </summary>
	protected virtual void SpecialIdle()
	{
		if (stateInfo.IsName("idle"))
		{
			if (idleStartTime == 0)
			{
				idleStartTime = Time.time;
			}
			
			if (Time.time - idleStartTime >= idleTotalTime)
			{
				MAnimator.SetTrigger(ani_IdleSpecial);
				idleStartTime = 0;
				idleTotalTime = UnityEngine.Random.Range(3.0f, 5.0f);
			}
		}
		else
		{
			idleStartTime = 0;
		}
	}
	
	protected virtual void Jump()
	{
		MAnimator.SetTrigger(ani_Jump);
	}
	
	protected virtual void Wait()
	{
		MAnimator.SetFloat(ani_MoveSpeed, 0f);
	}

	/// <summary>
	/// The checks run in order of priority. A forced battle or ForceMoving mode always targets the
	/// player. Next, a wall or edge ahead makes the enemy turn and drop its target. Only after that
	/// can the player be targeted, and only when inside both the X and Y warning distances.
	/// </summary>
	protected virtual void FindTarget()
	{
		if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving || isForceBattle)
		{
			m_Target = PlayerController.curPlayer.gameObject;
			SetTargetState ();
			skipTargetState = false;
		} else if ((MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft) || (MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight) || (MDirection == Enemy_Direction.enemy_dir_left && !m_ColliderLeftBelow) || (MDirection == Enemy_Direction.enemy_dir_right && !m_ColliderRightBelow)) {
			m_Target = null;

			MDirection = (Enemy_Direction)(-(int)MDirection);
			
			RotateLookAtTarget();
			// Turning here sets the one-second skip timer and raises the skip flag, which the
			// other branches clear.
			skipFindTargetTime = 1f;
			skipTargetState = true;
			
			SetNormalState();
		}
		else if (m_EnemyAIData.distanceX <= m_EnemyAIData.Data.WarningDistanceX && m_EnemyAIData.distanceY <= m_EnemyAIData.Data.WarningDistanceY)
		{
			m_Target = PlayerController.curPlayer.gameObject;
			SetTargetState ();
			skipTargetState = false;
		}
		else
		{
			m_Target = null;
			skipTargetState = false;
		}
	}
	
	protected virtual void SetNormalState()
	{
		m_Target = null;
		enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
	}
	
	protected virtual void SetAttackState()
	{
		enemyAI = Enemy_GROUND_AI.enemy_ground_attack;
	}
	
	protected virtual void SetTargetState()
	{
		enemyAI = Enemy_GROUND_AI.enemy_ground_target;
	}
	
	public virtual void SetSpawnState()
	{
		enemyAI = Enemy_GROUND_AI.enemy_ground_spawn;
	}
	
	public virtual void AttackCallBack()
	{
		// A melee hit lands only if, at the moment of the animation event, a target is still set
		// and the player is within AttackDistance. A remote attack always fires a bullet.
		if (m_EnemyAIData.attackType == Enemy_AttackType_Enum.enemy_attacktype_melee)
		{
			if (m_Target != null && m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance)
			{
				m_Target.GetComponent<PlayerController>().TakeDamage(m_EnemyAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
			}
		}
		else if (m_EnemyAIData.attackType == Enemy_AttackType_Enum.enemy_attacktype_remote)
		{
			m_Shoot.Shoot(this, m_EnemyAIData.m_Bullet, m_EnemyAIData.m_Explosion);
		}
	}
	
	public virtual void AttackFinishCallBack()
	{
		isAttacking = false;
		// Resetting the mark here makes the cooldown in Attack and the 0.35 s retreat in HitAndRun
		// both count from the end of the attack.
		attackStartTime = Time.time;
		
		StartCoroutine(HitAndRun());
	}

	protected virtual IEnumerator HitAndRun()
	{
		// Both ranges grow by 1.2x only while WarningDistanceX is still its saved original, for
		// example 5 becomes 6.
		if (m_EnemyAIData.Data.WarningDistanceX == originalWarningDistanceX)
		{
			m_EnemyAIData.Data.WarningDistanceX *= 1.2f;
			m_EnemyAIData.Data.AttackDistance *= 1.2f;
		}
		
		heroX = PlayerController.curPlayer.transform.position.x;
		selfX = transform.position.x;
		
		// The special state holds the enemy out of the normal states while it backs off.
		enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
		
		// The enemy runs away from a blocked side or an edge, or away from a player less than 1
		// unit off. For example, with self at 4.5 and the player at 4.0 it runs right. If none of
		// these apply, it picks a direction at random.
		if ((m_ColliderLeft || !m_ColliderLeftBelow) || (selfX > heroX && selfX - heroX <= 1f))
		{
			MDirection = Enemy_Direction.enemy_dir_right;
		}
		else if ((m_ColliderRight || !m_ColliderRightBelow) || (selfX < heroX && heroX - selfX <= 1f))
		{
			MDirection = Enemy_Direction.enemy_dir_left;
		}
		else
		{
			List<int> dirList = new List<int>() { -1, 1 };
			MDirection = (Enemy_Direction)(dirList[UnityEngine.Random.Range(0, dirList.Count)]);
		}
		
		RotateLookAtTarget();
		
		MAnimator.SetFloat(ani_MoveSpeed, 1f);
		// The enemy is pushed at movement speed once per frame until 0.35 s have passed since
		// attackStartTime. After that it returns to the attack state.
		while (Time.time - attackStartTime < 0.35f) {
			HorizonalForce((int)MDirection * m_EnemyAIData.Data.MovementSpeed);
			yield return new WaitForEndOfFrame();
		}
		
		enemyAI = Enemy_GROUND_AI.enemy_ground_attack;
	}
	
	public virtual void JumpCallBack()
	{
		// The jump moves the enemy 0.75 units toward the side it faces and up by jumpForce + 0.15,
		// over 0.35 s. The tween component destroys itself when it finishes, so each jump adds a
		// fresh one.
		TweenPosition tp = UITweener.Begin<TweenPosition>(gameObject, 0.35f);
		tp.from = transform.position;
		tp.to = transform.position + new Vector3(MDirection == Enemy_Direction.enemy_dir_left ? -0.75f : 0.75f, jumpForce + 0.15f, 0f);
		tp.onFinished.Add(new EventDelegate(delegate()
		{
			Destroy(tp);
		}));
	}

	public virtual void JumpFinishCallBack()
	{
	}

	public virtual void WarningFinishCallBack()
	{
	}
	
	public virtual void ShowUpBeginCallBack()
	{
	}
	
	public virtual void ShowUpFinishCallBack()
	{
	}

	public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
	{
		// Hits are ignored while the enemy is dead, has no HP left or is spawning. While it is
		// invincible, a 0 is shown and no damage is applied.
		if (m_EnemyAIData.isDead || m_EnemyAIData.Data.Hp <= 0)
		{
			return;
		}
		
		if (isSpawn)
		{
			return;
		}
		
		if (m_EnemyAIData.invincible)
		{
			FontCreate.Instance.ShowNumber(0, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
			return;
		}
		
		// A damage of -1 applies nothing and only shows a 0.
		if (damage != -1)
		{
			m_EnemyAIData.Damage((int)damage);
			if (damageType == DAMAGE_TYPE_ENUM.damage_type_normal)
			{
			    FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
			}
			else if (damageType == DAMAGE_TYPE_ENUM.damage_type_skill)
			{
			    FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, gameObject);
			}
			else if (damageType == DAMAGE_TYPE_ENUM.damage_type_critical)
			{
				FontCreate.Instance.ShowNumber((int)damage, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, gameObject);
			}

			if (isPowerfulEnemy && powerfulEnemySpawnTrigger != null)
			{
				// The triggers receive the remaining HP as a percentage: 30 of 120 HP passes 25.
				StartCoroutine(powerfulEnemySpawnTrigger.SpawnEnemyChild((float)m_EnemyAIData.Data.Hp / (float)m_EnemyAIData.Data.MaxHp * 100));
			}
			if (isLoopEnemy && enemyLoopSpawnTrigger != null)
			{
				enemyLoopSpawnTrigger.SpawnEnemy((float)m_EnemyAIData.Data.Hp / (float)m_EnemyAIData.Data.MaxHp * 100, this);
			}

			StartCoroutine(m_EnemyAIData.OnHurt());
			OnTakeDamage();
		
			// Death is checked only after the hurt effects have started.
			if (m_EnemyAIData.Data.Hp <= 0)
			{
				Die();
			}
		}
		else
		{
			FontCreate.Instance.ShowNumber(0, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
		}
	}

	public void TakeDamage(GameObject obj, float damage, DAMAGE_TYPE_ENUM damageType, float critical, bool canDodge)
	{
	}

	protected virtual void OnTakeDamage()
	{
	}

	protected virtual void Spawn()
	{
	}

	protected virtual void CheckDirection()
	{
		// While an attack plays, the enemy keeps facing the way it faced when the attack started.
		if (isAttacking)
		{
			return;
		}
		
		heroX = PlayerController.curPlayer.transform.position.x;
		selfX = transform.position.x;
		
		// When the player has the same x, the enemy faces right.
		if (MDirection == Enemy_Direction.enemy_dir_left && heroX >= selfX)
		{
			MDirection = Enemy_Direction.enemy_dir_right;
		}
		else if (MDirection == Enemy_Direction.enemy_dir_right && heroX < selfX)
		{
			MDirection = Enemy_Direction.enemy_dir_left;
		}
	}

	protected virtual void RotateLookAtTarget()
	{
		// Both branches give hpPos a yaw that adds up with the body's to 90 degrees (-90 + 180 and
		// 90 + 0). When hpPos sits under the body, the bar therefore faces the same way whichever
		// way the enemy turns.
		if (MDirection == Enemy_Direction.enemy_dir_left)
		{
			MTransform.localEulerAngles = new Vector3(0, -90, 0);
			m_EnemyAIData.hpPos.transform.localEulerAngles = new Vector3(0, 180f, 0);
		}
		else
		{
			MTransform.localEulerAngles = new Vector3(0, 90, 0);
			m_EnemyAIData.hpPos.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
	}

	public void OnWrap()
	{
		// The enemy is frozen in place and treated as dead, and it is moved to the Skip layer
		// without being despawned. Build switches these flags back on.
		enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
		
		MRigidbody.useGravity = false;
		MRigidbody.isKinematic = true;
		m_EnemyAIData.isDead = true;
		m_EnemyAIData.hpBar.gameObject.SetActive(false);
		MAnimator.SetTrigger(ani_Idle);
		gameObject.layer = LayerMask.NameToLayer("Skip");
	}

	public virtual void Die()
	{
		StartCoroutine(DieYield());
	}

	protected virtual IEnumerator DieYield()
	{
		// The enemy is marked dead first, so any hits that arrive during the death delays return
		// early in TakeDamage.
		m_EnemyAIData.isDead = true;

		m_EnemyAIData.hpBar.gameObject.SetActive(false);
		m_EnemyAIData.OnTargetLost();
		MAnimator.SetTrigger(ani_Die);
		gameObject.layer = LayerMask.NameToLayer("Skip");

		GameAudioManager.PlayBGM(m_EnemyAIData.m_DeadAudio);
		LevelManager.Instance.enemies.Remove(m_EnemyAIData);

		// Only the current force battle trigger is told about the kill, and only when the index is
		// inside the array and the entry is set.
		if (LevelManager.Instance.forceBattleTriggerIndex < LevelManager.Instance.forceBattleTriggers.Length && LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex])
		{
			LevelManager.Instance.forceBattleTriggers[LevelManager.Instance.forceBattleTriggerIndex].KillEnemy(transform);
		}
		
		if (LevelManager.Instance.forceMovingBattlerTrigger != null)
		{
			LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);
		}

		// The dead effect appears DeadTime seconds after the kill, and the enemy returns to the
		// pool 1 s after that.
		yield return new WaitForSeconds(m_EnemyAIData.Data.DeadTime);

		LevelManager.Instance.enemySpawnPool.Spawn (m_EnemyAIData.m_DeadEffect).transform.position = transform.position;
		StartCoroutine(m_EnemyAIData.OnDead());

		yield return new WaitForSeconds(1f);
		
		MAnimator.enabled = false;
		LevelManager.Instance.enemySpawnPool.Despawn(transform);
		// Disabling the component stops Update on the pooled object until Build enables it again.
		enabled = false;
	}

	protected virtual void SpecialAI1()
	{
	}
	
	public virtual void SpecialAttack1CallBack()
	{
	}

	protected virtual void SpecialAI2()
	{
	}
	
	public virtual void SpecialAttack2CallBack()
	{
	}

	protected virtual void SpecialAI3()
	{
	}
}
