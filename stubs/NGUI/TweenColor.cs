// Stand-in for NGUI's TweenColor: blends the object's widget colour from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.LerpUnclamped(from, to, factor);
    }
}
