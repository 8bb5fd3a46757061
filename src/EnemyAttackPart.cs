/*
 * A trigger hitbox that damages the player at most once per activation, using the linked
 * EnemyAIData's attack damage and explosion effect.
 */
using UnityEngine;

public class EnemyAttackPart : MonoBehaviour
{
    public EnemyAIData enemyAIData;
    [SerializeField]
    private bool damageIsDone;
    private void OnEnable()
    {
        damageIsDone = false;
    }
    void OnTriggerEnter(Collider collider)
    {
        // An invincible player leaves the flag unset, so a later touch in the same activation can
        // still hit.
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(enemyAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.enemySpawnPool.Spawn(enemyAIData.m_Explosion).position = PlayerController.curPlayer.center.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f);
        }
    }
}
