/*
 * Builds a short-lived trigger sphere that hurts the player at most once. Build sets the damage
 * and radius and turns the collider on for disableTime seconds, and OnTriggerEnter applies the
 * damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionEffect : MonoBehaviour
{
    [SerializeField] private float damage = 0;
    [SerializeField] private SphereCollider curCollider;
    private bool damageIsDone;

    #region 基础方法
    public void Build(float _damage, float _explosionRadius, bool _damageIsDone = false, float disableTime = 0.4f, bool _needKnockUp = false)
    {
        damage = _damage;
        curCollider.radius = _explosionRadius;
        // OnDisable leaves this flag true, so a reused instance deals no damage unless Build is
        // called again with the default false.
        damageIsDone = _damageIsDone;
        StartCoroutine(DisableCollider(disableTime));
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone)
        {
            // If the player is invincible, the flag stays clear and a later contact in the window
            // can still do damage.
            if ((PlayerController.curPlayer.invincible == false))
            {
                damageIsDone = true;
                PlayerController.curPlayer.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
            }
        }
    }

    private IEnumerator DisableCollider(float disableTime)
    {
        curCollider.enabled = true;
        yield return new WaitForSeconds(disableTime);
        curCollider.enabled = false;
    }

    private void OnDisable()
    {
        damage = 0;
        // Resets the radius for the next Build.
        curCollider.radius = 0.5f;
        damageIsDone = true;
    }

    #endregion

}
