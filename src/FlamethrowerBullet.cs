/*
 * Deals the flamethrower's damage to the player standing in this trigger. The first hit comes
 * damageDelayTime after entering, then it repeats every damageCDTime while the player stays and is
 * not invincible. Leaving resets both stamps, so the delay applies again on the next entry.
 */
using UnityEngine;

public class FlamethrowerBullet : MonoBehaviour
{
    [SerializeField]
    private Flamethrower flamethrower;
    [SerializeField]
    private float damageStartTime;
    [SerializeField]
    private float startTime;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            startTime = Time.time;
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            if (!PlayerController.curPlayer.invincible)
            {
                if (Time.time - startTime >= flamethrower.data.damageDelayTime)
                {
                    // A zero damageStartTime means there has been no hit yet in this stay, so the
                    // first hit skips the cooldown.
                    if (damageStartTime == 0 || Time.time - damageStartTime >= flamethrower.data.damageCDTime)
                    {
                        PlayerController.curPlayer.TakeDamage(flamethrower.data.damage, DAMAGE_TYPE_ENUM.damage_type_normal);
                        damageStartTime = Time.time;
                    }
                }
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            startTime = 0;
            damageStartTime = 0;
        }
    }
}
