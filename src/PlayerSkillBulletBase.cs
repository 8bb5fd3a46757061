/*
 * Holds shared bullet settings and handles hits. Entering an enemy or a boss hurt part applies
 * damage from the current player, then calls ShowExplosionAndDestory. Other tags are ignored here.
 * Build, Update and TouchWallOrTerrain are empty virtual methods that subclasses can override.
 */
using UnityEngine;

public class PlayerSkillBulletBase : MonoBehaviour
{
    protected string playerName;
    protected string tempExplosionName;
    protected float startTime;
    [SerializeField] protected float bulletSpeed;
    [SerializeField] protected LayerMask layerMask;
    protected Vector3 origin;
    protected RaycastHit castHit;
    public virtual void Build()
    {
    }
    
    protected float despawnTime = 2f;
    protected float distance = 0.4f;

    protected virtual void Update()
    {
    }

    protected virtual void TouchWallOrTerrain(GameObject gameObject) { }
    
    #region 伤害判断

    protected virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Enemy"))
        {
            // Requires EnemyAIData and an ITakeDamage component on any collider tagged Enemy.
            var enemyAiData = collider.GetComponent<EnemyAIData>();
            bool isCritical = false;
            var damage = PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,enemyAiData.Data.Defense,enemyAiData.Data.Dodge,out isCritical);
            collider.GetComponent<ITakeDamage>().TakeDamage(damage, isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            ShowExplosionAndDestory();
        }
        else if (collider.tag.Equals("Target"))
        {
            var bossHurtPart = collider.GetComponent<BossHurtPart>();
            var isCritical = false;
            bossHurtPart.takeDamage.TakeDamage(PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_normal,bossHurtPart.bossAIData.Data.Defense,bossHurtPart.bossAIData.Data.Dodge,out isCritical), isCritical ? DAMAGE_TYPE_ENUM.damage_type_critical : DAMAGE_TYPE_ENUM.damage_type_normal);
            ShowExplosionAndDestory();
        }
    }

    protected virtual void ShowExplosionAndDestory()
    {
        // The explosion is spawned only when the current player's object name equals playerName,
        // which this class never assigns. Despawning happens either way.
        if (PlayerController.curPlayer != null && PlayerController.curPlayer.name.Equals(playerName))
        {
            PlayerController.playerSpawnPool.Spawn(tempExplosionName).position = transform.position;
        }
        // Despawns only while the pool still counts this bullet as spawned, so repeated calls do
        // not despawn it twice.
        if (PlayerController.playerSpawnPool.IsSpawned(transform))
        {
            PlayerController.playerSpawnPool.Despawn(transform);
        }
    }
    #endregion
}
