/*
 * Turret that repeatedly targets the player's position and drops a RadarBullet there while the
 * player is within trigger distance. Update cycles Idle, Fire and CoolDown. Idle spawns a fire
 * effect child and plays the attack animation, Fire waits fireTime and then creates the bullet at
 * the player's current x and tempPosY, and CoolDown waits cdTime before returning to Idle. Build
 * takes no properties.
 */
using UnityEngine;

public class RadarTurret : SceneObjectBase
{
    enum ActionState
    {
        None,
        Idle,
        Fire,
        CoolDown,
    }

    [SerializeField] private float fireTime = 0.5f;
    [SerializeField] private float cdTime = 2f;

    /// <summary>
    /// None has no case in Update, so the turret does nothing until it is set to Idle, which
    /// happens on the first frame the player is out of range.
    /// </summary>
    [SerializeField] private ActionState currentActionState;
    [SerializeField] private float fireStartTime;
    [SerializeField] private float cdStartTime;

    [SerializeField] private Animator turretAnimator;

    public override void Build(params string[] properties)
    {
    }

    protected override void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            base.Update();

            if (distance <= data.triggerEnterDistance)
            {
                switch (currentActionState)
                {
                    case ActionState.Idle:
                        currentActionState = ActionState.Fire;
                        fireStartTime = Time.time;
                        gameObject.AddChild(Resources.Load<GameObject>("New/SceneObject/RadarTurretFire"));
                        turretAnimator.SetTrigger("attack");
                        break;
                    case ActionState.Fire:
                        // The bullet spawns where the player is once the fireTime delay ends, not
                        // where they stood when Fire began. With the defaults that gives 0.5 s of
                        // warning, then 2 s of cooldown.
                        if (Time.time - fireStartTime >= fireTime)
                        {
                            GameAudioManager.PlayBGM("turret_radar");
                            Instantiate(Resources.Load<GameObject>("New/SceneObject/RadarBullet"),
                                    new Vector3(PlayerController.curPlayer.transform.position.x, PlayerController.curPlayer.tempPosY,0),
                                    Quaternion.identity)
                                .GetComponent<RadarBullet>().Fire(this.GetComponent<RadarTurret>());
                            currentActionState = ActionState.CoolDown;
                            cdStartTime = Time.time;
                        }

                        break;
                    case ActionState.CoolDown:
                        if (Time.time - cdStartTime >= cdTime)
                        {
                            currentActionState = ActionState.Idle;
                        }

                        break;
                }
            }
            else
            {
                // Leaving range cancels any wind-up or cooldown, so re-entering starts a fresh
                // cycle with a new fire effect.
                currentActionState = ActionState.Idle;
            }
        }
    }
}
