/*
 * Shakes this object once in the X-Y plane after Delay seconds, for about DurTime seconds, with
 * the shake fading over time.
 */
using System.Collections;
using UnityEngine;

public class autoshake : MonoBehaviour
{
    public float Delay;
    public float PowerX;
    public float PowerY;
    public float DurTime;
    private bool needShake = true;
    private float RangeX;
    private float RangeY;
    private float startTime;

    private void Start()
    {
        startTime = Time.time;
    }

    private void Update()
    {
        // needShake is never set back, so the shake runs once.
        if (needShake)
        {
            StartCoroutine(shake());
            needShake = false;
        }
    }

    private IEnumerator shake()
    {
        yield return new WaitForSeconds(Delay);

        for (var i = 0; i < Mathf.Round(DurTime * 10);
            i++)
        {
            // Amplitude scales with the time left, counted from Start and so including the delay.
            // With PowerX 2, DurTime 1 and no delay, the first step falls in [-1,1] and the step
            // at 0.9 s in about [-0.1,0.1].
            RangeX = Random.Range(PowerX * -1 / 2, PowerX / 2) * (DurTime - (Time.time - startTime));
            RangeY = Random.Range(PowerY * -1 / 2, PowerY / 2) * (DurTime - (Time.time - startTime));
            // The position is replaced rather than offset and is finally set to zero, so any other
            // local position is lost.
            transform.localPosition = new Vector3(RangeX, RangeY, 0);
            yield return new WaitForSeconds(0.1f);
        }

        transform.localPosition = Vector3.zero;
    }
}
