/*
 * Hit box on a boss part that damages a non-invincible player with the boss's AttackDamage at most
 * once per activation; OnEnable clears the flag for the next activation.
 */
using UnityEngine;

public class BossAttackPart : MonoBehaviour
{
    public BossAIData bossAIData;
    [SerializeField]
    private bool damageIsDone;

    private void OnEnable()
    {
        damageIsDone = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(bossAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }
}
