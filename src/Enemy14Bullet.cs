/*
 * A bullet with two flight modes set by type. Type 1 aims at the player's center as it was at
 * Initialze and keeps that fixed world direction. Type 2 follows its own right axis, given by the
 * euler angles it receives. Every bullet explodes when its 2 seconds run out. Any collision
 * explodes it at once, after damaging the player first if the player is hit and not invincible.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class Enemy14Bullet : EnemyBullet
{
    public int type;

    [SerializeField]
    private Vector3 dir;

    protected Vector3 m_TargetPosition;



    public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
    {
        m_Direction = direction;

        m_Damage = damage;

        // Type 2 keeps this rotation, while type 1 overwrites it below to face the player.
        transform.localEulerAngles = eulerAngles;

        m_TargetPosition = PlayerController.curPlayer.center.position;

        m_LiveTime = 2f;
        explosion = _explosion;

        if (type == 1)
        {
            dir = (m_TargetPosition - transform.position).normalized;

            // The angle is computed in radians by Atan2 from the absolute gaps, then converted to
            // degrees. It is then signed by quadrant and offset by 180. For example, a target
            // level and to the right gives Z 180, and level and to the left gives Z 360.
            float rotateAngle = Mathf.Atan2(Mathf.Abs(m_TargetPosition.y - transform.position.y), Mathf.Abs(m_TargetPosition.x - transform.position.x)) * 57.29578f;

            if (dir.x >= 0f)
            {
                this.transform.localEulerAngles = new Vector3(0f, 0f, rotateAngle * (dir.y >= 0f ? 1 : -1) + 180f);
            }
            else
            {
                this.transform.localEulerAngles = new Vector3(0f, 0f, -(180f - rotateAngle) * (dir.y >= 0 ? -1 : 1) + 180f);
            }
        }
      
    }

    void Update()
    {

        if ((m_LiveTime -= Time.deltaTime) <= 0f)
        {
            Explosion();
            DestorySelf();
            return;
        }

        if (type == 1)
        {
            transform.Translate(dir * Time.deltaTime * moveSpeed, Space.World);
        }
        else if (type == 2)
        {
            // transform.right is read every frame, so the path follows the rotation set in
            // Initialze.
            transform.Translate(transform.right * Time.deltaTime * moveSpeed, Space.World);
        }

    }

    protected override void OnColliderTakeDamage(Collider collider, float damage)
    {
        if (collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }

        Explosion();
        DestorySelf();
    }

    protected override void Explosion()
    {
        SpawnPool spawnPool = LevelManager.Instance.enemySpawnPool;
        Transform explosionSpawn = spawnPool.Spawn(explosion);
        // The explosion appears at the bullet, with up to 0.1 of random offset in X and Y.
        explosionSpawn.position = (transform.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f), 0));
        LevelManager.Instance.sceneCamera.StartShake(0.25f, 0.1f);
    }

}
