/*
 * Lingering blast spawned by a type 3 Bullet6. Build sets its damage and sizes both its sphere
 * trigger and its particles by the charge gear; OnTriggerStay then damages each overlapping
 * collider at most once per damageCDTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletExplosion : MonoBehaviour
{
    /// <summary>
    /// Last hit time per collider, taken from Time.time; this drives the per-collider cooldown.
    /// </summary>
    private Dictionary<Collider, float> enemyList = new Dictionary<Collider, float>();
    [SerializeField]
    private float damage;
    [SerializeField]
    private SphereCollider curCollider;
    private float damageCDTime = 0.2f;
    [SerializeField]
    private int chargeGear;

    public ParticleSystem[] particles;
    public float[] particleMaxSize;


    public void Build(float _damage,int _chargeGear)
    {
        damage = _damage;
        chargeGear = _chargeGear;
        // Gear 4 gives radius 0.4 and particles at 40% of their listed maximum; particleMaxSize
        // needs at least as many entries as particles.
        curCollider.radius = 1*((float)chargeGear/10);
        for (int i = 0; i < particles.Length; i++)
        {
            var mainModule = particles[i].main;
            mainModule.startSizeMultiplier = particleMaxSize[i]* ((float)chargeGear / 10);
        }
    }

    private void ColliderTakeDamage(Collider collider)
    {
        if (collider.tag.Equals("Enemy"))
        {
            collider.GetComponent<ITakeDamage>().TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
        else if (collider.tag.Equals("Wall"))
        {
            if (collider.name.StartsWith("Core") || collider.name.StartsWith("MortarTurret") ||
                       collider.name.StartsWith("LaserTurret") || collider.name.StartsWith("CannonTurret") || collider.name.StartsWith("SpreadTurret"))
            {
                collider.GetComponent<ITakeDamage>().TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
            }
        }
        else if (collider.tag.Equals("Target"))
        {
            collider.GetComponent<BossHurtPart>().takeDamage.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }

    /// <summary>
    /// A new collider is hit at once; one that stays inside is hit again once 0.2 s have passed, so
    /// contact from t = 1.0 takes hits near 1.0, 1.2 and 1.4 as frames allow.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (enemyList.ContainsKey(collider))
        {
            float recordTime = 0;
            enemyList.TryGetValue(collider, out recordTime);
            if (Time.time - recordTime >= damageCDTime)
            {
                ColliderTakeDamage(collider);
                enemyList[collider] = Time.time;
            }
        }
        else
        {
            ColliderTakeDamage(collider);
            enemyList[collider] = Time.time;
        }
    }

    /// <summary>
    /// Resets state so the pooled object starts fresh when reused; Build sets radius and damage
    /// again.
    /// </summary>
    void OnDisable()
    {
        enemyList.Clear();
        damage = 0;
        curCollider.radius = 0.5f;
    }

}
