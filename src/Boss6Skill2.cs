/*
 * Large missile that sinks 0.25 to 0.5 units, then steers for 3 s along the player's recorded
 * path, then flies straight ahead; it explodes after 5 s or on contact with a player who is not
 * invincible. Each Update appends the player's current center to the path. While following, the
 * missile moves toward the point at index and advances index by one, so it trails the player by as
 * many frames as the sink took.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss6Skill2 : MonoBehaviour
{
    public TweenPosition tp;

    private bool follow;
    private float liveTime;
    private float followTime;
    private List<Vector3> vectors = new List<Vector3>();

    private Vector3 dir;
    private float attackAngle;

    private int index;

    public void Build()
    {
        follow = false;
        liveTime = 5;
        followTime = 3;
        vectors.Clear();
        index = 0;
        tp.from = transform.position;
        tp.to = transform.position - Vector3.up * Random.Range(0.25f, 0.5f);
        tp.ResetToBeginning();
        tp.PlayForward();
        if (tp.onFinished.Count == 0)
        {
            tp.AddOnFinished(delegate
            {
                follow = true;
            });
        }
    }

    void Update()
    {
        if (follow)
        {
            // The missile heads toward the recorded point at index, not toward the player's
            // current position.
            dir = (vectors[index] - transform.position).normalized;
            transform.Translate(dir * Time.deltaTime * 2.5f, Space.World);
            attackAngle = Mathf.Atan2(Mathf.Abs(vectors[index].y - transform.position.y), Mathf.Abs(vectors[index].x - transform.position.x)) * Mathf.Rad2Deg;
            // attackAngle is the angle from horizontal. For example, dir (1, 1) gives 45, so the x
            // rotation is 45 + 180 = 225 with y at -90.
            transform.localEulerAngles = dir.x >= 0 ? new Vector3(attackAngle * (dir.y >= 0 ? 1 : -1) + 180, -90) : new Vector3(-(180 - attackAngle) * (dir.y >= 0 ? -1 : 1) + 180, -90);
            index += 1;
            followTime -= Time.deltaTime;
            if (followTime <= 0)
            {
                follow = false;
            }
        }
        else if (!tp.enabled)
        {
            // Once following has ended and the sink tween is done, it keeps going along its
            // current forward direction.
            transform.Translate(transform.forward * Time.deltaTime * 2.5f, Space.World);
        }
        // liveTime counts down in every phase, the sink included, so its total life is 5 s from
        // Build.
        liveTime -= Time.deltaTime;
        
        if (liveTime <= 0)
        {
            LevelManager.Instance.sceneCamera.StartShake(0.25f, 0.1f);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss6Skill2Explison", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
        // One point is added per frame, matching the one-step advance of index while following.
        vectors.Add(PlayerController.curPlayer.center.position);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss6Skill2Explison", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }
}
