/*
 * A harmful object that spawns an explosion effect at its position when a player who is not
 * invincible touches it, then passes every contact on to the base trigger handling.
 */
using UnityEngine;

public class GearBomb : SceneHarmfulObject
{
    protected override void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag.Equals("Player"))
        {
            if (!PlayerController.curPlayer.invincible)
            {
                var go = LevelManager.Instance.enemySpawnPool.Spawn("Effect_Explosion");
                go.position = transform.position;
            }
        }
        base.OnTriggerEnter(collider);
    }
}
