/*
 * Base class for enemy projectiles: it filters trigger contacts by m_LayerMask, passes the
 * bullet's damage or 0 to the OnColliderTakeDamage hook, and offers pooled despawn and explosion
 * helpers; Initialze and the hook are empty here for subclasses to fill.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [SerializeField]
    protected Enemy_Direction m_Direction = (Enemy_Direction.enemy_dir_left);
    [SerializeField]
    protected float m_Damage;
    [SerializeField]
    protected float moveSpeed;//移动速度
    [SerializeField]
    protected float m_LiveTime;
    [SerializeField]
    protected bool damageIsDone;
    public LayerMask m_LayerMask;//碰撞层
    protected string explosion;
    public EnemyAIData owner;

    public virtual void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string explosion)
    {

    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        // Bit test: an object on layer 8 passes only if bit value 256 is set in the mask.
        if (((m_LayerMask.value & (1 <<collider.gameObject.layer)) == 0))
        {
            return;
        }
        // Objects without an ITakeDamage component still reach the hook, with 0 damage.
        if (collider.gameObject.GetComponent(typeof(ITakeDamage)) != null)
        {
            OnColliderTakeDamage(collider, m_Damage);
        }
        else
        {
            OnColliderTakeDamage(collider, 0f);
        }
    }

    protected virtual void OnColliderTakeDamage(Collider collider, float damage)
    {

    }


    /// <summary>
    /// 子弹消耗完毕的那一刻销毁回对象池
    /// </summary>
    protected virtual void DestorySelf()
    {
        LevelManager.Instance.enemySpawnPool.Despawn(transform);
    }
    //子弹爆炸
    protected virtual void Explosion()
    {
        // 预制管理
        LevelManager.Instance.enemySpawnPool.Spawn(explosion).position = transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f);
    }
}
