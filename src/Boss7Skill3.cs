/*
 * A ground sweep. Build turns on its particle emitters and starts Move, which places it at the
 * player's terrain height and z and waits 1 second. It then tweens 12.5 units toward the player's
 * side over 2 seconds, and after 3 seconds in total it turns emission off and despawns. While the
 * player stays inside its trigger, it deals attack damage at most once every 0.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss7Skill3 : MonoBehaviour
{
    public ParticleSystem[] particleSystems;
    public TweenPosition tp;

    private float damageCDTime = .25f;
    private float damageTime;

    public void Build()
    {
        // Zero lets the first contact hit at once, provided play time is past 0.25 seconds.
        damageTime = 0;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem.EmissionModule em = particleSystems[i].emission;
            em.enabled = true;
        }

        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        transform.position = new Vector3(transform.position.x, PlayerController.curPlayer.terrainHeight, PlayerController.curPlayer.transform.position.z);
        yield return new WaitForSeconds(1f);

        tp.from = transform.position;
        // It moves +12.5 when it is left of the player and -12.5 otherwise, so it crosses the
        // player's x when the player is within 12.5 units.
        float offest = transform.position.x < PlayerController.curPlayer.transform.position.x ? 12.5f : -12.5f;
        tp.to = new Vector3(transform.position.x + offest, transform.position.y , transform.position.z);
        tp.duration = 2f;
        tp.ResetToBeginning();
        tp.PlayForward();

        // The 3 seconds cover the 2 second tween plus a 1 second hold at the end point.
        yield return new WaitForSeconds(3f);

        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem.EmissionModule em = particleSystems[i].emission;
            em.enabled = false;
        }

        LevelManager.Instance.enemySpawnPool.Despawn(transform);
    }

    private void OnTriggerStay(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            // Example: a hit at t=10.0 blocks further hits until t=10.25.
            if (Time.time - damageTime >= damageCDTime)
            {
                PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
                damageTime = Time.time;
            }
        }
    }
}
