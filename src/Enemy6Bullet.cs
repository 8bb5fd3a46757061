/*
 * A homing shot: on every frame it re-aims at the player's centre and moves toward it at
 * moveSpeed. After 2 seconds it explodes, and it also explodes and despawns on any collision,
 * though only the Player tag takes damage, and only while not invincible.
 */
using UnityEngine;

public class Enemy6Bullet : EnemyBullet
{
	Vector3 dir;

	public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
	{
		m_Direction = direction;
		m_Damage = damage;
		m_LiveTime = 2.0f;
		explosion = _explosion;
	}

	void Update()
	{
		if ((m_LiveTime -= UnityEngine.Time.deltaTime) <= 0f)
		{
			Explosion();
			DestorySelf();
			return;
		}

		dir = (PlayerController.curPlayer.center.position - transform.position).normalized;
		transform.Translate(dir * Time.deltaTime * moveSpeed, Space.World);
	}

	protected override void OnColliderTakeDamage (Collider collider, float damage)
	{
		if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
			PlayerController.curPlayer.TakeDamage(m_Damage);
		Explosion();
		DestorySelf();
	}

}
