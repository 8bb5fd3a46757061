/*
 * Holds what the touch widgets share: the callback delegates that subclasses fire, lazily cached
 * BoxCollider and UIWidget lookups, a snapshot of the collider size, and select/unselect hooks.
 * The hooks do nothing here and are overridden by each widget.
 */
using UnityEngine;

public class UI_GameBase : MonoBehaviour {

    
    public delegate void onClick(Vector2 localPosition);
    public onClick m_click;
    public delegate void onSlide(Vector2 localPosition,float weight);
    public onSlide m_slide;
    public delegate void onHover(Vector2 localPosition, float weight);
    public onHover m_hover;

    public delegate void onPress(Vector2 localPosition, int type);
    public onPress m_press;
    public delegate void onDoubleClick(Vector2 localPosition);
    public onDoubleClick m_douleClick;
    public delegate void onPressTwo(Vector2 localPosition,Vector3 xiangdui, int type);
    public onPressTwo m_pressTwo;
    
    protected BoxCollider m_collidr;
    public BoxCollider MCollider {
        get {
            if (m_collidr == null) {
                m_collidr = GetComponent<BoxCollider>();
            }
            return m_collidr;
        }
    }

    protected UIWidget m_widget;
    public UIWidget MWidget {
        get {
            if (m_widget == null) {
                m_widget = GetComponent<UIWidget>();
            }
            return m_widget;
        }
    }
    
    protected UI_ColliderSize size;
    protected void init() {
        // Snapshot only: later changes to the collider do not update size.
        size = new UI_ColliderSize(MCollider.size.x, MCollider.size.y);
    }

    public static UI_ColliderSize getWindowSize() {
        UIRoot uiroot = GameObject.Find("UI Root").GetComponent<UIRoot>();
        if (uiroot != null) {
            // Scales the screen to the UIRoot's activeHeight. With activeHeight 720 on a 1920 by
            // 1080 screen, the ratio is 2/3 and the result is 1280 by 720.
            float ratio = (float)uiroot.activeHeight / Screen.height;
            int screenHeight = Mathf.CeilToInt(Screen.height * ratio);
            return new UI_ColliderSize(Mathf.CeilToInt(Screen.width * ratio), screenHeight);
        }
        // A zero size when the found object has no UIRoot.
        return new UI_ColliderSize(0, 0);
    }
    public virtual void select(bool isPhase, Vector2 localPosition) { }
    public virtual void unselect(Vector2 localPosition) { }
}
