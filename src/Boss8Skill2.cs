/*
 * Contact damage: when a player who is not invincible enters the trigger, they take 20 percent of
 * the boss's attack damage. The object never despawns itself.
 */
using UnityEngine;

public class Boss8Skill2 : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage * 0.2f, DAMAGE_TYPE_ENUM.damage_type_normal); 
        }
    }
}
