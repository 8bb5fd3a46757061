/*
 * Turns select and unselect calls into button callbacks using a two-state machine. The first
 * select from the out state fires the press and click callbacks and switches the button on. Later
 * selects fire only slide or hover. unselect reports the release and goes back out. A tap within
 * 0.4 seconds of the previous tap counts as a double click.
 */
using System.Collections;
using UnityEngine;

public class UI_GameButton : UI_GameBase {
    protected UI_Button_State state;

    bool isDoubleClick;
    Coroutine doubleRoutine;
    /// <summary>
    /// Kind of the last contact: 0 for none, 1 after a phase or tap, 2 after a hover. unselect
    /// picks its release code from it.
    /// </summary>
    int type = 0;
    void Awake() {
        init();
        state = UI_Button_State.btn_state_out;
        type = 0;
    }

    /// <summary>
    /// Reports the release code matching how the touch last moved: 3 after a tap or a slide, 1
    /// after a hover; an item that was never touched sends nothing.
    /// </summary>
    public override void unselect(Vector2 localPosition) {
        if (type == 1) {
            if (m_press != null)
                m_press(localPosition, 3);
        }else if(type== 2){
            if (m_press != null)
                m_press(localPosition, 1);
        }
        state = UI_Button_State.btn_state_out;
        type = 0;
    }

    public override void select(bool isPhase, Vector2 localPosition) {
        if (state == UI_Button_State.btn_state_out) {
            // Clears any leftover kind before a new first contact.
            type = 0;
            doOut(isPhase,localPosition);
        } else if (state == UI_Button_State.btn_state_on) {
            doIn(isPhase,localPosition);
        }
    }

    void doOut(bool isPhase, Vector2 localPosition) {
        if (isPhase) {
            // A phase start fires slide with weight 0 and press code 2, but no click.
            type  =1 ;
            if (m_slide != null)
                m_slide(localPosition, 0);
            if (m_press != null)
                m_press(localPosition, 2);
            state = UI_Button_State.btn_state_on;
        } else {
            type = 1;
            if (m_press != null)
                m_press(localPosition, 0);
            // Falls back to m_click when no double-click handler is set.
            if (isDoubleClick) {
                if (m_douleClick != null) {
                    m_douleClick(localPosition);
                } else {
                    if (m_click != null)
                        m_click(localPosition);
                }
            } else {
                if (m_click != null)
                    m_click(localPosition);
            }
            state = UI_Button_State.btn_state_on;
            // Opens the double-click window; a new tap stops the earlier window, so it cannot
            // clear the flag early.
            if (doubleRoutine != null)
                StopCoroutine(doubleRoutine);
            doubleRoutine = StartCoroutine(overDouble(0.4f));
        }
    }

    void doIn(bool isPhase, Vector2 localPosition) {
        if (isPhase) {
            // Once the button is on, a phase sets kind 1 and anything else sets kind 2. A hover
            // after a tap therefore changes the release code from 3 to 1.
            type = 1;
            if (m_slide != null)
                m_slide(localPosition, 0);
        } else {
            type = 2;
            if (m_hover != null)
                m_hover(localPosition, 0);
        }
    }

    IEnumerator overDouble(float time) {
        isDoubleClick = true;
        yield return new WaitForSeconds(time);
        isDoubleClick = false;
    }
}
