/*
 * Dispatches raw touches to on-screen controls. Each frame it raycasts from the UI camera at up to
 * two touches. It calls select on any hit UI_GameBase tagged "UIUI", passing the touch scaled to
 * the UI Root's manual resolution. Every listed item that was not hit gets unselect, and with no
 * touches every item is unselected. UI_ColliderSize is a serializable width and height pair.
 */
using System;
using UnityEngine;

public class UI_Container : MonoBehaviour
{
    public static float fitWidth;
    public static float fitHeight;

    private LayerMask m_layer;

    private Camera m_Camera;

    public LayerMask MLayer
    {
        get
        {
            // Recomputed on every read from the "UI" layer name.
            m_layer = LayerMask.GetMask("UI");
            return m_layer;
        }
    }

    public Camera MCamera
    {
        get
        {
            // Cached after the first lookup of the 2DCamera under UI Root.
            if (m_Camera == null)
            {
                m_Camera = GameObject.Find("UI Root/2DCamera").GetComponent<Camera>();
            }

            return m_Camera;
        }
    }


    public UI_GameBase[] items;

    /// <summary>
    /// Stores the root's manual size in statics shared by every instance and by
    /// ConvertToWindowPoint; the last container to wake sets them.
    /// </summary>
    private void Awake()
    {
        var root = GameObject.Find("UI Root").GetComponent<UIRoot>();
        fitWidth = root.manualWidth;
        fitHeight = root.manualHeight;
    }

    void Update()
    {
        {
            int touchCount = Input.touchCount;
            // Only the first two touches are handled, and any further touches are ignored. The
            // flag passed along is true when a touch moved this frame.
            if (touchCount == 1)
            {
                foreachClickOne(Input.GetTouch(0).phase == TouchPhase.Moved, Input.GetTouch(0).position);
            }
            else if (touchCount >= 2)
            {
                foreachClickTwo(Input.GetTouch(0).position, Input.GetTouch(1).position,
                    Input.GetTouch(0).phase == TouchPhase.Moved, Input.GetTouch(1).phase == TouchPhase.Moved);
            }
            else if (touchCount == 0)
            {
                foreach (var item in items)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    item.unselect(Vector2.zero);
                }
            }
        }
    }


    void foreachClickOne(bool isPhase, Vector2 point)
    {
        Vector2 point1 = ConvertToWindowPoint(point);

        UI_GameBase nd1 = null;
        RaycastHit hit;
        // The raycast uses the raw screen position, while select receives the converted point.
        if (Physics.Raycast(MCamera.ScreenPointToRay(point), out hit))
        {
            if (hit.collider.tag == "UIUI")
            {
                nd1 = hit.collider.gameObject.GetComponent<UI_GameBase>();
                if (nd1 != null)
                {
                    nd1.select(isPhase, point1);
                }
            }
        }

        for (int i = 0; i < items.Length; i++)
        {
            var item = items[i];
            if (item == null)
            {
                continue;
            }

            // Every item except the one hit is unselected. Items are compared by reference, so a
            // hit control that is not in items leaves all items unselected.
            if (nd1 == null)
            {
                item.unselect(point1);
            }
            else if (nd1 != item)
            {
                item.unselect(point1);
            }
        }
    }

    void foreachClickTwo(Vector2 point1, Vector2 point2, bool isPhase1, bool isPhase2)
    {
        Vector2 p1 = ConvertToWindowPoint(point1);

        Vector2 p2 = ConvertToWindowPoint(point2);

        UI_GameBase nd1 = null;
        UI_GameBase nd2 = null;


        RaycastHit hit;
        if (Physics.Raycast(MCamera.ScreenPointToRay(point1), out hit))
        {
            if (hit.collider.tag == "UIUI")
            {
                nd1 = hit.collider.gameObject.GetComponent<UI_GameBase>();
                if (nd1 != null)
                {
                    nd1.select(isPhase1, p1);
                }
            }
        }

        RaycastHit hit2;
        if (Physics.Raycast(MCamera.ScreenPointToRay(point2), out hit2))
        {
            if (hit2.collider.tag == "UIUI")
            {
                nd2 = hit2.collider.gameObject.GetComponent<UI_GameBase>();
                if (nd2 != null)
                {
                    nd2.select(isPhase2, p2);
                }
            }
        }

        for (int i = 0; i < items.Length; i++)
        {
            var item = items[i];
            if (item == null)
            {
                continue;
            }

            // Items hit by neither touch are unselected. In this method unselect receives the
            // first touch's raw screen position rather than the converted one.
            if (nd1 == null && nd2 == null)
            {
                item.unselect(point1);
            }
            else if (nd1 != null && nd2 == null)
            {
                if (nd1 != item)
                {
                    item.unselect(point1);
                }
            }
            else if (nd2 != null && nd1 == null)
            {
                if (nd2 != item)
                {
                    item.unselect(point1);
                }
            }
            else if (nd2 != null && nd1 != null)
            {
                if (nd2 != item && nd1 != item)
                {
                    item.unselect(point1);
                }
            }
        }
    }

    /// <summary>
    /// Scales a screen position into UI Root units: on a 1920x1080 screen with a 1280x720 manual
    /// size, (960, 540) becomes (640, 360).
    /// </summary>
    public static Vector2 ConvertToWindowPoint(Vector2 v2)
    {
        float x = (v2.x / GetWidth()) * fitWidth;
        float y = (v2.y / GetHeight()) * fitHeight;
        return new Vector2(x, y);
    }

    public static int GetWidth()
    {
        return Screen.width;
    }

    public static int GetHeight()
    {
        return Screen.height;
    }
}

/// <summary>
/// Serializable lets Unity save the width and height with the object that holds this class.
/// </summary>
[Serializable]
public class UI_ColliderSize
{
    public float width;
    public float height;

    public UI_ColliderSize(float width, float height)
    {
        this.width = width;
        this.height = height;
    }
}
