/*
 * Destroys this UI object lifeTime seconds after it is enabled, but only when there is no
 * LevelManager instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoReleaseUI : MonoBehaviour
{
    public float lifeTime = 2f;

    private void OnEnable()
    {
        StartCoroutine(AutoRelease());
    }

    private void OnDisable()
    {
        StopCoroutine(AutoRelease());
    }


    private IEnumerator AutoRelease()
    {
        yield return new WaitForSeconds(lifeTime);
        // While a LevelManager exists, the object is left in place once the wait ends.
        if (!LevelManager.Instance)
        {
            Destroy(gameObject);
        }
    }
}
