/*
 * Continuous attack that follows the player's shooting point and aim angle every update. It
 * damages each overlapping collider at most once per half second through OnTriggerStay, and it
 * lasts while the player keeps attacking, with a minimum of half a second. Destory then turns off
 * particle emission, disables the collider after a third of the longest particle lifetime, and
 * despawns the parent and removes the looping sound after the rest. Particle and collider
 * references are cached on the first Initialize and reused when the pooled object comes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using PathologicalGames;

public class Bullet4 : BulletBase
{
    /// <summary>
    /// Maps each collider that was hit to the Time.time of its last damage; it is replaced with an
    /// empty map on every Initialize.
    /// </summary>
    Dictionary<Collider, float> enemyList = new Dictionary<Collider, float>();
    /// <summary>
    /// Minimum seconds between two damage ticks on the same collider.
    /// </summary>
    float damageCDTime = 0.5f;
    private float startTime;
    private ParticleSystem[] particles;
    private ParticleSystem.EmissionModule[] emissions;
    /// <summary>
    /// Longest particle start lifetime found among the children, used to time the fade-out in
    /// DestroyDeley.
    /// </summary>
    private float time;
    private BoxCollider boxCollider;
    private AudioSource sound;
    public override void Initialize(float angle, string explosionName)
    {
        base.Initialize(angle, explosionName);
        startTime = Time.time;
        // The emission modules exist only after this first setup, so a reused pooled instance
        // skips the lookups.
        if (emissions == null)
        {
            particles = GetComponentsInChildren<ParticleSystem>();
            emissions = new ParticleSystem.EmissionModule[particles.Length];
            for (int i = 0; i < particles.Length; i++)
            {
                if(time <= particles[i].main.startLifetimeMultiplier)
                    time = particles[i].main.startLifetimeMultiplier;
                emissions[i] = particles[i].emission;
            }
            boxCollider = GetComponent<BoxCollider>();
        }
        // Keeps the returned looping source so DestroyDeley can remove it when the attack ends.
        sound = GameAudioManager.PlayLoopBGM("attack4");
        transform.parent.eulerAngles = Vector3.forward * PlayerController.curPlayer.attackAngle;
        for (int i = 0; i < particles.Length; i++)
        {
            emissions[i].enabled = true;
        }
        boxCollider.enabled = true;
        // A fresh map means cooldowns from the previous use never delay the first hit of this one.
        enemyList = new Dictionary<Collider, float>();
    }
    protected override void OnUpdate(float deltaTime)
    {
        transform.parent.position = PlayerController.curPlayer.normalShootPos.position;
        transform.parent.eulerAngles = Vector3.forward * PlayerController.curPlayer.attackAngle;
        // Example: if the player stops attacking 0.2 seconds after start, the attack still lasts
        // until 0.5 seconds have passed.
        if (!PlayerController.curPlayer.isAttacking && Time.time - startTime >= 0.5f)
        {
            Destory();
        }
    }
    /// <summary>
    /// Left empty so damage comes only from OnTriggerStay, which enforces the per-collider
    /// cooldown.
    /// </summary>
    protected override void OnTriggerEnter(Collider collider)
    {
    }
    private void OnTriggerStay(Collider collider)
    {
        // Skips colliders whose layer bit is not set in layerMask.
        if ((layerMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            return;
        }
        if (enemyList.ContainsKey(collider))
        {
            float lastDamageTime = 0;
            enemyList.TryGetValue(collider, out lastDamageTime);
            // Example: first hit at time 1.0, then the next tick on the same collider comes at 1.5
            // or later while it stays inside.
            if (Time.time - lastDamageTime >= damageCDTime)
            {
                ColliderTakeDamage(collider);
                enemyList[collider] = Time.time;
            }
        }
        else
        {
            // A collider not yet in the map is damaged at once and its time recorded.
            ColliderTakeDamage(collider);
            enemyList[collider] = Time.time;
        }
    }
    protected override void ColliderTakeDamage(Collider collider)
    {
        if (collider.tag.Equals("Enemy"))
        {
            var enemyAIData = collider.GetComponent<EnemyAIData>();
            // Enemies are set burning with the explosion name before the damage roll.
            enemyAIData.OnBurning(explosionName);
            bool isCritical = false;
            float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal, enemyAIData.Data.Defense, enemyAIData.Data.Dodge, out isCritical);
            collider.GetComponent<ITakeDamage>().TakeDamage(damage, isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            return;
        }
        if (collider.tag.Equals("Wall"))
        {
            // Walls take damage only when their name starts with one of these prefixes, with zero
            // defense and dodge in the roll; other walls are ignored.
            if (collider.name.StartsWith("Core") || collider.name.StartsWith("MortarTurret") || collider.name.StartsWith("LaserTurret") || collider.name.StartsWith("CannonTurret") || collider.name.StartsWith("SpreadTurret"))
            {
                bool isCritical = false;
                float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal, 0, 0, out isCritical);
                collider.GetComponent<ITakeDamage>().TakeDamage(damage, isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            }
        }else if (collider.tag.Equals("Target"))
        {
            var bossHurtPart = collider.GetComponent<BossHurtPart>();
            // Burning is applied to the BossAIData found on the part's parents, while damage goes
            // through the hurt part.
            collider.GetComponentInParent<BossAIData>().OnBurning(explosionName);
            bool isCritical = false;
            float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal, bossHurtPart.bossAIData.Data.Defense, bossHurtPart.bossAIData.Data.Dodge, out isCritical);
            bossHurtPart.takeDamage.TakeDamage(damage, isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }

    /// <summary>
    /// Replaces immediate removal with the staged fade-out in DestroyDeley.
    /// </summary>
    protected override void Destory()
    {
        StartCoroutine(DestroyDeley());

    }
    private IEnumerator DestroyDeley()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            emissions[i].enabled = false;
        }
        // Example: with a longest lifetime of 1.5, the collider turns off after about 0.5 seconds
        // and the despawn follows about 1 second later.
        yield return new WaitForSeconds(time * 0.333f);
        boxCollider.enabled = false;
        yield return new WaitForSeconds(time * 0.666f);
        PlayerController.playerSpawnPool.Despawn(transform.parent);
        // Removes the looping AudioSource component returned by PlayLoopBGM.
        Destroy(sound);
    }
}
