// Stand-in for NGUI's UICamera: where the last touch or click was, in screen pixels.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static Vector2 last;

    public static Vector2 lastEventPosition
    {
        get
        {
            if (Input.touchCount > 0) last = Input.GetTouch(0).position;
            else if (Input.GetMouseButton(0)) last = Input.mousePosition;
            return last;
        }
        set { last = value; }
    }
}
