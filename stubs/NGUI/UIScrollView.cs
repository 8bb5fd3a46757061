// Stand-in for NGUI's UIScrollView: the scroll bar calls OnScrollBar; nothing is drawn, so it does nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void OnScrollBar()
    {
    }
}
