/*
 * A short-lived hit volume spawned on Enemy7's claw. It faces right or turns 180 degrees and lives
 * 0.5 seconds. It damages the player at most once per Initialze, through damageIsDone, and spawns
 * an explosion effect near the player's centre on every collision.
 */
using UnityEngine;

public class Enemy7Bullet : EnemyBullet
{
	public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
	{
		transform.eulerAngles = direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;
		m_Damage = damage;
		explosion = _explosion;
		damageIsDone = false;
		m_LiveTime = 0.5f;
	}

	void Update()
	{
		if ((m_LiveTime -= UnityEngine.Time.deltaTime) <= 0f)
		{
			DestorySelf();
			return;
		}
	}

	protected override void OnColliderTakeDamage (Collider collider, float damage)
	{
		if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible && !damageIsDone)
		{
			PlayerController.curPlayer.TakeDamage(m_Damage);
			damageIsDone = true;
		}
		Explosion();
	}

	protected override void DestorySelf ()
	{
		// Moves the bullet back under the pool's transform before despawning, since Enemy7
		// attached it to its claw.
		transform.parent = LevelManager.Instance.enemySpawnPool.transform;
		base.DestorySelf ();
	}

	protected override void Explosion()
	{
		Transform bezoom = LevelManager.Instance.enemySpawnPool.Spawn(explosion);
		bezoom.position = PlayerController.curPlayer.center.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f);
	}
}
