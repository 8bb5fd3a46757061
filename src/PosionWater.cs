/*
 * Hurts the player on a timer while they stay inside the trigger and are not invincible. Every
 * damageTime seconds the player loses MaxHp / damageRate; for example, 100 max hp with damageRate
 * 10 costs 10 per tick. The first tick comes damageTime seconds after entry, and leaving resets
 * the timer.
 */
using UnityEngine;

public class PosionWater : MonoBehaviour
{
    [SerializeField] private float damageTime = 2f; //掉血的时间点
    [SerializeField] private float damageRate;
    [SerializeField] private float damageStartTime;

    private void OnTriggerStay(Collider collider)
    {
        if (collider.gameObject.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            // A value of 0 marks that no timer is running yet.
            if (damageStartTime == 0)
            {
                damageStartTime = Time.time;
            }

            if (Time.time - damageStartTime >= damageTime)
            {
                damageStartTime = Time.time;
                PlayerController.curPlayer.TakeDamage(PlayerController.curPlayer.Data.MaxHp / damageRate,
                    DAMAGE_TYPE_ENUM.damage_type_normal);
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag.Equals("Player"))
        {
            damageStartTime = 0;
        }
    }
}
