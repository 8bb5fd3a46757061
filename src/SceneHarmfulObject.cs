/*
 * Damages the player on trigger entry, on collision entry and on every physics step of an ongoing
 * collision, skipping any hit while the player is invincible. Each hit takes MaxHp / damageRate;
 * for example, 200 max hp with damageRate 4 costs 50. With needDestroy set, the object is
 * destroyed after its first hit.
 */
using UnityEngine;

public class SceneHarmfulObject : MonoBehaviour
{
    [SerializeField] private float damageRate;
    [SerializeField] private bool needDestroy;

    protected virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(PlayerController.curPlayer.Data.MaxHp / damageRate,
                DAMAGE_TYPE_ENUM.damage_type_normal);
            if (needDestroy)
            {
                Destroy(gameObject);
            }
        }
    }

    protected virtual void OnCollisionEnter(Collision collider)
    {
        if (collider.gameObject.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(PlayerController.curPlayer.Data.MaxHp / damageRate,
                DAMAGE_TYPE_ENUM.damage_type_normal);
            if (needDestroy)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Runs on each physics step while the two are touching, so contact keeps hurting the player
    /// until their invincible flag is set or they move away.
    /// </summary>
    protected virtual void OnCollisionStay(Collision collider)
    {
        if (collider.gameObject.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(PlayerController.curPlayer.Data.MaxHp / damageRate,
                DAMAGE_TYPE_ENUM.damage_type_normal);
            if (needDestroy)
            {
                Destroy(gameObject);
            }
        }
    }
}
