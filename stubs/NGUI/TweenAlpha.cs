// Stand-in for NGUI's TweenAlpha: fades the object's widget (or else its panel).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float a = Mathf.LerpUnclamped(from, to, factor);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = a;
        else
        {
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.alpha = a;
        }
    }
}
