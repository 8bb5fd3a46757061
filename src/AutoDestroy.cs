/*
 * Destroys its own GameObject delayTime seconds after each time it is enabled.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float delayTime;

    private void OnEnable()
    {
        Destroy(gameObject, delayTime);
    }
}
