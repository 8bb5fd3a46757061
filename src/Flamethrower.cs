/*
 * Runs a flamethrower trap as a timed state machine that advances once per frame while the current
 * player is within the trigger distance. Idle switches on the ready particles. After readyTime it
 * swaps them for the fire particles, and triggerTime into firing it enables the damage collider.
 * After fireTime it shuts off the fire particles and the collider, then waits cdTime before
 * looping back to Ready. Leaving range at any point resets to Idle and turns off every emitter and
 * the collider.
 */
using UnityEngine;

public class Flamethrower : SceneObjectBase
{
    [SerializeField]
    private Transform flamethrowerReady;
    [SerializeField]
    private Transform flamethrowerFire;
    [SerializeField]
    private BoxCollider flamethrowerFireTrigger;

    /// <summary>
    /// Filled in Start from every ParticleSystem under flamethrowerReady and flamethrowerFire, so
    /// each group's emission can be toggled together.
    /// </summary>
    private ParticleSystem[] flamethrowerReadys;
    private ParticleSystem[] flamethrowerFires;

    /// <summary>
    /// Phase lengths in seconds; triggerTime counts from the start of Fire, so with the defaults
    /// the collider comes on 0.25 s into a 2 s burst.
    /// </summary>
    [SerializeField]
    private float readyTime = 1f;
    [SerializeField]
    private float triggerTime = 0.25f;
    [SerializeField]
    private float fireTime = 2f;
    [SerializeField]
    private float cdTime = 2f;

    [SerializeField]
    private ActionState currentActionState;
    [SerializeField]
    private float readyStartTime;
    [SerializeField]
    private float triggerStartTime;
    [SerializeField]
    private float fireStartTime;
    [SerializeField]
    private float cdStartTime;

    protected override void Start()
    {
        base.Start();
        currentActionState = ActionState.Idle;
        // Start runs before the first Update, so both arrays are filled before any state toggles
        // them.
        flamethrowerReadys = flamethrowerReady.GetComponentsInChildren<ParticleSystem>();
        flamethrowerFires = flamethrowerFire.GetComponentsInChildren<ParticleSystem>();
    }

    protected override void Update()
    {
        // While no player exists, nothing advances, including base.Update, and the state and
        // particles stay as they were.
        if (PlayerController.curPlayer != null)
        {
            base.Update();

            // 锁定玩家
            if (distance <= data.triggerEnterDistance)
            {
                switch (currentActionState)
                {
                    // Idle lasts a single frame once the player is in range: it starts the ready
                    // particles and stamps readyStartTime.
                    case ActionState.Idle:
                        currentActionState = ActionState.Ready;
                        // 开启粒子
                        foreach (var ps in flamethrowerReadys)
                        {
                            var emission = ps.emission;
                            emission.enabled = true;
                        }
                        readyStartTime = Time.time;
                        break;
                    case ActionState.Ready:
                        if (Time.time - readyStartTime >= readyTime)
                        {
                            currentActionState = ActionState.Fire;
                            // 关闭准备粒子 开启喷射粒子
                            foreach (var ps in flamethrowerReadys)
                            {
                                var emission = ps.emission;
                                emission.enabled = false;
                            }
                            foreach (var ps in flamethrowerFires)
                            {
                                var emission = ps.emission;
                                emission.enabled = true;
                            }
                            // Both stamps are taken together, so triggerTime and fireTime are
                            // measured from the same moment.
                            triggerStartTime = Time.time;
                            fireStartTime = Time.time;
                        }
                        break;
                    case ActionState.Fire:
                        // This check repeats on every Fire frame, so the collider is re-enabled
                        // each frame after the delay until the burst ends.
                        if (Time.time - triggerStartTime >= triggerTime)
                        {
                            // 火焰喷射碰撞盒子
                            flamethrowerFireTrigger.enabled = true;
                        }
                        if (Time.time - fireStartTime >= fireTime)
                        {
                            currentActionState = ActionState.CoolDown;
                            // 关闭粒子
                            foreach (var ps in flamethrowerFires)
                            {
                                var emission = ps.emission;
                                emission.enabled = false;
                            }
                            cdStartTime = Time.time;
                            flamethrowerFireTrigger.enabled = false;
                        }
                        break;
                    case ActionState.CoolDown:
                        if (Time.time - cdStartTime >= cdTime)
                        {
                            // Cooldown returns to Ready rather than Idle, so a player who stays in
                            // range sees repeated cycles of 1 + 2 + 2 = 5 s with the defaults,
                            // plus frame rounding.
                            currentActionState = ActionState.Ready;
                            foreach (var ps in flamethrowerReadys)
                            {
                                var emission = ps.emission;
                                emission.enabled = true;
                            }
                            readyStartTime = Time.time;
                        }
                        break;
                }
            }
            // 解除锁定玩家
            else
            {
                // Leaving range stops the particles and disables the fire collider.
                currentActionState = ActionState.Idle;
                flamethrowerFireTrigger.enabled = false;
                foreach (var ps in flamethrowerReadys)
                {
                    var emission = ps.emission;
                    emission.enabled = false;
                }
                foreach (var ps in flamethrowerFires)
                {
                    var emission = ps.emission;
                    emission.enabled = false;
                }
            }
        }
    }

    private enum ActionState
    {
        /// <summary>
        /// None is not assigned anywhere in this class; Start sets Idle.
        /// </summary>
        None,
        Idle,
        Ready,
        Fire,
        CoolDown
    }
}
