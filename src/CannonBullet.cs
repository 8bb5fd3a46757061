/*
 * Moves a turret's shot straight along its forward axis at the turret's bulletSpeed, and removes
 * it once it has covered bulletDistance or hit a vulnerable player.
 */
using UnityEngine;

public class CannonBullet : MonoBehaviour
{
    private CannonTurret cannonTurret;
    [SerializeField]
    private float bulletDistance = 8;
    [SerializeField]
    private float bulletLiveTime;
    [SerializeField]
    private GameObject effect;

    public void Build(CannonTurret _cannonTurret)
    {
        cannonTurret = _cannonTurret;
        // Lifetime is distance over speed: 8 units at speed 4 gives 2 seconds. Build must come
        // before the first Update, which reads the turret's speed.
        bulletLiveTime = bulletDistance / cannonTurret.bulletSpeed;
    }

    private void Update()
    {
        bulletLiveTime -= Time.deltaTime;
        if (bulletLiveTime <= 0)
        {
            Destroy(this.gameObject);
            return;
        }

        transform.Translate(transform.forward * Time.deltaTime * cannonTurret.bulletSpeed, Space.World);
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Against an invincible player the shot passes through and keeps flying.
        if (collider.tag.Equals("Player") && !PlayerController.curPlayer.invincible)
        {
            PlayerController.curPlayer.TakeDamage(cannonTurret.data.damage, DAMAGE_TYPE_ENUM.damage_type_normal);
            Destroy(this.gameObject);
        }
    }
}
