// Stand-in for NGUI's UIScrollBar: setting it tells its onChange delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public void Set(float val, bool notify)
    {
        if (notify) EventDelegate.Execute(onChange);
    }
}
