/*
 * Moves an enemy bullet along its own right axis for 2 seconds and then removes it. Contact with
 * any collider ends it; a hit on a player who is not invincible first deals normal damage and
 * spawns the explosion at the player.
 */
using UnityEngine;

public class Enemy10Bullet : EnemyBullet
{
    public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
    {
        m_Direction = direction;
        m_Damage = damage;
        m_LiveTime = 2f;
        explosion = _explosion;
        transform.eulerAngles = eulerAngles;
    }

    void Update()
    {
        m_LiveTime -= Time.deltaTime;

        if (m_LiveTime <= 0)
        {
            DestorySelf();
        }
        else
        {
            // Travel follows the rotation set in Initialze, in world space, at moveSpeed units per
            // second.
            transform.Translate(transform.right * Time.deltaTime * moveSpeed, Space.World);
        }
    }

    protected override void OnColliderTakeDamage(Collider collider, float damage)
    {
        if (collider.gameObject.tag == "Player")
        {
            if (!PlayerController.curPlayer.invincible)
            {
                PlayerController.curPlayer.TakeDamage(m_Damage, DAMAGE_TYPE_ENUM.damage_type_normal);

                Explosion();
            }
        }

        DestorySelf();
    }

    protected override void Explosion()
    {
        // The explosion is taken from the level's enemy spawn pool by name and placed at the
        // player with up to 0.1 units of random x and y jitter.
        LevelManager.Instance.enemySpawnPool.Spawn(explosion).position = PlayerController.curPlayer.transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
    }
}
