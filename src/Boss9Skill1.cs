/*
 * Bomb thrown by the boss that explodes when it touches a non-invincible player, dealing the
 * boss's AttackDamage, or when its 3-second timer runs out. Either way it shakes the camera,
 * spawns an explosion and returns itself to the enemy pool.
 */
using UnityEngine;

public class Boss9Skill1 : MonoBehaviour
{
    public Rigidbody curRigidbody;
    //释放时长计时器
    public float releaseTime = 3;

    public void Build(Boss_Direction_Enum direction)
    {
        // Timer and velocity are reset because pooled bombs are reused. The impulse is (10 ×
        // direction as int, 10), so the horizontal sign follows the enum's numeric value.
        releaseTime = 3;
        curRigidbody.velocity = Vector3.zero;
        curRigidbody.AddForce(new Vector3(10 * (int)direction, 10), ForceMode.Impulse);
    }

    private void Update()
    {
        releaseTime -= Time.deltaTime;
        //定时器小于0也释放
        if (releaseTime <= 0)
        {
            LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill1Explosion", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
            PlayerController.curPlayer.TakeDamage(LevelManager.Instance.boss.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
            LevelManager.Instance.enemySpawnPool.Spawn("Boss9Skill1Explosion", transform.position, Quaternion.identity);
            LevelManager.Instance.enemySpawnPool.Despawn(transform);
        }
    }
}
