/*
 * An explosion area that deals a fixed damage to enemies and boss hurt parts inside its trigger,
 * at most once every 0.2 seconds per collider. Build must set the damage before any trigger fires.
 * The last hit time for each collider is kept in a dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSkill02Explosion : MonoBehaviour
{
    private float damage;
    private Dictionary<Collider,float> enemyList = new Dictionary<Collider, float>();
    private float damageCDTime = 0.2f;
    public void Build(float _damage)
    {
        damage = _damage;
    }

    void ColliderTakeDamage(Collider collider)
    {
        if (collider.tag.Equals("Enemy"))
        {
            collider.GetComponent<ITakeDamage>().TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
        else if (collider.tag.Equals("Target"))
        {
            collider.GetComponent<BossHurtPart>().takeDamage.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }
    
    void OnTriggerStay(Collider collider)
    {
        if (enemyList.ContainsKey(collider))
        {
            var lastDamageTime = 0f;
            enemyList.TryGetValue(collider, out lastDamageTime);
            // First contact damages at once. A collider first hit at 1.0 s is next hit at 1.2 s or
            // later, while it stays inside.
            if (Time.time - lastDamageTime >= damageCDTime)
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
}
