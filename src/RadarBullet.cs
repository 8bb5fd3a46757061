/*
 * A radar strike: when FireCallBack runs, it enables its box collider and deals the owning
 * RadarTurret's damage to the player if the player's position lies inside the collider bounds.
 * Fire must be called first to set the turret.
 */
using UnityEngine;

public class RadarBullet : MonoBehaviour
{
    private RadarTurret radarTurret;

    [SerializeField] private BoxCollider curBoxcollder;
    /// <summary>
    /// Limits each bullet to at most one hit, even if FireCallBack runs more than once.
    /// </summary>
    private bool damageIsDone;

    public void Fire(RadarTurret _radarTurret)
    {
        radarTurret = _radarTurret;
    }

    public void FireCallBack()
    {
        curBoxcollder.enabled = true;
        if (curBoxcollder.bounds.Contains(PlayerController.curPlayer.transform.position) && !damageIsDone)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(radarTurret.data.damage,DAMAGE_TYPE_ENUM.damage_type_normal);
        }
    }
}
