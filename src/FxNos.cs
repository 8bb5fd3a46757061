/*
 * Effect whose particle systems loop while it is shown and then finish naturally when hidden. The
 * first spawn caches each child system's main module, and every spawn turns looping on. OnHide
 * turns looping off, waits half a second, and returns the effect to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FxNos : FxBase
{
    private ParticleSystem[] nosPs;
    private ParticleSystem.MainModule[] mainModules;

    public override void OnSpawn(params object[] param)
    {
        base.OnSpawn(param);
        // firstSpawned stays false after reuse, so the children are searched only once per
        // instance.
        if (firstSpawned)
        {
            firstSpawned = false;
            nosPs = GetComponentsInChildren<ParticleSystem>();
            mainModules = new ParticleSystem.MainModule[nosPs.Length];
            for (int i = 0; i < nosPs.Length; i++)
            {
                // A MainModule is a handle to its particle system, so setting loop on the cached
                // copy changes the system itself.
                mainModules[i] = nosPs[i].main;
            }
        }

        for (int i = 0; i < mainModules.Length; i++)
        {
            mainModules[i].loop = true;
        }
    }

    public override void OnHide()
    {
        StartCoroutine(HideDelay());
    }

    private IEnumerator HideDelay()
    {
        for (int i = 0; i < mainModules.Length; i++)
        {
            mainModules[i].loop = false;
        }
        // Particles already emitted get half a second to play out before the object goes back to
        // the pool.
        yield return new WaitForSeconds(0.5f);
        Singleton<FxManager>.Get().RemoveFx(this, true, EntityType.Fx);
    }
}
