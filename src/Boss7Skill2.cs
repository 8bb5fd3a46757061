/*
 * A bomb dropped during Boss7's dash. It moves along its local down axis until it touches a Wall,
 * then stays frozen. Only a frozen bomb damages the player, and it explodes on that contact or
 * when its timer runs out. A Boss7Skill3 sweep touching it spawns one Boss7Skill4 fire patch and
 * cuts the remaining timer to 5 seconds. The explosion is a separate pooled object spawned at its
 * position.
 */
using UnityEngine;

public class Boss7Skill2 : MonoBehaviour
{
    private float moveSpeed = 10f;
    private float releaseTime = 15f;
    private bool isFreeze;
    private bool isBurning;

    public void Build()
    {
        isFreeze = false;
        isBurning = false;
        // Pooled instances keep old values, so the freeze, burn and timer state are all reset
        // here.
        releaseTime = 15f;
    }

    private void Update()
    {
        if (!isFreeze)
            transform.Translate(-transform.up * Time.deltaTime * moveSpeed, Space.World);
        else
        {
            // The timer counts down only after the bomb has landed; it is 15 seconds unless a burn
            // shortens it.
            releaseTime -= Time.deltaTime;
            if (releaseTime <= 0)
            {
                LevelManager.Instance.enemySpawnPool.Spawn("Boss7Skill2Explison", transform.position, Quaternion.identity);
                LevelManager.Instance.enemySpawnPool.Despawn(transform);
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        // The isFreeze check makes a bomb harmless while it is still falling.
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible && isFreeze)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss7Skill2Explison", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
          
        if (collider.tag.Equals("Wall"))
            isFreeze = true;

        // The sweep is recognised by the Bullet tag together with its name containing Boss7Skill3.
        if (collider.tag.Equals("Bullet") && collider.name.Contains("Boss7Skill3"))
        {
            // isBurning allows one fire patch per bomb, even with repeated contacts. The new 5
            // seconds count down only once the bomb is frozen.
            if (!isBurning)
            {
                isBurning = true;
                Transform burning = LevelManager.Instance.enemySpawnPool.Spawn("Boss7Skill4", transform.position, Quaternion.identity);
                burning.GetComponent<Boss7Skill4>().Build();

                releaseTime = 5f;
            }
        }
    }
}
