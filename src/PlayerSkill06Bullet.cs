/*
 * A pooled skill-6 bullet that flies straight at 15 units per second from its spawn point toward
 * where its target was when Build was called. It explodes on hitting an enemy, wall or boss part
 * whose layer is in the mask, or after two seconds. Each explosion spawns the skill-6 explosion
 * effect and returns the bullet to the pool. Damage uses the current player's damage method with
 * the target's defense and dodge.
 */
using UnityEngine;

public class PlayerSkill06Bullet : MonoBehaviour
{
    Vector3 dir;
    private float speed = 15f;
    private float lifeTime = 2f;
    public LayerMask layerMask;
    #region 基础属性

    public void Build(Transform target)
    {
        // The direction is fixed here, so later target movement is not followed.
        dir = (target.position - transform.position).normalized;
        // Reset because the pooled instance is reused and Update counts this down.
        lifeTime = 2f;
    }

    #endregion
    
    #region 生命周期
    
    private void Update()
    {
        transform.position += dir * Time.deltaTime * speed;
        lifeTime -= Time.deltaTime;
        if(lifeTime <= 0f) ShowExplosion(null);
    }

    #endregion

    #region 碰撞检测
    protected virtual void OnTriggerEnter(Collider collider)
    {
        // Colliders whose layer bit is not in the mask are ignored entirely.
        if ((layerMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            return;
        }
        ColliderTakeDamage(collider);
    }

    protected void ColliderTakeDamage(Collider collider)
    {
        if (collider.tag.Equals("Enemy"))
        {
            var enemyAiData = collider.GetComponent<EnemyAIData>();
            bool isCritical = false;
            var damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,enemyAiData.Data.Defense,enemyAiData.Data.Dodge,out isCritical);
            collider.GetComponent<ITakeDamage>().TakeDamage(damage, isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            // Passing the collider places the explosion near the enemy's center rather than at the
            // bullet.
            ShowExplosion(collider);
        }
        else if (collider.tag.Equals("Wall"))
        {
            ShowExplosion(null);
        }
        else if (collider.tag.Equals("Target"))
        {
            var bossHurtPart = collider.GetComponent<BossHurtPart>();
            var isCritical = false;
            bossHurtPart.takeDamage.TakeDamage(PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,bossHurtPart.bossAIData.Data.Defense,bossHurtPart.bossAIData.Data.Dodge,out isCritical), isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            ShowExplosion(null);
        }
    }

    protected virtual void ShowExplosion(Collider collider)
    {
        var effect = PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_06_explosion");
        if(!collider) effect.position = transform.position;
        else
        {
            if(!collider.GetComponent<EnemyAIData>()) effect.position = transform.position;
            else
            {
                // Gives x and z offsets of -0.75..0.25 from the enemy center, with y zeroed.
                var range = Vector3.one*-0.25f + Random.insideUnitSphere * .5f;
                range.y = 0f;
                effect.position = collider.GetComponent<EnemyAIData>().center.position + range;
            }
        }
        PlayerController.playerSpawnPool.Despawn(transform);
    }
    #endregion
}
