/*
 * The landing blast of Boss8's leap. A player who is not invincible takes full attack damage on
 * contact. Touching the player or a Wall despawns the parent transform, not this object.
 */
using UnityEngine;

public class Boss8Skill4 : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.enemySpawnPool.Despawn(transform.parent);
        }

        if (collider.tag.Equals("Wall"))
        {
            LevelManager.Instance.enemySpawnPool.Despawn(transform.parent);
        }
    }
}
