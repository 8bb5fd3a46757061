/*
 * A straight shot aimed at the player's center as it was at Initialze. It stores a unit direction
 * and turns its Z angle to match. It then moves that way at moveSpeed until its 2 seconds run out
 * and it explodes. Any collision explodes it earlier.
 */
using UnityEngine;

public class Enemy12Bullet : EnemyBullet
{
    [SerializeField]
    private Vector3 dir;

    protected Vector3 m_TargetPosition;


    public override void Initialze(Enemy_Direction direction, float damage, Vector3 eulerAngles, string _explosion)
    {
        m_Direction = direction;

        m_Damage = damage;

        m_LiveTime = 2f;
        explosion = _explosion;

        m_TargetPosition = PlayerController.curPlayer.center.position;

        dir = (m_TargetPosition - transform.position).normalized;

        // Atan2 of the absolute gaps gives an angle between 0 and 90 degrees once 57.29578
        // converts radians to degrees. The branches below set the sign and offset. Example: a
        // target up and right at 45 degrees gives Z = 45 + 180 = 225.
        float rotateAngle = Mathf.Atan2(Mathf.Abs(m_TargetPosition.y - transform.position.y), Mathf.Abs(m_TargetPosition.x - transform.position.x)) * 57.29578f;

        if (dir.x >= 0f)
        {
            this.transform.localEulerAngles = new Vector3(0f, 0f, rotateAngle * (dir.y >= 0f ? 1 : -1) + 180f);
        }
        else
        {
            this.transform.localEulerAngles = new Vector3(0f, 0f, -(180f - rotateAngle) * (dir.y >= 0 ? -1 : 1) + 180f);
        }

    }

    void Update()
    {

        if ((m_LiveTime -= Time.deltaTime) <= 0f)
        {
            Explosion();
            DestorySelf();
            return;
        }

        transform.Translate(dir * Time.deltaTime * moveSpeed, Space.World);
    }

    protected override void OnColliderTakeDamage(Collider collider, float damage)
    {
        if (collider.tag == "Player" && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(damage, DAMAGE_TYPE_ENUM.damage_type_normal);
        }

        // Any collision ends the bullet, whether or not it hit the player.
        Explosion();
        DestorySelf();
    
    }

}
