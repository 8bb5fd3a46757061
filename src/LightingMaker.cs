/*
 * Turret that cycles through ready, fire and cooldown while the player is within trigger distance,
 * and spawns a Lighting strike on each fire. Ready shows the lighting indicator for readyTime,
 * then hides it and calls ShowLighting with the data damage and the turret's own y. The state
 * stays Fire until the strike's callback moves it to CoolDown. After cdTime it returns to Ready.
 */
using UnityEngine;
public class LightingMaker : SceneObjectBase
{
    enum ActionState
    {
        None,
        Idle,
        Ready,
        Fire,
        CoolDown
    }

    [SerializeField]private ActionState currentActionState;
    [SerializeField]
    private float readyTime = 1f;
    [SerializeField]
    private float cdTime = 2f;
    [SerializeField]
    private GameObject lighting;
    [SerializeField]
    private float readyStartTime;
    [SerializeField]
    private float fireStartTime;
    [SerializeField]
    private float cdStartTime;

    protected override void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            // Leaving range resets the cycle to Idle.
            base.Update();
            if (distance <= data.triggerEnterDistance)
            {
                switch (currentActionState)
                {
                    // Idle is the entry point, and None matches no case, so a turret starting in
                    // None begins cycling only after leaving range sets it to Idle.
                    case ActionState.Idle:
                        currentActionState = ActionState.Ready;
                        readyStartTime = Time.time;
                        break;
                    case ActionState.Ready:
                        // The indicator is re-activated on every Ready frame until the ready time
                        // runs out.
                        NGUITools.SetActive(lighting, true);
                        if (Time.time - readyStartTime >= readyTime)
                        {
                            currentActionState = ActionState.Fire;
                            NGUITools.SetActive(lighting, false);
                            fireStartTime = Time.time;
                            // The callback runs from the strike's own Update, so cooldown starts
                            // when the strike ends: with the defaults of a 3-second strike and a
                            // 2-second cooldown, Ready returns about 5 seconds after firing.
                            Lighting.ShowLighting(data.damage, fireStartTime,() =>
                            {
                                currentActionState = ActionState.CoolDown;
                                cdStartTime = Time.time;
                            },transform.position.y);
                        }
                        break;
                    case ActionState.Fire:
                        // Fire does nothing itself; only the strike's callback or leaving range
                        // changes this state.
                        break;
                    case ActionState.CoolDown:
                        if (Time.time - cdStartTime >= cdTime)
                        {
                            currentActionState = ActionState.Ready;
                            readyStartTime = Time.time;
                        }
                        break;
                }
            }
            else
            {
                currentActionState = ActionState.Idle;
            }
        }
    }
}
