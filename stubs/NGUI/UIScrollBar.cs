// Stand-in for NGUI's UIScrollBar: a value in 0..1 that tells its onChange delegates when set.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public static UIScrollBar current;

    public float value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public void Set(float val, bool notify)
    {
        value = Mathf.Clamp01(val);
        if (!notify) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }
}
