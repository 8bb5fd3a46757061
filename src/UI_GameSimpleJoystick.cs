/*
 * Runs a joystick whose collider covers the left half of the window. The first select shows the
 * stick at its saved start position and fires the start callbacks. Later selects fire slide or
 * hover. unselect fires the release code and hides the stick again. The direction passed to
 * callbacks is the normalized offset from the stick to the touch.
 */
using UnityEngine;


public class UI_GameSimpleJoystick : UI_GameBase {

    public UI_SimpleJoystick_State joystickState = UI_SimpleJoystick_State.joystick_state_out;
    int type = 0;
    GameObject JoyItemObject;
    [SerializeField]
    float diameter;
    UISprite sprite;
    Vector3 tempVector;
    Vector2 initP;
    void Awake() {
        init();
        sprite = transform.Find("JoyItem/joystick").GetComponent<UISprite>();
        JoyItemObject = transform.Find("JoyItem").gameObject;
        UI_ColliderSize wSize = UI_GameBase.getWindowSize();
        // Example: a 1280 by 720 window gives a 640 by 720 collider centred at (320,360), so it
        // spans x 0 to 640 from the origin.
        MCollider.size = new Vector3(wSize.width * 0.5f, wSize.height, 0);
        MCollider.center = new Vector3(wSize.width * 0.25f, wSize.height * 0.5f, 0);
        
	    // Saved once, so every new touch starts from the same spot.
	    initP = JoyItemObject.transform.localPosition;
    }

    public override void select(bool isPhase, Vector2 localPosition) {
        if (joystickState == UI_SimpleJoystick_State.joystick_state_out) {
            doOut(isPhase, localPosition);
        } else if (joystickState == UI_SimpleJoystick_State.joystick_state_on) {
            doIn(isPhase, localPosition);
        }
    }

    public override void unselect(Vector2 localPosition) {
        if (joystickState == UI_SimpleJoystick_State.joystick_state_on) {
            // The state goes out before the release callback runs.
            joystickState = UI_SimpleJoystick_State.joystick_state_out;
            if (type == 1) {
                if (m_press != null)
                    m_press(localPosition, 3);
            } else {
                if (m_press != null)
                    m_press(localPosition, 1);
            }
            clearAll();
        } 
    }
    void doOut(bool isPhase, Vector2 localPosition) {
        createColliderRect(localPosition);
        showAll();
        Vector3 newP = new Vector3(localPosition.x, localPosition.y, 0);
        Vector3 cp = JoyItemObject.transform.localPosition;
        // Example with diameter 200 and the stick at (150,150): a touch at (300,150) gives offset
        // (150,0), weight 1.5 clamped to 1, direction (1,0,0) and changevec (100,0,0). The knob
        // sprite is placed at the full offset; only changevec is clamped.
        Vector3 vp = newP - cp;
        sprite.transform.localPosition = vp;
        float distance = Vector3.Distance(cp, newP);
        float weight =  distance/ (diameter * 0.5f);
        if (weight > 1) {
            weight = 1;
        }
        // A touch exactly on the stick's position gives a zero direction.
        Vector3 fangxiangvec = vp.normalized;
        Vector3 changevec = fangxiangvec * distance;
        if (distance > (diameter * 0.5f)) {
            changevec = fangxiangvec * (diameter * 0.5f);
        }
        if (isPhase) {
            type = 1;
            if (m_slide != null)
                m_slide(fangxiangvec, weight);
            if (m_press != null)
                m_press(fangxiangvec, 2);
            if (m_pressTwo != null)
                m_pressTwo(fangxiangvec, changevec, 2);
        } else {
            type = 2;
            if (m_hover != null)
                m_hover(fangxiangvec, weight);
            if (m_press != null)
                m_press(fangxiangvec, 0);
            if (m_pressTwo != null)
                m_pressTwo(fangxiangvec,changevec,0);
        }
        joystickState = UI_SimpleJoystick_State.joystick_state_on;
    }

    void doIn(bool isPhase, Vector2 localPosition) {
        Vector3 newP = new Vector3(localPosition.x, localPosition.y, 0);
        Vector3 cp = JoyItemObject.transform.localPosition;
        Vector3 vp = newP - cp;
        sprite.transform.localPosition = vp;
        float distance = Vector3.Distance(cp, newP);

        // Half the diameter counts as full deflection, the same as in doOut.
        float weight = distance /(diameter * 0.5f);
        if (weight > 1) {
            weight = 1;
        }
        Vector3 fangxiangvec = vp.normalized;
        if (isPhase) {
            type = 1;
            if (m_slide != null)
                m_slide(fangxiangvec, weight);
        } else {
            type = 2;
            if (m_hover != null)
                m_hover(fangxiangvec, weight);
        }
        joystickState = UI_SimpleJoystick_State.joystick_state_on;
    }

    void clearAll() {
        // Hides the whole stick between touches.
        JoyItemObject.SetActive(false);
        sprite.transform.localPosition = Vector3.zero;
        type = 0;
    }

    void showAll() {
        JoyItemObject.SetActive(true);
    }

    void createColliderRect(Vector2 v2) {
	    JoyItemObject.transform.localPosition = initP;
    }
}
