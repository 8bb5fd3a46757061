/*
 * Grows particle start sizes during the first 2 s after the object is enabled, and zeroes them
 * when it is disabled.
 */
using UnityEngine;


public class BulletParticleResize : MonoBehaviour
{
    public ParticleSystem[] particles;

    public float[] particleMaxSize;

    float startTime;
    void OnEnable()
    {
        startTime = Time.time;
    }
    void Update()
    {
        Resize();
    }

    private void Resize()
    {
        if (Time.time - startTime <= 2)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                var mainModule = particles[i].main;
                // Adds half the maximum per second, so starting from the zero set in OnDisable it
                // reaches about the maximum at 2 s.
                mainModule.startSizeMultiplier += Time.deltaTime*particleMaxSize[i]/2;
            }
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            var mainModule = particles[i].main;
            mainModule.startSizeMultiplier =0;
        }
    }
}
