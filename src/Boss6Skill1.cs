/*
 * Small missile that first drops to 1 to 1.5 units above the player's terrain height, then flies
 * 25 units along x. If the player is on the opposite side of its given direction, it first plays a
 * half-turn tween and then flies the other way; otherwise it flies straight on. It explodes and
 * returns to the pool when it touches a player who is not invincible.
 */
using UnityEngine;

public class Boss6Skill1 : MonoBehaviour
{
    public TweenRotation tr;

    /// <summary>
    /// Stays empty until the first Build reads the TweenPosition components. Index 0 drives the
    /// drop and index 1 the flight, so at least two are needed.
    /// </summary>
    private TweenPosition[] tp = new TweenPosition[0];

    private Boss_Direction_Enum curDirection;

    public void Build(Boss_Direction_Enum direction)
    {
        curDirection = direction;
        
        if (tp.Length == 0)
        {
            tp = GetComponents<TweenPosition>();
        }

        tp[0].from = transform.position;
        tp[0].to = new Vector3(transform.position.x, PlayerController.curPlayer.terrainHeight + Random.Range(1f, 1.5f), transform.position.z);
        tp[0].ResetToBeginning();
        tp[0].PlayForward();
        // Handlers are added only on the first Build. They read curDirection when they run, so a
        // reused missile acts on its newest direction.
        if (tp[0].onFinished.Count == 0)
        {
            tp[0].AddOnFinished(delegate
            {
                if ((curDirection == Boss_Direction_Enum.Boss_Direction_Left && transform.position.x < PlayerController.curPlayer.transform.position.x) ||
                (curDirection == Boss_Direction_Enum.Boss_Direction_Right && transform.position.x > PlayerController.curPlayer.transform.position.x))
                {
                    // Turns from facing y = direction times 90 to its negative: a 180-degree turn.
                    tr.from = (int)curDirection * Vector3.up * 90;
                    tr.to = -(int)curDirection * Vector3.up * 90;
                    tr.ResetToBeginning();
                    tr.PlayForward();
                    if (tr.onFinished.Count == 0)
                    {
                        tr.AddOnFinished(delegate
                        {
                            tp[1].from = transform.position;
                            // After the turn, it flies against the boss's direction, toward the
                            // player.
                            tp[1].to = transform.position + -(int)curDirection * Vector3.right * 25f;
                            tp[1].ResetToBeginning();
                            tp[1].PlayForward();
                        });
                    }
                }
                else
                {
                    tp[1].from = transform.position;
                    tp[1].to = transform.position + (int)curDirection * Vector3.right * 25f;
                    tp[1].ResetToBeginning();
                    tp[1].PlayForward();
                }
            });
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.sceneCamera.StartShake(0.25f, 0.1f);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss6Skill1Explison", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }

    private void OnDisable()
    {
        // Resets the local pose and the tweens so the pooled missile starts fresh on its next
        // spawn. The tween reset is skipped if Build never ran.
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.up * 90.0f;
        if (tp.Length != 0)
        {
            tp[0].ResetToBeginning();
            tp[1].ResetToBeginning();
        }
        tr.ResetToBeginning();
    }
}
