/*
 * Bullet with two behaviours chosen by the serialized type. Type 1 turns to face its direction and
 * damages every Enemy or Target it touches without removing itself. Any other type aims its parent
 * transform along the angle instead and shows an explosion before hiding itself on an Enemy or
 * Target hit. Only type 2 is moved by this class's update.
 */
using UnityEngine;
using System;
using PathologicalGames;

public class Bullet2 : BulletBase
{
    /// <summary>
    /// Chooses the behaviour: 1 for the rotated bullet that is not removed on hit; any other value
    /// takes the parent-rotated branch in Initialize and the base-handling branch in
    /// ColliderTakeDamage.
    /// </summary>
    [SerializeField]
    private int type;
    public override void Initialize(float angle, string explosionName)
    {
        base.Initialize(angle, explosionName);
        if (type == 1)
        {
            RotateByDirection();
            GameAudioManager.PlayBGM("attack2_1");
        }
        else
        {
            // The parent carries the rotation here, so the bullet is reactivated and snapped back
            // to the parent's origin before it starts moving.
            transform.parent.eulerAngles = Vector3.forward * angle;
            gameObject.SetActive(true);
            transform.localPosition = Vector3.zero;
            GameAudioManager.PlayBGM("attack2_2");
        }
    }
    protected override void OnUpdate(float deltaTime)
    {
        if (type == 2)
        {
            // Moves along the world-space right axis of the rotated transform at speed units per
            // second.
            transform.Translate(transform.right * Time.deltaTime * speed, Space.World);
        }
    }
    protected override void ColliderTakeDamage(Collider collider)
    {
        // This branch neither calls the base handler nor hides the bullet, so one type 1 bullet
        // can damage several colliders in turn.
        if (type == 1)
        {
            if (collider.tag.Equals("Enemy"))
            {
                EnemyAIData enemy = collider.GetComponent<EnemyAIData>();
                bool isCritical = false;
                // Crits are rolled against the enemy's own defense and dodge, and the result picks
                // the critical or normal damage type.
                float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal, enemy.Data.Defense, enemy.Data.Dodge, out isCritical);
                collider.GetComponent<ITakeDamage>().TakeDamage(damage, isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                ShowExplosion(collider);
            }
            else if (collider.tag.Equals("Target"))
            {
                BossHurtPart boss = collider.GetComponent<BossHurtPart>();
                bool isCritical = false;
                float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal, boss.bossAIData.Data.Defense, boss.bossAIData.Data.Dodge, out isCritical);
                boss.takeDamage.TakeDamage(damage, isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                // Boss hits pass null, so the explosion is not tied to the boss part's collider.
                ShowExplosion(null);
            }
        }
        else
        {
            base.ColliderTakeDamage(collider);
            if (collider.gameObject.tag.Equals("Enemy") || collider.gameObject.tag.Equals("Target"))
            {
                ShowExplosionAndDestory(collider);
            }
        }
    }

    /// <summary>
    /// Hides the object instead of despawning it, so the pooled bullet stays under its parent for
    /// the next Initialize.
    /// </summary>
    protected override void ShowExplosionAndDestory(Collider collider)
    {
        ShowExplosion(collider);
        gameObject.SetActive(false);
    }
}
