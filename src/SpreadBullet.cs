/*
 * A spread-turret bullet. Build starts its flight tween and an auto-destroy of the same length.
 * Hitting the player, terrain or a wall turns off its collider and destroys it, and a player hit
 * also deals the turret's damage.
 */
using UnityEngine;

public class SpreadBullet : MonoBehaviour
{
    [SerializeField]
    private BoxCollider curCollider;
    [SerializeField]
    private TweenPosition tp;
    [SerializeField]
    private AutoDestroy ad;

    private SpreadTurret spreadTurret;

    public void Build(SpreadTurret _spreadTurret,float _bulletSpeed)
    {
        this.spreadTurret = _spreadTurret;
        tp.duration = _bulletSpeed;
        tp.PlayForward();
        ad.delayTime = _bulletSpeed;
        ad.enabled = true;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") || collider.tag.Equals("Terrain") || collider.tag.Equals("Wall"))
        {
            // Destroy only takes effect at the end of the frame, so turning off the collider first
            // stops a second overlap from dealing damage again.
            curCollider.enabled = false;
            if (collider.tag.Equals("Player"))
            {
                PlayerController.curPlayer.TakeDamage(spreadTurret.data.damage, DAMAGE_TYPE_ENUM.damage_type_normal);
            }
            Destroy(gameObject);
        }
    }
}
