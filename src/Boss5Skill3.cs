/*
 * Sweeping hit: each time it is enabled it restarts its rotation tween and keeps its collider on
 * for 0.3 s. During that window it deals the boss's attack damage to a player who enters and is
 * not invincible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss5Skill3 : MonoBehaviour
{
    [SerializeField]
    private TweenRotation boss5Tr;
    [SerializeField]
    private BoxCollider curCollider;

    private bool damageIsDone;

    private void OnEnable()
    {
        // Resetting before PlayForward makes a reused pooled copy sweep from the start instead of
        // from its last angle.
        boss5Tr.ResetToBeginning();
        boss5Tr.PlayForward();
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
        yield return new WaitForSeconds(0.3f);
        curCollider.enabled = false;
    }
}
