/*
 * Disc projectile that moves along its own -right axis at 7.5 units per second. It bounces off
 * objects tagged Wall or Terrain found by a short raycast ahead, and it explodes on a
 * non-invincible player or after 4 seconds. The spawn rotation sets the starting heading, and each
 * bounce rewrites localEulerAngles.
 */
using UnityEngine;

public class Boss9Skill2 : MonoBehaviour
{
    public LayerMask layerMask;

    Vector3 origin;
    RaycastHit castHit;
    //释放时长计时器
    public float releaseTime = 4;
    float moveSpeed = 7.5f;
    float distance = 0.4f;

    private void OnEnable()
    {
        // The timer is restored here because pooled discs are reused.
        releaseTime = 4;
    }

    private void Update()
    {
        transform.Translate(-transform.right * Time.deltaTime * moveSpeed, Space.World);

        // The ray looks 0.4 units ahead along the travel direction and only hits layers in
        // layerMask, so the turn happens just before contact.
        if (Physics.Raycast(transform.position, -transform.right,out castHit, distance, layerMask.value))
        {
            TouchWallOrTerrain(castHit.collider.gameObject);
        }

        releaseTime -= Time.deltaTime;
        if (releaseTime <= 0)
        {
            LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill2Explosion", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }

    /// <summary>
    /// 碰到墙壁或者地面
    /// </summary>
    void TouchWallOrTerrain(GameObject gameObject)
    {
        //碰到墙壁或者地面
        if (gameObject.tag.Equals("Wall") || gameObject.tag.Equals("Terrain"))
        {
            ChangeDirection();
        }
    }

    //改变方向
    void ChangeDirection()
    {
        // The quadrant of the reflected direction picks the new angle: negating it flips vertical
        // motion, and 180 minus it flips horizontal motion. For example, a disc at z 45 moving
        // down-left that hits a floor with normal (0, 1) reflects to (-0.71, 0.71), the second
        // quadrant. Its angle is not in 180 to 270, so it is negated to -45, and -right becomes
        // (-0.71, 0.71), up and left.
        Vector3 testVector = Vector3.Reflect((castHit.point - transform.position).normalized, castHit.normal);
        //第一象限
        if (testVector.x >= 0 && testVector.y >= 0)
        {
            if (transform.localEulerAngles.z >= 270 && transform.localEulerAngles.z <= 360)
            {
                transform.localEulerAngles = Vector3.forward * 180 - transform.localEulerAngles;
            }
            else
            {
                transform.localEulerAngles *= -1;
            }
        }//第四象限
        else if (testVector.x >= 0 && testVector.y < 0)
        {
            if (transform.localEulerAngles.z >= 180 && transform.localEulerAngles.z <= 270)
            {
                transform.localEulerAngles *= -1;
            }
            else
            {
                transform.localEulerAngles = Vector3.forward * 180 - transform.localEulerAngles;
            }
        }//第二象限
        else if (testVector.x < 0 && testVector.y >= 0)
        {
            if (transform.localEulerAngles.z >= 180 && transform.localEulerAngles.z <= 270)
            {
                transform.localEulerAngles = Vector3.forward * 180 - transform.localEulerAngles;
            }
            else
            {
                transform.localEulerAngles *= -1;
            }
        }//第三象限
        else if (testVector.x < 0 && testVector.y < 0)
        {
            if (transform.localEulerAngles.z >= 270 && transform.localEulerAngles.z <= 360)
            {
                transform.localEulerAngles *= -1;
            }
            else
            {
                transform.localEulerAngles = Vector3.forward * 180 - transform.localEulerAngles;
            }
        }
    }

    //碰到玩家
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill2Explosion", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }
}
