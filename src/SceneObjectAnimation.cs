/*
 * After a 0.1 second wait, gives every mesh child a looping ping-pong tween to y = -0.025 and
 * back, staggered by a number taken from its name.
 */
using UnityEngine;
using System.Collections;

public class SceneObjectAnimation : MonoBehaviour
{
    public AnimationCurve curve;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        PlayAnimation();
    }

    public void PlayAnimation()
    {
        foreach (MeshRenderer child in GetComponentsInChildren<MeshRenderer>())
        {
            // Each renderer's name needs at least 11 characters, with an integer at positions 8 to
            // 10; a value of 12 becomes a 1.2 second delay.
            int childNO = int.Parse(child.name.Substring(8, 3));

            TweenPosition tp = UITweener.Begin<TweenPosition>(child.gameObject, 0.8f, 0f);
            tp.from = child.transform.localPosition;
            tp.to = new Vector3(child.transform.localPosition.x, -0.025f, child.transform.localPosition.z);
            tp.delay = childNO / 10f;
            tp.tweenGroup = 1;
            tp.style = UITweener.Style.PingPong;
            tp.animationCurve = curve;
        }
    }
}
