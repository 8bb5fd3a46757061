/*
 * A lobbed projectile. Initialze places pointA at the start and pointB xOffest away, then solves
 * for a launch velocity that reaches pointB after 'time' seconds under the acceleration g. Update
 * adds g*t to the vertical motion each frame and explodes on ground found by a short downward
 * raycast, or on touching the Player. Each explosion spawns a damaging ExplosionEffect and shakes
 * the camera.
 */
using UnityEngine;

public class Enemy8Bullet : EnemyBullet
{
	[SerializeField]
	private float time;

	[SerializeField]
	private Transform pointA;

	[SerializeField]
	private Transform pointB;

	[SerializeField]
	private float xOffest;

	[SerializeField]
	private float g;

	private Vector3 speed;

	private Vector3 Gravity;

	private float tempTime;

	protected Vector3 origin;

	protected float distance = 0.4f;

	protected RaycastHit castHit;

	public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
	{
		m_Direction = direction;
		m_Damage = damage;
		explosion = _explosion;

		// A direction of 0 shoots along z by -xOffest; left goes along x by -xOffest, right by
		// +xOffest.
		float offset = (int)m_Direction == 0 ? -xOffest : (m_Direction == Enemy_Direction.enemy_dir_left ? -xOffest : xOffest);
		pointA.position = transform.position;
		pointB.position = (int)m_Direction == 0 ? transform.position + Vector3.forward * offset : transform.position + Vector3.right * offset;
		
		// The vertical speed is dy/time - 0.5*g*time, so y(time) = dy: with time 1, g -10 and dy
		// 0, the speed is 5, the shot peaks at 0.5 seconds and lands back at its start height at 1
		// second.
		speed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - 0.5f * g * time, (pointB.position.z - pointA.position.z) / time);
		
		Gravity = Vector3.zero;
		tempTime = 0f;
	}

	void Update ()
	{
		tempTime += Time.deltaTime;
		Gravity.y = g * tempTime;
		transform.Translate(speed * Time.deltaTime);
		transform.Translate(Gravity * Time.deltaTime);
		
		// Checks 0.4 units straight down against m_LayerMask; any hit counts as landing.
		if (Physics.Raycast(transform.position, Vector3.down, out castHit, distance, m_LayerMask.value))
		{
			Explosion();
			DestorySelf();
		}
	}

	protected override void OnTriggerEnter (Collider collider)
	{
		if (collider.tag.Equals("Player"))
		{
			Explosion();
			DestorySelf();
		}
	}

	protected override void Explosion()
	{
		Transform effect = LevelManager.Instance.enemySpawnPool.Spawn(explosion);
		effect.GetComponent<ExplosionEffect>().Build(m_Damage, 1f, false, 0.4f);
		effect.transform.position = transform.position + Vector3.up * 0.25f;
		effect.position += new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f);
		LevelManager.Instance.sceneCamera.StartShake(0.25f, 0.1f);
	}
}
