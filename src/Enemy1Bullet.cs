/*
 * A projectile that flies backward along its own right axis for 2 seconds and then explodes. On a
 * collision, it damages the player only if the collider is tagged Player and the player is not
 * invincible; it explodes and removes itself either way. Each explosion spawns a pooled effect
 * with a small random offset and shakes the scene camera.
 */
using UnityEngine;

public class Enemy1Bullet : EnemyBullet
{
  public override void Initialze(
    Enemy_Direction direction,
    float damage,
    Vector3 eulerAngles,
    string _explosion)
  {
    m_Direction = direction;
    m_Damage = damage;
    transform.localEulerAngles = eulerAngles;
    m_LiveTime = 2f;
    explosion = _explosion;
  }

  private void Update()
  {
    m_LiveTime -= Time.deltaTime;
    if (m_LiveTime <= 0.0)
    {
      Explosion();
      DestorySelf();
    }
    else
      transform.Translate(-transform.right * Time.deltaTime * moveSpeed, Space.World);
  }

  protected override void OnColliderTakeDamage(Collider collider, float damage)
  {
    if (collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible)
      PlayerController.curPlayer.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
    Explosion();
    DestorySelf();
  }

  protected override void Explosion()
  {
    Transform effect = LevelManager.Instance.enemySpawnPool.Spawn(explosion);
    effect.position = transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0.0f);
    LevelManager.Instance.sceneCamera.StartShake(0.25f, 0.1f);
  }
}
