/*
 * Animates the attached Light for half a second after each enable, then holds its intensity at
 * zero.
 */
using UnityEngine;

public class AutoLight : MonoBehaviour
{
    public float IntensityMAX = 8f;
    public float IntensityMIN;
    public float speed;
    private readonly float time = 0.5f;
    private float startTime;
    private Light autoLight;

    private void OnEnable()
    {
        if (!autoLight) autoLight = GetComponent<Light>();

        autoLight.intensity = 8f;

        startTime = Time.time;
    }

    private void Update()
    {
        // Inside the window, intensity swings sinusoidally between IntensityMIN and IntensityMAX
        // with a period of speed seconds; with speed 0.25 the half-second window covers two full
        // cycles.
        if (Time.time - startTime <= time)
            autoLight.intensity = IntensityMIN +
                                  (1 + Mathf.Sin(Time.time / speed * Mathf.PI * 2f)) * 0.5f *
                                  (IntensityMAX - IntensityMIN);
        else
            autoLight.intensity = 0;
    }
}
