/*
 * A projectile aimed once at the player's center when initialised, then flown in a straight line
 * in world space until it hits something or its two-second life runs out; either way it explodes
 * and removes itself.
 */
using UnityEngine;

public class Enemy3Bullet : EnemyBullet
{
    [SerializeField] Vector3 dir;
    protected Vector3 m_TargetPosition;

    public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
    {
        m_Direction = direction;
        m_Damage = damage;
        m_LiveTime = 2f;
        explosion = _explosion;

        // The target is sampled only here, so the bullet does not home in on the player.
        m_TargetPosition = PlayerController.curPlayer.center.position;

        dir = (m_TargetPosition - transform.position).normalized;

        // angle is the elevation above the horizontal in degrees (0 to 90), taken from absolute
        // deltas. The branches turn it into a Z rotation: a target up and to the right at 45 gives
        // 225, and one down and to the left at 45 gives 45.
        float angle = Mathf.Atan2(Mathf.Abs(m_TargetPosition.y - transform.position.y), Mathf.Abs(m_TargetPosition.x - transform.position.x)) * Mathf.Rad2Deg;
        if (dir.x >= 0)
            transform.localEulerAngles = new Vector3(0, 0, (angle * (dir.y >= 0 ? 1 : -1)) + 180);
        else
            transform.localEulerAngles = new Vector3(0, 0, (-(180 - angle) * (dir.y >= 0 ? -1 : 1)) + 180);
    }

    void Update()
    {
        if ((m_LiveTime -= Time.deltaTime) <= 0)
        {
            Explosion();
            DestorySelf();
            return;
        }
        // Moves along dir at moveSpeed units per second, independent of the sprite's rotation.
        transform.Translate(dir * Time.deltaTime * moveSpeed, Space.World);
    }

    protected override void OnColliderTakeDamage(Collider collider, float damage)
    {
        // Only a player who is not invincible takes damage, but any collision explodes and removes
        // the bullet.
        if (collider.tag == "Player" && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }
        Explosion();
        DestorySelf();
    }
}
