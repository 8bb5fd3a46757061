/*
 * A burning patch spawned by Boss7Skill2. Build enables its collider and emitters and starts a 5
 * second timer. Update counts the timer down, and at zero Release disables the collider and
 * emission, then despawns it 0.5 seconds later. A player inside takes attack damage at most once
 * every 0.25 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss7Skill4 : MonoBehaviour
{
    public ParticleSystem[] particleSystems;
    public Collider curCollider;

    private float damageCDTime = .25f;
    private float damageTime;
    private float releaseTime = 5f;

    public void Build()
    {
        curCollider.enabled = true;
        damageTime = 0;

        // This must be positive after Build, or Update never starts Release.
        releaseTime = 5f;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem.EmissionModule em = particleSystems[i].emission;
            em.enabled = true;
        }
    }

    private void Update()
    {
        // releaseTime stays at or below zero after the first expiry, so Release starts only once
        // per Build.
        if(releaseTime > 0)
        {
            releaseTime -= Time.deltaTime;
            if(releaseTime <= 0)
            {
                StartCoroutine(Release());
            }
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            if (Time.time - damageTime >= damageCDTime)
            {
                PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
                damageTime = Time.time;
            }
        }
    }

    IEnumerator Release()
    {
        curCollider.enabled = false;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            ParticleSystem.EmissionModule em = particleSystems[i].emission;
            em.enabled = false;
        }

        yield return new WaitForSeconds(0.5f);
        LevelManager.Instance.enemySpawnPool.Despawn(transform);
    }
}
