/*
 * Drives a charged player shot whose strength grows with the time value passed to Initialize, in
 * one of three behaviours chosen by the serialized type. Initialize turns that time into a charge
 * gear that scales the sprite, the damage and the hop count, and OnUpdate flies the shot along dir
 * until its 0.5 s life runs out. Type 1 hits once and is despawned, type 2 hops between nearby
 * enemies or turrets, and type 3 leaves a pooled BulletExplosion that keeps dealing a share of the
 * hit's damage. Hits arrive through BulletBase.OnTriggerEnter, which calls ColliderTakeDamage only
 * for colliders on layerMask.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class Bullet6 : BulletBase
{
    /// <summary>
    /// Chooses the behaviour: 1 single hit, 2 chaining, 3 lingering explosion; any other value
    /// matches no case in ColliderTakeDamage, so the shot only flies until its lifetime ends.
    /// </summary>
    [SerializeField]
    private int type;
    [SerializeField]
    private float chargeTime = 0;
    /// <summary>
    /// Set in Initialize and never above 10; each hit multiplies its damage roll by chargeGear /
    /// 10, so gear 3 deals 30% and gear 10 the full amount.
    /// </summary>
    [SerializeField]
    private int chargeGear;
    /// <summary>
    /// Hops left for a type 2 shot; each enemy hit uses one and the shot is despawned once it drops
    /// below zero, so a count of 2 lets it strike three enemies.
    /// </summary>
    [SerializeField]
    private int jumpCount = 0;
    [SerializeField]
    private Transform target;
    /// <summary>
    /// The enemy the last hop came from; the collision check and the next-target search both skip
    /// it.
    /// </summary>
    [SerializeField]
    private Transform lastTarget;
    [SerializeField]
    protected float bulletAngle = 0;
    /// <summary>
    /// Radius in world units, measured around the enemy just hit, within which a type 2 shot looks
    /// for its next target.
    /// </summary>
    [SerializeField]
    private float distance = 3;
    /// <summary>
    /// Seconds left before the shot bursts on its own; set to 0.5 in Initialize and again on every
    /// hop.
    /// </summary>
    [SerializeField]
    private float m_LiveTime;

    public override void Initialize(float angle,string explosionName,float time)
    {
        base.Initialize(angle, explosionName, time);
        // Time is capped at 2, and the gear is one step per 0.2 plus one: 0.5 gives (int)2.5 + 1 =
        // 3, while 2 gives 11, which is clamped to 10.
        this.chargeTime = time > 2 ? 2 : time;
        chargeGear = (int)(chargeTime / 0.2f)+1;
        chargeGear = chargeGear > 10 ? 10 : chargeGear;
        // Must follow base.Initialize, which stores the angle this call uses to build dir and the
        // rotation.
        RotateByDirection();
        // Only the height grows with charge: gear 1 gives 0.325 and gear 10 gives 1.0.
        transform.localScale = new Vector3(1f,0.25f+chargeGear*0.075f,1f);
        this.m_LiveTime = 0.5f;
        // Targets are cleared because a reused shot would still hold them; integer division gives
        // 2 hops at gear 1 or 2 and 6 at gear 10.
        if (type == 2)
        {
            target = null;
            lastTarget = null;
            jumpCount = 2 + (chargeGear - 1) / 2;
        }
        GameAudioManager.PlayBGM("attack6");
    }

    protected override void OnUpdate(float deltaTime)
    {
        m_LiveTime -= Time.deltaTime;
        if (type == 1 || type == 3)
        {
            if (m_LiveTime <= 0) { ShowExplosionAndDestory(null); return; } 
            transform.position += dir * deltaTime * speed;
        }
        else
        {
            // Each hop resets the timer, so a chaining shot that misses its target still expires.
            if (m_LiveTime <= 0) { ShowExplosionAndDestory(null); return; }
           transform.position += dir * deltaTime * speed;
        }
    }
    /// <summary>
    /// Resolves a hit by collider tag: Enemy and Target (boss part) use the victim's defense and
    /// dodge, and Wall colliders named with a core or turret prefix use zero for both while other
    /// walls take no damage. Every damage roll here is scaled by chargeGear / 10.
    /// </summary>
    protected override void ColliderTakeDamage(Collider collider)
    {
        switch (type)
        {
            case 1:
                if (collider.tag.Equals("Enemy"))
                {
                    EnemyAIData enemyData = collider.GetComponent<EnemyAIData>();
                    bool isCritical;
                    float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                        enemyData.Data.Defense,enemyData.Data.Dodge,out isCritical)*((float)chargeGear/10);
                    collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                        isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    // Type 1 ends on any enemy, wall or boss part it touches; other tags leave it
                    // flying.
                    ShowExplosionAndDestory(collider);
                }
                else if (collider.tag.Equals("Wall"))
                {
                    if(collider.name.StartsWith("Core") || collider.name.StartsWith("MortarTurret") ||
                       collider.name.StartsWith("LaserTurret") || collider.name.StartsWith("CannonTurret") || collider.name.StartsWith("SpreadTurret"))
                    {
                        bool isCritical;
                        float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                            0,0,out isCritical) * ((float)chargeGear / 10);
                        collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                            isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    }
                    ShowExplosionAndDestory(collider);
                }
                else if (collider.tag.Equals("Target"))
                {
                    BossHurtPart boss = collider.GetComponent<BossHurtPart>();
                    bool isCritical;
                    float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                        boss.bossAIData.Data.Defense, boss.bossAIData.Data.Dodge, out isCritical)* ((float)chargeGear / 10);
                    boss.takeDamage.TakeDamage(damage,
                        isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    ShowExplosionAndDestory(null);
                }
                break;
            case 2:
                // Touching the enemy the hop started from neither damages it nor uses a hop.
                if (collider.transform == lastTarget) return;
                if (collider.tag.Equals("Enemy"))
                {
                    EnemyAIData enemyData = collider.GetComponent<EnemyAIData>();
                    bool isCritical;
                    float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                        enemyData.Data.Defense, enemyData.Data.Dodge, out isCritical)* ((float)chargeGear / 10);
                    collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                        isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    // Shows the explosion without despawning, so the shot can go on to the next
                    // target.
                    ShowExplosion(collider);
                }
                else if (collider.tag.Equals("Wall"))
                {
                    if (collider.name.StartsWith("Core") || collider.name.StartsWith("MortarTurret") ||
                       collider.name.StartsWith("LaserTurret") || collider.name.StartsWith("CannonTurret") || collider.name.StartsWith("SpreadTurret"))
                    {
                        bool isCritical;
                        float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                            0, 0, out isCritical)* ((float)chargeGear / 10);
                        collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                            isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    }
                    ShowExplosion(collider);
                }
                else if (collider.tag.Equals("Target"))
                {
                    BossHurtPart boss = collider.GetComponent<BossHurtPart>();
                    bool isCritical;
                    float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                        boss.bossAIData.Data.Defense, boss.bossAIData.Data.Dodge, out isCritical)* ((float)chargeGear / 10);
                    boss.takeDamage.TakeDamage(damage,
                        isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    ShowExplosion(null);
                }
                // Only enemy hits count as hops; walls and boss parts are damaged, but the shot
                // keeps its course and its hop count.
                if (!collider.tag.Equals("Enemy")) return;
                lastTarget = collider.transform;
                jumpCount--;
                if (jumpCount < 0)
                {
                    ShowExplosionAndDestory(null);
                }
                else
                {
                    target = null;
                    // Picks the first enemy in LevelManager's list that lies within distance, not
                    // the nearest one. Only the most recent target is excluded, so an enemy hit
                    // two hops earlier can be chosen again; turrets are searched only when no
                    // enemy qualifies.
                    foreach (EnemyAIData enemy in LevelManager.Instance.enemies)
                    {
                        if (enemy.transform == lastTarget) continue;
                        if (Vector3.Distance(collider.transform.position, enemy.transform.position) <= distance)
                        {
                            target = enemy.transform;
                            break;
                        }
                    }
                    if (target == null)
                    {
                        foreach (SceneObjectBase ob in LevelManager.Instance.turrets)
                        {
                            if (ob.transform == lastTarget) continue;
                            if (Vector3.Distance(collider.transform.position, ob.transform.position) <= distance)
                            {
                                target = ob.transform;
                                break;
                            }
                        }
                    }
                    // With nothing in reach the chain ends here, even if hops remain.
                    if (target == null)
                    {
                        ShowExplosionAndDestory(null);
                    }
                    else
                    {
                        m_LiveTime = 0.5f;
                        // Aims from the enemy just hit rather than from the shot's own position,
                        // so the path follows the line between the two targets.
                        dir =(target.position - lastTarget.position).normalized;
                        // Atan2 on absolute differences gives 0 to 90 degrees, and the branches
                        // below map that into the right quadrant: dx = 1, dy = -1 gives 45, which
                        // is set as -45.
                        bulletAngle = Mathf.Atan2(Mathf.Abs(target.position.y- lastTarget.position.y),Mathf.Abs(target.position.x- lastTarget.position.x))*Mathf.Rad2Deg;
                        if (dir.x >= 0)
                        {
                            transform.localEulerAngles = new Vector3(0, 0, bulletAngle * (dir.y >= 0 ? 1 : -1));
                        }
                        else
                        {
                            // This covers the left half plane: 180 - a upward, -(180 - a) downward.
                            transform.localEulerAngles = new Vector3(0, 0,(180- bulletAngle) * (dir.y >= 0 ? 1 : -1));
                        }
                    }
                }
                break;
            case 3:
                // Type 3 hands 40% of the dealt damage to the spawned BulletExplosion, which keeps
                // applying it inside its radius.
                if (collider.tag.Equals("Enemy"))
                {
                    EnemyAIData enemyData = collider.GetComponent<EnemyAIData>();
                    bool isCritical;
                    float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                        enemyData.Data.Defense, enemyData.Data.Dodge, out isCritical)* ((float)chargeGear / 10);
                    collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                        isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    ShowBulletExplosionAndDestory(damage*0.4f,collider);
                }
                else if (collider.tag.Equals("Wall"))
                {
                    if (collider.name.StartsWith("Core") || collider.name.StartsWith("MortarTurret") ||
                       collider.name.StartsWith("LaserTurret") || collider.name.StartsWith("CannonTurret") || collider.name.StartsWith("SpreadTurret"))
                    {
                        bool isCritical;
                        float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                            0, 0, out isCritical)* ((float)chargeGear / 10);
                        collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                            isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                        ShowBulletExplosionAndDestory(damage * 0.4f, collider);
                        // Leaves the switch so the plain wall burst below is not spawned a second
                        // time.
                        break;
                    }
                    // A wall that is not a core or turret takes no hit, but the explosion still
                    // gets a fixed 100 damage.
                    ShowBulletExplosionAndDestory(100,collider);
                }
                else if (collider.tag.Equals("Target"))
                {
                    BossHurtPart boss = collider.GetComponent<BossHurtPart>();
                    bool isCritical;
                    float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                        boss.bossAIData.Data.Defense, boss.bossAIData.Data.Dodge, out isCritical) * ((float)chargeGear / 10);
                    boss.takeDamage.TakeDamage(damage,
                        isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
                    ShowBulletExplosionAndDestory(damage * 0.4f, collider);
                }
                else if (collider.tag.Equals("Terrain"))
                {
                    // The terrain itself is not damaged; this roll, with zero defense and dodge,
                    // only sets the explosion's 40% share.
                    bool isCritical;
                    float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                            0, 0, out isCritical) * ((float)chargeGear / 10);
                    ShowBulletExplosionAndDestory(damage * 0.4f, collider);
                }
                break;
        }
    }

    /// <summary>
    /// Spawns the explosion named in Initialize at the hit enemy's centre, or at the shot when
    /// there is no enemy, with no random offset. It then passes damage and gear so Build can size
    /// the blast, and despawns the shot's parent.
    /// </summary>
    private void ShowBulletExplosionAndDestory(float damage,Collider collider)
    {
        Transform explosion = PlayerController.playerSpawnPool.Spawn(explosionName);
        if(!collider || !collider.GetComponent<EnemyAIData>())
            explosion.position = transform.position;
        else explosion.position = collider.GetComponent<EnemyAIData>().center.position;
        explosion.GetComponent<BulletExplosion>().Build(damage, chargeGear);
        Destory();
    }
}
