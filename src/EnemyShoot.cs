/*
 * Spawns a bullet from the level's enemy pool at a shoot point and sets it up with a direction,
 * the shooter's attack damage, an angle and an explosion name. The overloads differ only in where
 * these values come from. Direction comes from the shooter's facing unless passed in. Position
 * comes from m_ShootPos unless a transform is passed in. The angle is Vector3.zero unless given,
 * and the last overload also sets the bullet's owner.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour {
	public Transform m_ShootPos;

	public virtual void Shoot(EnemyControll ctrl, string m_Bullet, string m_Explosion)
	{
		GameObject bulletObj = LevelManager.Instance.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bulletObj.transform.localPosition = m_ShootPos.position;
		bulletObj.GetComponent<EnemyBullet>().Initialze(ctrl.MDirection, ctrl.m_EnemyAIData.Data.AttackDamage, Vector3.zero, m_Explosion);
	}
	
	public void Shoot(EnemyControll ctrl, Transform shootPos, string m_Bullet, string m_Explosion)
	{
		GameObject bulletObj = LevelManager.Instance.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bulletObj.transform.localPosition = shootPos.position;
		bulletObj.GetComponent<EnemyBullet>().Initialze(ctrl.MDirection, ctrl.m_EnemyAIData.Data.AttackDamage, Vector3.zero, m_Explosion);
	}
	
	public void Shoot(EnemyControll ctrl, Vector3 angle, string m_Bullet, string m_Explosion)
	{
		GameObject bulletObj = LevelManager.Instance.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bulletObj.transform.localPosition = m_ShootPos.position;
		EnemyBullet bullet = bulletObj.GetComponent<EnemyBullet>();
		bullet.Initialze(ctrl.MDirection, ctrl.m_EnemyAIData.Data.AttackDamage, angle, m_Explosion);
		// When the shooter faces right, the bullet's yaw is turned 180 degrees after Initialze, so
		// the given angle mirrors to the other side.
		bullet.transform.localEulerAngles = ctrl.MDirection == Enemy_Direction.enemy_dir_left ? bullet.transform.localEulerAngles : bullet.transform.localEulerAngles + Vector3.up * 180;
	}
	
	public void Shoot(EnemyControll ctrl, Enemy_Direction direction, string m_Bullet, string m_Explosion)
	{
		GameObject bulletObj = LevelManager.Instance.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bulletObj.transform.localPosition = m_ShootPos.position;
		bulletObj.GetComponent<EnemyBullet>().Initialze(direction, ctrl.m_EnemyAIData.Data.AttackDamage, Vector3.zero, m_Explosion);
	}
	
	public void Shoot(EnemyControll ctrl, Transform shootPos, Vector3 angle, string m_Bullet, string m_Explosion)
	{
		GameObject bulletObj = LevelManager.Instance.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bulletObj.transform.localPosition = shootPos.position;
		EnemyBullet bullet = bulletObj.GetComponent<EnemyBullet>();
		bullet.Initialze(ctrl.MDirection, ctrl.m_EnemyAIData.Data.AttackDamage, angle, m_Explosion);
	}
	
	public void Shoot(EnemyControll ctrl, Enemy_Direction direction, Transform shootPos, string m_Bullet, string m_Explosion, EnemyAIData owner)
	{
		GameObject bulletObj = LevelManager.Instance.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bulletObj.transform.localPosition = shootPos.position;
		EnemyBullet bullet = bulletObj.GetComponent<EnemyBullet>();
		// The owner is set before Initialze, so it is already in place when the bullet is set up.
		bullet.owner = owner;
		bullet.Initialze(direction, ctrl.m_EnemyAIData.Data.AttackDamage, Vector3.zero, m_Explosion);
	}
}
