/*
 * Ground hit: each time it is enabled, its collider turns on for 0.5 s. During that window it
 * deals the boss's attack damage to any player who enters and is not invincible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss5Skill4 : MonoBehaviour
{
    [SerializeField]
    private BoxCollider curCollider;

    private bool damageIsDone;

    private void OnEnable()
    {
        curCollider.enabled = true;
        StartCoroutine(DisableCollider());
        damageIsDone = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }

    IEnumerator DisableCollider()
    {
        // 0.5 s is the whole hit window; the collider stays off until the next enable.
        yield return new WaitForSeconds(0.5f);
        curCollider.enabled = false;
    }
}
