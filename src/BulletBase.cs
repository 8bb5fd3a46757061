/*
 * Base for player projectiles: each frame it moves along dir at speed, and on trigger contact it
 * checks the other object's layer against layerMask before dealing damage by tag. Neither
 * Initialize overload sets dir, so a subclass has to call RotateByDirection, as Bullet6 does, or
 * override OnUpdate. Explosions are spawned from the player's pool under explosionName, and
 * Destory despawns the bullet's parent rather than the bullet itself.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class BulletBase : MonoBehaviour
{

    [SerializeField]
    protected LayerMask layerMask;
    [SerializeField]
    protected float speed = 15f;
    [SerializeField]
    protected Vector3 dir = Vector3.zero;

    [SerializeField]
    protected GameObject owner;
    [SerializeField]
    protected float angle = 0f;
    protected string explosionName = "";


    public virtual void Initialize(float angle, string explosionName)
    {
        this.angle = angle;
        this.explosionName = explosionName;
    }

    public virtual void Initialize(float angle, string explosionName,float time)
    {
        this.angle = angle;
        this.explosionName = explosionName;
    }

    /// <summary>
    /// Converts degrees to a unit vector in the XY plane: 90 gives about (0, 1, 0), and 180 about
    /// (-1, 0, 0).
    /// </summary>
    protected Vector3 GetVector3ByAngle(float angle)
    {
        float radian = angle * Mathf.PI / 180;
        return new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0);
    }

    /// <summary>
    /// Turns the sprite about Z by angle and points dir the same way, so what is drawn matches the
    /// way the bullet moves.
    /// </summary>
    protected void RotateByDirection()
    {
        transform.localRotation = Quaternion.Euler(0, 0, angle);
        dir = GetVector3ByAngle(angle);
    }

    void Update()
    {
        OnUpdate(Time.deltaTime);
    }

    protected virtual void OnUpdate(float deltaTime)
    {
        transform.position += dir * deltaTime * speed;
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        // Layer n is bit 1 << n of the mask, so a collider on layer 8 passes only if bit 256 is
        // set; colliders that fail go to NotColliderWithOther, which does nothing here.
        if ((layerMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            NotColliderWithOther(collider);
            return;
        }
        ColliderTakeDamage(collider);
        
    }

    protected virtual void NotColliderWithOther(Collider collider) { }

    protected virtual void ColliderOwner() { }

    /// <summary>
    /// Default full-strength hit: enemies and boss parts use their own defense and dodge, core and
    /// turret walls use zero for both, and other walls only get an explosion. The bullet is never
    /// despawned here.
    /// </summary>
    protected virtual void ColliderTakeDamage(Collider collider)
    {
        if (collider.tag.Equals("Enemy"))
        {
            EnemyAIData enemyData = collider.GetComponent<EnemyAIData>();
            bool isCritical;
            float damage= PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                enemyData.Data.Defense,enemyData.Data.Dodge, out isCritical);
            collider.GetComponent<ITakeDamage>().TakeDamage(damage,
                isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            ShowExplosion(collider);
        }
        else if (collider.tag.Equals("Wall"))
        {
            if (collider.name.StartsWith("Core") || collider.name.StartsWith("MortarTurret") ||
                       collider.name.StartsWith("LaserTurret") || collider.name.StartsWith("CannonTurret") || collider.name.StartsWith("SpreadTurret"))
            {
                bool isCritical;
                float damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,
                    0, 0, out isCritical);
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
                boss.bossAIData.Data.Defense, boss.bossAIData.Data.Dodge, out isCritical);
            boss.takeDamage.TakeDamage(damage,
                isCritical ? DAMAGE_TYPE_ENUM.damage_type_normal_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            ShowExplosion(null);
        }
    }

    protected virtual void ShowExplosion(Collider collider)
    {
        Transform explosion = PlayerController.playerSpawnPool.Spawn(explosionName);
        if (!collider || !collider.GetComponent<EnemyAIData>())
            explosion.position = transform.position;
        else
        {
            // Offsets x and z by half a random point in the unit sphere, minus 0.25, so each lands
            // between -0.75 and 0.25; y is zeroed to keep the enemy's centre height.
            Vector3 heightRandom = Vector3.one * -0.25f + Random.insideUnitSphere * 0.5f;
            heightRandom.y = 0;
            explosion.position = collider.GetComponent<EnemyAIData>().center.position + heightRandom;
        }
    }

    protected virtual void ShowExplosionAndDestory(Collider collider)
    {
        ShowExplosion(collider);
        Destory();
    }


    protected virtual void Destory()
    {
        // Despawns the parent, so the bullet must sit under an object that the spawn pool handed
        // out.
        PlayerController.playerSpawnPool.Despawn(transform.parent);
    }
}
