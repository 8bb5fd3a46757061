/*
 * One bullet script with three behaviours chosen by the type field. Type 1 flies along its
 * negative right axis at the euler angles it is given. Type 2 is thrown by one impulse on its
 * Rigidbody, scaled by the owner's distanceX. Type 3 only faces left or right. When its time runs
 * out, only type 1 explodes; types 2 and 3 just disappear. Types 1 and 2 explode on any contact,
 * while type 3 survives collisions until its time ends.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class Enemy13Bullet : EnemyBullet
{
    public int type;

    [SerializeField]
    private Rigidbody m_Rigidbody;

    public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles,string _explosion)
    {
        m_Direction = direction;

        m_Damage = damage;

        explosion = _explosion;

        if (type == 1)
        {
            m_LiveTime = 2f; 

            transform.eulerAngles = eulerAngles;
        }
        else if (type == 2)
        {
            m_LiveTime = 2f; 

            // Velocity is zeroed first so that each throw starts from rest before the impulse is
            // added.
            m_Rigidbody.velocity = Vector3.zero;
            // The X impulse is twice the owner's distanceX, signed by the direction's integer
            // value, plus a fixed upward impulse of 5. For example, distanceX 3 gives an X impulse
            // of size 6.
            m_Rigidbody.AddForce(new Vector3(this.owner.distanceX * 2f * (int)direction, 5f, 0f), ForceMode.Impulse);
        }
        else if (type == 3)
        {
            m_LiveTime = 1f; 

            transform.eulerAngles = direction == Enemy_Direction.enemy_dir_right ? Vector3.zero : Vector3.up * 180f;
        }

       
      
    }

    void Update()
    {

        if (type == 1)
        {
            if ((m_LiveTime -= Time.deltaTime) <= 0f)
            {
                Explosion();
                DestorySelf();
                return;
            }

            transform.Translate(-transform.right * Time.deltaTime * moveSpeed, Space.World);
        }
        else
        {
            if ((m_LiveTime -= Time.deltaTime) <= 0f)
            {
                DestorySelf();
                return;
            }

        }
    }

    protected override void OnColliderTakeDamage(Collider collider, float damage)
    {
        if (collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }

        // Type 3 can damage the player on every contact and lives on until its 1-second life ends.
        if (type != 3)
        {
            Explosion();
            DestorySelf();
        }
        
    }

    protected override void Explosion()
    {
        SpawnPool spawnPool = LevelManager.Instance.enemySpawnPool;
        Transform explosionSpawn = spawnPool.Spawn(explosion);
        // The explosion appears at the bullet, with up to 0.1 of random offset in X and Y, and
        // every explosion also shakes the scene camera.
        explosionSpawn.position = (transform.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), 0));
        LevelManager.Instance.sceneCamera.StartShake(0.25f, 0.1f);
    }

}
