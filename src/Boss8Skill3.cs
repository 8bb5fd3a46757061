/*
 * The beam fired by Boss8. Build ties it to a root transform it follows every frame and starts
 * Release, which despawns it after 0.75 seconds. While the player stays inside, damage lands at
 * most once every 0.15 seconds. A single explosion effect is kept at the player's x along the
 * beam, and it is despawned when the player leaves or the beam ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss8Skill3 : MonoBehaviour
{
    private float damageCDTime = .15f;
    private float damageTime;
    private Transform root;
    private Transform explosion;

    public void Build(Transform _root)
    {
        damageTime = 0;
        root = _root;
        // Cleared because a pooled instance would otherwise keep the previous beam's explosion.
        explosion = null;
        StartCoroutine(Release());
    }

    private void Update()
    {
        // root must be set by Build before the first Update.
        transform.position = root.position;
    }

    private void OnTriggerStay(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            if (Time.time - damageTime >= damageCDTime)
            {
                // Spawned only once per beam, then moved on later hits.
                if (!explosion)
                {
                    //爆炸打到玩家的x軸 讓爆炸和雷射在一起
                    explosion = LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill3Explosion", transform.position, Quaternion.identity);
                }

                explosion.position = new Vector3(PlayerController.curPlayer.transform.position.x, transform.position.y, transform.position.z);
                PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
                damageTime = Time.time;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            if (explosion)
            {
                LevelManager.Instance.enemySpawnPool.Despawn(explosion);
                explosion = null;
            }
        }
    }

    IEnumerator Release()
    {
        yield return new WaitForSeconds(.75f);
        // The explosion is despawned first, so it does not outlive the beam.
        if (explosion)
        {
            LevelManager.Instance.enemySpawnPool.Despawn(explosion);
            explosion = null;
        }
        LevelManager.Instance.enemySpawnPool.Despawn(transform);
    }
}
