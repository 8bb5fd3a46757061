/*
 * A pooled particle effect that turns emission on when spawned. When hidden, it turns emission off
 * and returns itself to the player spawn pool half a second later. The particle systems and their
 * emission modules are cached on the first spawn only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSkill : FxBase
{
    private ParticleSystem[] skillPs;
    private ParticleSystem.EmissionModule[] emissionModules;
    
    public override void OnSpawn(params object[] param)
    {
        if (firstSpawned)
        {
            firstSpawned = false;
            skillPs = GetComponentsInChildren<ParticleSystem>();
            emissionModules = new ParticleSystem.EmissionModule[skillPs.Length];
            for (var i = 0; i < skillPs.Length; i++)
            {
                // EmissionModule is a struct that forwards to its ParticleSystem, so setting
                // enabled on the cached copy still changes the system.
                emissionModules[i] = skillPs[i].emission;
            }
        }
        for (var i = 0; i < emissionModules.Length; i++)
        {
            emissionModules[i].enabled = true;
        }

    }

    public override void OnHide()
    {
        StartCoroutine(HideDelay());
    }

    IEnumerator HideDelay()
    {
        for (var i = 0; i < emissionModules.Length; i++)
        {
            emissionModules[i].enabled = false;
        }
        // The half-second wait lets live particles fade before the object is pooled.
        yield return new WaitForSeconds(0.5f);
        PlayerController.playerSpawnPool.Despawn(transform);
    }
}
