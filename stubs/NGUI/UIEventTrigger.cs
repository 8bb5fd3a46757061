// Stand-in for NGUI's UIEventTrigger: runs its onPress or onRelease delegates on the OnPress message.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();

    void OnPress(bool pressed)
    {
        if (enabled) EventDelegate.Execute(pressed ? onPress : onRelease);
    }
}
