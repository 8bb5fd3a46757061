/*
 * Entrance effect: it waits one second, then lowers each listed particle system's emission rate
 * from its starting value to zero. It returns itself to the enemy pool as soon as any of those
 * rates reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss5ShowUp : MonoBehaviour
{
    [SerializeField]
    private List<ParticleSystem> particles;

    /// <summary>
    /// The first list holds the running rates; the second keeps each system's full rate as the step
    /// size.
    /// </summary>
    private List<float> emissionRateOverTimes = new List<float>();
    private List<float> emissionMaxRateOverTimes = new List<float>();

    private float startTime = 1;

    private void Start()
    {
        foreach (ParticleSystem ps in particles)
        {
            emissionRateOverTimes.Add(ps.emission.rateOverTime.constantMax);
            emissionMaxRateOverTimes.Add(ps.emission.rateOverTime.constantMax);
        }
    }

    void Update()
    {
        if (startTime > 0)
        {
            startTime -= Time.deltaTime;
            return;
        }

        FadeOut();
    }

    void FadeOut()
    {
        for (int i = 0; i < particles.Count; i++)
        {
            ParticleSystem.EmissionModule emissionModule = particles[i].emission;
            // Subtracting the full rate times 2 per second empties it in 0.5 s. For example, a
            // rate of 100 drops by about 3.3 per frame at 60 fps.
            emissionRateOverTimes[i] -= emissionMaxRateOverTimes[i] * Time.deltaTime * 2;
            emissionModule.rateOverTime = emissionRateOverTimes[i];
            if (emissionRateOverTimes[i] <= 0)
            {
                LevelManager.Instance.enemySpawnPool.Despawn(transform);
            }
        }
    }
}
