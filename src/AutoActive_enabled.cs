using System.Collections;
using UnityEngine;

public class AutoActive_enabled : MonoBehaviour
{
    public float delay = 1f;
    public GameObject show;

    private void OnEnable()
    {
        StartCoroutine(Show());
    }

    /// <summary>
    /// After delay seconds, shows show and disables this component, so enabling it again restarts
    /// the countdown.
    /// </summary>
    private IEnumerator Show()
    {
        yield return new WaitForSeconds(delay);

        show.SetActive(true);

        enabled = false;
    }
}
