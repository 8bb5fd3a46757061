/*
 * A fan bullet: Build aims it, and Update moves it along its local down axis at 10 units per
 * second. Touching the player deals the boss's attack damage and despawns it at once. Touching a
 * Wall freezes it and disables its collider, and it is despawned 1.5 seconds later.
 */
using UnityEngine;

public class Boss7Skill1 : MonoBehaviour
{
    public Collider curCollider;
    private float moveSpeed = 10f;
    private float releaseTime = 1.5f;
    private bool isFreeze;

    public void Build(int index, int direction)
    {
        // Every field is reset because pooled instances come back with the previous bullet's
        // state, and a reused frozen bullet would otherwise never move.
        curCollider.enabled = true;
        isFreeze = false;
        releaseTime = 1.5f;
        // The Z angle is -30 + 15*index - 30*direction. Example: index 0..4 with direction 0 gives
        // -30 to 30; direction 1 gives -60 to 0, and direction -1 gives 0 to 60.
        this.transform.localEulerAngles = Vector3.forward * (-30f + (15 * index) + (-30f * direction));
    }

    private void Update()
    {
        if (!isFreeze)
            transform.Translate(-transform.up * Time.deltaTime * moveSpeed, Space.World);
        else
        {
            releaseTime -= Time.deltaTime;
            if (releaseTime <= 0)
                LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
        if (collider.tag.Equals("Wall"))
        {
            isFreeze = true;
            // With the collider off, a frozen bullet can no longer hit the player while it waits
            // to despawn.
            curCollider.enabled = false;
        }
    }
}
