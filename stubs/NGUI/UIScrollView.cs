// Stand-in for NGUI's UIScrollView: follows the scroll bar that calls OnScrollBar.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public float scrollAmount;

    public void OnScrollBar()
    {
        if (UIScrollBar.current != null) scrollAmount = UIScrollBar.current.value;
    }
}
