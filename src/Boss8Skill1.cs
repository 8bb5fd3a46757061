/*
 * An arcing shot. Build picks a random flight time, distance and gravity, puts pointA at the spawn
 * point and pointB 4 to 5 units along world z, and solves a launch velocity for that flight time.
 * Update moves the object by that velocity plus a gravity term that grows each frame. It also
 * tilts the child bullet to the angle of its last step. Hitting the player or a Wall spawns an
 * explosion and despawns the shot.
 */
using UnityEngine;

/// <summary>
/// Arcing shot. This object is the pooled one, so despawns act on transform.
/// </summary>
public class Boss8Skill1 : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;
    public Transform bullet;

    private float time;
    private float xOffest;
    private float g;
    public Vector3 speed;
    public Vector3 Gravity;

    private float tempTime;

    private Vector3 lastPos = Vector3.zero;
    private Vector3 dir; //方向
    private float attackAngle;   //角度

    public void Build(Boss_Direction_Enum direction)
    {
        // The flight time is 0.75 to 1 second.
        time = Random.Range(.75f, 1f);
        xOffest = Random.Range(4f, 5f);
        // A negative gravity between -3.5 and -2.5.
        g = Random.Range(-2.5f, -3.5f);
        pointA.position = transform.position;
        // The target lies xOffest units along world z, with the sign flipped by direction's int
        // value.
        pointB.position = transform.position + Vector3.forward * xOffest * -(int)direction;
        // Each axis uses distance over time; y also adds -0.5*g*t so that gravity brings the shot
        // back down. Example: t=1, dy=0 and g=-3 give vy=1.5, and the gravity pulls 1.5 back over
        // the same second.
        speed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - 0.5f * g * time, (pointB.position.z - pointA.position.z) / time);
        Gravity = Vector3.zero;
        tempTime = 0f;
        // A zero lastPos means there is no previous frame, so the first Update skips the angle
        // step.
        lastPos = Vector3.zero;
    }

    private void Update()
    {
        // The gravity velocity grows linearly: g times the time since Build.
        Gravity.y = g * (tempTime += Time.deltaTime);
        transform.Translate(speed * Time.deltaTime);
        transform.Translate(Gravity * Time.deltaTime);

        if(lastPos != Vector3.zero)
        {
            dir = (transform.position - lastPos).normalized;
            // The angle of the last step above the horizontal, from 0 to 90 degrees; the next line
            // signs and mirrors it by the step's direction.
            attackAngle = Mathf.Atan2(Mathf.Abs(transform.position.y - lastPos.y), Mathf.Abs(transform.position.x - lastPos.x)) * Mathf.Rad2Deg;
            bullet.localEulerAngles = dir.x >= 0 ? new Vector3(attackAngle * (dir.y >= 0 ? 1 : -1) + 180f, 0) : new Vector3(-(180 - attackAngle) * (dir.y >= 0 ? -1 : 1) + 180f, 0); //从左到右的时候攻击角度 
        }
        lastPos = transform.position;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill1Explosion", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }

        if (collider.tag.Equals("Wall"))
        {
            LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill1Explosion", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }
}
