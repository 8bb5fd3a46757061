/*
 * A pooled skill-4 missile that picks a target once when spawned and flies in a straight line
 * toward it at a fixed speed. It explodes on hitting an enemy, wall or boss part, or after two
 * seconds. Target choice prefers the boss's first attackable position, then the first nearby live
 * enemy on the side the player faces. Hits compute damage through the current player's damage
 * method against the target's defense and dodge. Every path ends in ShowExplosion, which spawns
 * the explosion effect and returns the missile to the pool.
 */
using UnityEngine;

public class PlayerSkill04 : FxBase
{
    Transform target;
    private float speed = 15f;
    private float lifeTime = 2f;
    private Vector3 dir;
    public LayerMask layerMask;

    public override void OnSpawn(params object[] param)
    {
        // Cleared on every spawn, because the pooled object keeps its previous target.
        target = null;
        FindTarget();
        if (target)
        {
            dir = (target.position - transform.position).normalized;
            // Angle in degrees between the line to the target and the horizontal. Because it uses
            // absolute offsets it lies in 0..90; 57.29578 converts radians to degrees.
            var angle = Mathf.Atan2(Mathf.Abs(target.position.y - transform.position.y), Mathf.Abs(target.position.x - transform.position.x)) * 57.29578f;
            // Picks the quadrant. A target offset of (1, -1) gives 45 * -1 = -45. An offset of
            // (-1, 1) gives -(180 - 45) * -1 = 135, pointing up-left.
            if (dir.x >= 0)
            {
                transform.localEulerAngles = new Vector3(0f, 0f,angle * (dir.y >= 0 ? 1 : -1));
            }
            else
            {
                transform.localEulerAngles = new Vector3(0f, 0f,-(180f - angle) * (dir.y >= 0? -1 : 1));
            }
        }
        else
        {
            // With no target, the missile flies along its spawned right axis, which PlayerFx turns
            // by facing.
            dir = transform.right;
        }
        // Reset because OnUpdate counts it down and the pooled instance is reused.
        lifeTime = 2f;
    }

    protected override void OnUpdate()
    {
        transform.position += dir * Time.deltaTime * speed;
        lifeTime -= Time.deltaTime;
        if(lifeTime <= 0f) ShowExplosion(null);
    }

    public void FindTarget()
    {
        if (LevelManager.Instance.boss != null)
        {
            var boss = LevelManager.Instance.boss.GetComponent<BossAIBase>();
            if (boss.canBeAttackedPositions[0] != null)
            {
                if (boss)
                {
                    // A dead or showing-up boss ends the search with no target and does not fall
                    // back to enemies.
                    if (boss.bossAIData.isDead || boss.isShowUp) return;
                }
                target = boss.canBeAttackedPositions[0].transform;
                return;
            }
        }
        for (var i = 0; i < LevelManager.Instance.enemies.Count; i++)
        {
            var enemy = LevelManager.Instance.enemies[i];
            // Skips enemies that are dead, inactive or ignored, or whose distanceX is over 8 or
            // distanceY over 4.
            if (!(enemy.isDead || !enemy.gameObject.activeSelf || enemy.isIngoreTarget || enemy.distanceX > 8f || enemy.distanceY > 4f))
            {
                if (enemy != null)
                {
                    // Only enemies on the side the player faces are taken, and the first match
                    // wins.
                    if (transform.position.x <= enemy.transform.position.x && PlayerController.curPlayer.curDirection == PlayerDirection.left) continue;
                    if (transform.position.x >= enemy.transform.position.x && PlayerController.curPlayer.curDirection == PlayerDirection.right) continue;
                    target = enemy.center.transform;
                    break;
                }
            }
        }
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        // Layer bit test: a collider on layer 9 passes only if bit 1 << 9 is set in the mask.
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
        var effect = PlayerController.playerSpawnPool.Spawn("prefab_fx_skill_04_explosion");
        // Walls, bosses and timeouts explode at the missile's own position.
        if(!collider) effect.position = transform.position;
        else
        {
            if(!collider.GetComponent<EnemyAIData>()) effect.position = transform.position;
            else
            {
                // insideUnitSphere * 0.5 spans -0.5..0.5 per axis. Shifting by -0.25 gives x and z
                // offsets of -0.75..0.25, and y is zeroed.
                var range = Vector3.one*-0.25f + Random.insideUnitSphere * .5f;
                range.y = 0f;
                effect.position = collider.GetComponent<EnemyAIData>().center.position + range;
            }
        }
        PlayerController.playerSpawnPool.Despawn(transform);
    }
}
