// Stand-in for NGUI's UICamera: where the last touch or click was, in screen pixels.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static Vector2 mLast;

    public static Vector2 lastEventPosition
    {
        get
        {
            if (Input.touchCount > 0) mLast = Input.GetTouch(0).position;
            else if (Input.GetMouseButton(0)) mLast = Input.mousePosition;
            return mLast;
        }
        set { mLast = value; }
    }
}
