/*
 * Damage zone that is attached to the boss for 4 seconds and hurts a non-invincible player inside
 * it at most once every 0.15 seconds.
 */
using UnityEngine;

public class Boss9Skill4 : MonoBehaviour
{
    public Transform childLight;
    //上一次受击时的时间
    float damageTime;
    //受击的cd时间
    float damageCDTime = 0.15f;
    float releaseTime = 4;

    public void Build(Transform parent, Boss_Direction_Enum direction)
    {
        // The light sits 0.31 units along x, opposite the sign of the direction's int value.
        childLight.localPosition = new Vector3(-(int)direction * 0.31f, 0.76f, 0.126f);

        //设置父物体
        transform.parent = parent;
        //设置位置
        transform.localPosition = Vector3.zero;
        releaseTime = 4;
    }

    private void Update()
    {
        if (releaseTime > 0)
        {
            releaseTime -= Time.deltaTime;
            if (releaseTime <= 0)
            {
                //解除父物体
                transform.parent = LevelManager.Instance.enemySpawnPool.transform;
                LevelManager.Instance.enemySpawnPool.Despawn(transform);
            }
        }
    }

    private void OnTriggerStay(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            //超过设置cd时间，则重新受伤
            if (Time.time - damageTime >= damageCDTime)
            {
                PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
                damageTime = Time.time;
            }
        }
    }
}
