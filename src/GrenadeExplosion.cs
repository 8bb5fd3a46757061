/*
 * Damages whatever enters the blast trigger with the player's skill damage, choosing defense and
 * dodge by tag in the same way BulletBase does for bullets.
 */
using System;
using UnityEngine;

public class GrenadeExplosion : MonoBehaviour
{
	void OnTriggerEnter(Collider collider)
    {
        // Runs for every collider that enters, before the tag checks, so objects that take no
        // damage also trigger it.
        GameAudioManager.PlayBGM("grenade");
        if (collider.tag.Equals("Enemy"))
        {
            EnemyAIData enemyData = collider.GetComponent<EnemyAIData>();
            bool isCritical;
            // A critical roll is reported as normal_critical; otherwise the hit is typed as skill
            // damage.
            float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_skill,
                enemyData.Data.Defense,enemyData.Data.Dodge,out isCritical);
            collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_skill);
        }
        else if (collider.tag.Equals("Wall"))
        {
            // Only walls named with a core or turret prefix take damage, rolled with zero defense
            // and dodge; other walls are ignored.
            if (collider.name.StartsWith("Core") || collider.name.StartsWith("MortarTurret") ||
                       collider.name.StartsWith("LaserTurret") || collider.name.StartsWith("CannonTurret") || collider.name.StartsWith("SpreadTurret"))
            {
                bool isCritical;
                float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_skill,
                    0, 0, out isCritical);
                collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                    isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_skill);
            }
        }
        else if (collider.tag.Equals("Target"))
        {
            BossHurtPart boss = collider.GetComponent<BossHurtPart>();
            bool isCritical;
            float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_skill,
                boss.bossAIData.Data.Defense, boss.bossAIData.Data.Dodge, out isCritical);
            boss.takeDamage.TakeDamage(damage,
                isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_skill);
        }
    }
}
