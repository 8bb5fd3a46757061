/*
 * Damages the current player along a raycast from a laser turret's beam, but only inside a timed
 * window after the beam was enabled. OnEnable records the start time. Each frame while the elapsed
 * time lies between the turret data's damage delay and total time, Update casts along the
 * transform's up axis against the Player layer only. A hit moves the effect object to the hit
 * point and, once the cooldown has passed, applies damage. A miss, leaving the window or disabling
 * the object calls Reset.
 */
using UnityEngine;

public class LaserBullet : MonoBehaviour
{
    [SerializeField] private LaserTurret laserTurret;
    [SerializeField] private GameObject rayCastPoint;
    float distance;
    LayerMask mask;
    Vector3 origin;
    RaycastHit castHit;
    [SerializeField] private float damageStartTime;
    [SerializeField] private float startTime;
    [SerializeField] private GameObject effect;
    ParticleAutoDestroy pad;

    private void Start()
    {
        // Ray length scales with the beam's vertical scale: a localScale.y of 2 gives 9 units.
        distance = 4.5f*transform.localScale.y;
        int playerLayer = LayerMask.NameToLayer("Player");
        // Only the Player layer's bit is set, so the raycast ignores every other layer.
        mask = (1 << playerLayer);
        // The origin is read once here, so moving the ray-cast point afterwards does not move the
        // ray.
        origin = rayCastPoint.transform.position;
        GameAudioManager.PlayBGM("turret_laser");
    }

    private void Update()
    {
        if (Time.time - startTime >= laserTurret.data.damageDelayTime &&
            Time.time - startTime <= laserTurret.data.damageTotalTime)
        {
            if (Physics.Raycast(origin, transform.up, out castHit, distance, mask.value))
            {
                if (effect != null)
                {
                    effect.transform.localPosition = castHit.point;
                }
                // Zero means no hit has landed since the last reset, so the first hit damages at
                // once and later hits wait damageCDTime seconds.
                if (damageStartTime == 0 || Time.time - damageStartTime >= laserTurret.data.damageCDTime)
                {
                    // The effect is created on the first damaging hit, then repositioned on every
                    // hit frame until a reset drops the reference.
                    if (effect == null)
                    {
                        effect = NGUITools.AddChild(LevelManager.effectroot, Resources.Load<GameObject>("New/Effect/InGame/Effect_LaserAttack"));
                        pad = effect.GetComponent<ParticleAutoDestroy>();
                    }
                    PlayerController.curPlayer.TakeDamage(laserTurret.data.damage, DAMAGE_TYPE_ENUM.damage_type_normal);
                    damageStartTime = Time.time;
                }
            }
            else
            {
                Reset();
            }
        }
        else
        {
            Reset();
        }
    }

    void OnEnable()
    {
        // OnDisable clears startTime, so each enable starts a fresh timing window.
        if (startTime == 0)
        {
            startTime = Time.time;
        }
    }

    void OnDisable()
    {
        startTime = 0;
        Reset();
    }

    void Reset()
    {
        damageStartTime = 0;
        if (effect != null)
        {
            effect = null;
        }
        if (pad != null)
        {
            pad.DestroyParticle();
            pad = null;
        }
    }
}
