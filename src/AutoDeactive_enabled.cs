/*
 * After delay seconds from each enable, hides the show object and then disables itself, so
 * enabling it again starts a fresh countdown.
 */
using System.Collections;
using UnityEngine;

public class AutoDeactive_enabled : MonoBehaviour
{
    public float delay = 1f;
    public GameObject show;
    private Coroutine showCoroutine;

    private void OnEnable()
    {
        showCoroutine = StartCoroutine(Show());
    }

    private void OnDisable()
    {
        StopCoroutine(showCoroutine);
    }

    private IEnumerator Show()
    {
        yield return new WaitForSeconds(delay);

        show.SetActive(false);

        enabled = false;
    }
}
