/*
 * Replays a group of effects on a fixed cycle. Start collects every UITweener, AutoActive_enabled
 * and AutoDeactive_enabled component on the obj objects. Update then keeps exactly one Restart
 * coroutine pending, and each one waits Time seconds before replaying them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestartTween : MonoBehaviour
{
    /// <summary>
    /// Inside this class the name Time refers to this field, so the engine clock would have to be
    /// written UnityEngine.Time.
    /// </summary>
    public float Time = 2f;
    public GameObject[] obj;
    public List<UITweener> Tween = new List<UITweener>();
    public List<AutoActive_enabled> Active = new List<AutoActive_enabled>();
    public List<AutoDeactive_enabled> Deactive = new List<AutoDeactive_enabled>();
    private bool readyToRestart = true;

    private void Start()
    {
        // Found components are appended to whatever the inspector already put in the lists, so an
        // entry listed there and also found here is processed twice.
        for (var a = 0; a < obj.Length; a++)
        {
            var tempArr = obj[a].GetComponents<UITweener>();

            for (var b = 0; b < tempArr.Length; b++) Tween.Add(tempArr[b]);
        }

        for (var a = 0; a < obj.Length; a++)
        {
            var tempArr = obj[a].GetComponents<AutoActive_enabled>();

            for (var b = 0; b < tempArr.Length; b++) Active.Add(tempArr[b]);
        }

        for (var a = 0; a < obj.Length; a++)
        {
            var tempArr = obj[a].GetComponents<AutoDeactive_enabled>();

            for (var b = 0; b < tempArr.Length; b++) Deactive.Add(tempArr[b]);
        }
    }

    private void Update()
    {
        // Clearing the flag keeps Update from starting another coroutine every frame until the
        // running one sets it back.
        if (readyToRestart)
        {
            StartCoroutine(Restart());
            readyToRestart = false;
        }
    }

    /// <summary>
    /// Every Time seconds, rewinds and replays all collected tweens and re-enables the auto show
    /// and hide components. Setting readyToRestart back lets Update schedule the next round.
    /// </summary>
    private IEnumerator Restart()
    {
        yield return new WaitForSeconds(Time);

        for (var i = 0; i < Tween.Count; i++)
        {
            Tween[i].ResetToBeginning();
            Tween[i].PlayForward();
        }

        for (var i = 0; i < Active.Count; i++) Active[i].enabled = true;
        // Re-enabling an AutoDeactive_enabled runs its OnEnable, which starts a new countdown to
        // hide its target.
        for (var i = 0; i < Deactive.Count; i++) Deactive[i].enabled = true;

        readyToRestart = true;
    }
}
