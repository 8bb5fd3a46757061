/*
 * Runs a fixed on-screen joystick from select and unselect calls. UI_JoystickRect describes the
 * accepted area, which is the collider's own extent, plus a margin 50 units wider on each side.
 * Awake takes the stick's centre and radius from the background sprite. A first contact inside the
 * area moves the knob and fires the start callbacks, and later contacts inside fire slide or
 * hover. A contact that drifts into the margin, or an unselect, fires a release press code and
 * resets. Callbacks receive the unit direction from the centre in place of the touch position.
 */
using UnityEngine;
[System.Serializable]
public class UI_JoystickRect {
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public bool containsPosition(Vector2 v2) {
        if (v2.x < minX || v2.x > maxX || v2.y < minY || v2.y > maxY) {
            return false;
        }
        return true;
    }
    public bool containsPositionSmall(Vector2 v2) {
        // Grows the rectangle by 50 on each side. For example, minX 0 and maxX 300 accept x from
        // -50 to 350.
        if (v2.x < minX - 50 || v2.x > maxX + 50 || v2.y < minY -50 || v2.y > maxY + 50) {
            return false;
        }
        return true;
    }
}

public class UI_GameJoystick : UI_GameBase {
    int type = 0;
    [SerializeField]
    float radius;
    UISprite sprite;
    UISprite bg;
    [SerializeField]
    UI_JoystickRect effectiveRect;
    Vector2 centerPosition;
    protected UI_Joystick_State state;

    void Awake() {
        init();
        type = 0;
        this.state = UI_Joystick_State.joystick_state_out;
        centerPosition = Vector2.zero;
        sprite = transform.Find("Bg/Buttom").GetComponent<UISprite>();
        bg = transform.Find("Bg").GetComponent<UISprite>();

        effectiveRect = new UI_JoystickRect();
        effectiveRect.minX = 0;
        effectiveRect.minY = 0;
        // size was filled by init() above, so the area spans the collider from 0 to its width and
        // height.
        effectiveRect.maxX = size.width;
        effectiveRect.maxY = size.height;

        float width = bg.GetComponent<UIWidget>().width;
        float height = bg.GetComponent<UIWidget>().height;
        float posx = bg.leftAnchor.absolute;
        float posy = bg.bottomAnchor.absolute;

        // Example: left anchor 40, bottom anchor 40 and a 200 by 200 sprite give centre (140,140)
        // and radius 100.
        centerPosition.x = posx + width * 0.5f;
        centerPosition.y = posy + height * 0.5f;

        radius = width * 0.5f;
    }

    public override void select(bool isPhase, Vector2 localPosition) {
        if (state == UI_Joystick_State.joystick_state_out) {
            doOut(isPhase, localPosition);
        } else if (state == UI_Joystick_State.joystick_state_on) {
            doIn(isPhase, localPosition);
        }
    }

    void doOut(bool isPhase, Vector2 localPosition) {
        // A touch outside the area leaves the state out and fires nothing.
        if (effectiveRect.containsPosition(localPosition)) {
            float lenth = Vector2.Distance(centerPosition, localPosition);
            float weight = lenth / radius;
            if (weight > 1) {
                weight = 1;
            }
            Vector2 velocity = getVelocityByVector3(centerPosition, localPosition);

            // The knob offset follows the touch but stops at the radius. Length 150 with radius
            // 100 gives 100 times the direction.
            Vector2 changevec = lenth * velocity;
            if (lenth > radius) {
                changevec = radius * velocity;
            }
            updateUISpriteItem(changevec);
            if (isPhase) {
                type = 1;
                if (m_slide != null) {
                    m_slide(velocity, weight);
                }
                // Start press code is 2 for a phase and 0 otherwise. m_pressTwo also receives the
                // clamped knob offset.
                if (m_press != null)
                    m_press(velocity, 2);
                if (m_pressTwo != null)
                    m_pressTwo(velocity, changevec, 2);
            } else {
                type = 2;
                if (m_hover != null)
                    m_hover(velocity, weight);
                if (m_press != null)
                    m_press(velocity, 0);
                if (m_pressTwo != null)
                    m_pressTwo(velocity, changevec, 0);
            }
            state = UI_Joystick_State.joystick_state_on;
        } 
    }

    void doIn(bool isPhase, Vector2 localPosition) {
        if (effectiveRect.containsPosition(localPosition)) {
            float lenth = getLengthByTwoPoints(centerPosition, localPosition);
            float weight = lenth / radius;
            if (weight > 1) {
                weight = 1;
            }
            Vector2 velocity = getVelocityByVector3(centerPosition, localPosition);
            Vector2 changevec = lenth * velocity;
            if (lenth > radius) {
                changevec = radius * velocity;
            }
            updateUISpriteItem(changevec);
            if (isPhase) {
                type = 1;
                if (m_slide != null)
                    m_slide(velocity, weight);
            } else {
                type = 2;
                if (m_hover != null)
                    m_hover(velocity, weight);
            }
            state = UI_Joystick_State.joystick_state_on;
        }else if(effectiveRect.containsPositionSmall(localPosition)){ 
            if(isPhase){
                if (m_press != null)
                    m_press(localPosition, 3);
            }else{
                if (m_press != null)
                    m_press(localPosition, 1);
            }
            clearAll();
            state = UI_Joystick_State.joystick_state_out;
        }
    }

    public override void unselect(Vector2 localPosition) {
        if (state == UI_Joystick_State.joystick_state_on) {
            // Release code is 3 after a phase and 1 otherwise.
            if (type == 1) {
                if (m_press != null)
                    m_press(localPosition, 3);
            } else {
                if (m_press != null)
                    m_press(localPosition, 1);
            }
            clearAll();
            state = UI_Joystick_State.joystick_state_out;
        }
    }

    public Vector2 getVelocityByVector3(Vector2 v1, Vector2 v2) {
        float h = v2.y - v1.y;
        float w = v2.x - v1.x;
        float deg = Mathf.Atan2(h, w);
        return new Vector2(Mathf.Cos(deg), Mathf.Sin(deg));
    }

    public float getLengthByTwoPoints(Vector2 v1, Vector2 v2) {
        // Euclidean distance, the same value Vector2.Distance gives in doOut.
        return Mathf.Sqrt((v1.y - v2.y) * (v1.y - v2.y) + (v1.x - v2.x) * (v1.x - v2.x));
    }

    private void updateUISpriteItem(Vector2 v2) {
        sprite.transform.localPosition = v2;
    }

    private void clearAll() {
        // Resets only the knob and the kind. Callers set the state themselves.
        sprite.transform.localPosition = Vector2.zero;
        type = 0;
    }
}
