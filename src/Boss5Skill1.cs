/*
 * Beam piece: once built with the boss and an index, it snaps each frame to that boss's skill1pos
 * point. On trigger contact it deals the boss's attack damage to the player unless the player is
 * invincible.
 */
using UnityEngine;

public class Boss5Skill1 : MonoBehaviour
{
    private Boss5 parent;

    private int index;

    private bool damageIsDone;

    public void Build(Boss5 _parent, int _index)
    {
        parent = _parent;
        index = _index;
        damageIsDone = false;
    }

    void Update()
    {
        if (parent != null)
        {
            // Only position follows; rotation is set once by Boss5.Attack1CallBack.
            transform.position = parent.skill1pos[index].position;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }
}
