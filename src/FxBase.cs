/*
 * Base for pooled effect objects that deal skill damage while touching targets. OnSpawn takes the
 * loader id and an argument array from FxManager and attaches the given Transform under this
 * effect. OnHide and OnHideImmediate hand the effect back to FxManager's pool. Update calls the
 * overridable OnUpdate, and OnTriggerStay damages each qualifying collider at most once per
 * damageCDTime. The last hit time for each collider is kept in enemyList.
 */
using System.Collections.Generic;
using UnityEngine;


public class FxBase : MonoBehaviour {
    public int loaderId { get; set; }
    public float damageCDTime = 0.2f;

    protected bool firstSpawned = true;
    /// <summary>
    /// Maps each damaged collider to the Time.time of its last hit, for the cooldown.
    /// </summary>
    private Dictionary<Collider, float> enemyList = new Dictionary<Collider, float>();

    public virtual void OnSpawn(params object[] param)
    {
        // FxManager passes the loader id first and the caller's own argument array second; the
        // Transform to attach is that array's first element.
        loaderId = (int)param[0];
        MyTools.AddChild_ClearAll(transform, (Transform)((object[])param[1])[0], true);
    }

    public virtual void OnHide()
    {
        Singleton<FxManager>.Get().RemoveFx(this, true, EntityType.Fx);
    }

    public virtual void OnHideImmediate()
    {
        Singleton<FxManager>.Get().RemoveFx(this, true, EntityType.Fx);
    }

    protected virtual void OnUpdate()
    {
    }

    protected void Update()
    {
        OnUpdate();
    }

    /// <summary>
    ///  每碰到目标的碰撞体，都立即执行一次伤害效果
    /// 后续连续碰撞，都按照冷却来计算

    /// </summary>
    protected virtual void OnTriggerStay(Collider collider)
    {
        // Targets are colliders tagged Enemy or Target, Wall colliders whose name begins with
        // Core, or any collider whose name begins with one of the four turret prefixes.
        if (collider.tag.Equals("Enemy") || collider.tag.Equals("Target") ||
            (collider.tag.Equals("Wall") && collider.name.StartsWith("Core")) ||
            (collider.name.StartsWith("MortarTurret") ||
             collider.name.StartsWith("LaserTurret") ||
             collider.name.StartsWith("CannonTurret") ||
             collider.name.StartsWith("SpreadTurret")
            )
        )
        {
            if (enemyList.ContainsKey(collider))
            {
                float lastDamageTime = 0f;
                enemyList.TryGetValue(collider, out lastDamageTime);
                // With a 0.2 cooldown and a hit at 1.0, a stay at 1.1 is skipped and the next hit
                // lands at 1.2 or later.
                if (Time.time - lastDamageTime >= damageCDTime)
                {
                    if (collider.GetComponent<ITakeDamage>() != null)
                    {
                        ColliderTakeDamage(collider, collider.GetComponent<ITakeDamage>());
                    }
                    else if (collider.GetComponent<BossHurtPart>() != null)
                    {
                        ColliderTakeDamage(collider, collider.GetComponent<BossHurtPart>().takeDamage);
                    }

                    // The time is reset even when the collider has neither damage component.
                    enemyList[collider] = Time.time;
                }
            }
            else
            {
                // The first contact damages at once. A collider with no damage component is not
                // recorded, so it is checked again on every stay.
                if (collider.GetComponent<ITakeDamage>() != null)
                {
                    ColliderTakeDamage(collider, collider.GetComponent<ITakeDamage>());
                    enemyList[collider] = Time.time;
                }
                else if (collider.GetComponent<BossHurtPart>() != null)
                {
                    ColliderTakeDamage(collider, collider.GetComponent<BossHurtPart>().takeDamage);
                    enemyList[collider] = Time.time;
                }
            }
        }
    }

    protected void ColliderTakeDamage(Collider collider, ITakeDamage takeDamage)
    {
        bool isCritical = false;

        // Damage comes from the current player's skill attack value, whatever the hit collider is.
        takeDamage.TakeDamage(
            PlayerController.curPlayer.GetRealAttackDamage(
                DAMAGE_TYPE_ENUM.damage_type_skill, 0, 0, out isCritical), DAMAGE_TYPE_ENUM.damage_type_skill);
    }
}
