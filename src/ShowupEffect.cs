/*
 * Offers three separate calls that each reveal one stage of an appearance effect. ShowupEffect
 * turns on the dirt tween and its AutoDestroy, which schedules the dirt object's destruction.
 */
using UnityEngine;

public class ShowUpEffect : MonoBehaviour
{
    public TweenScale dirt;
    public GameObject suprise;
    public GameObject rock;

    public void Warning()
    {
        suprise.SetActive(true);
    }

    public void ShowupEffect()
    {
        dirt.enabled = true;
        dirt.GetComponent<AutoDestroy>().enabled = true;
    }

    public void ShowRock()
    {
        rock.SetActive(true);
    }
}
