/*
 * Drives an on-screen joystick from NGUI's OnPress and OnClick messages and reports it through
 * three static events, shared by every instance. In simple mode the background stays put, and a
 * touch must land in a box around its centre. In follow mode the background stays hidden until a
 * touch lands in followSize, then jumps under that touch. An accepted start sets isDownSelf;
 * Update then reads the last touch position each frame, sends direction and weight, and moves the
 * knob. Release sends the end event, and clearAll resets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class JoyStickSize {
    
    public float minX = -100;
    public float minY = -100;
    public float maxX = 100;
    public float maxY = 100;
    /// <summary>
    /// Bounds are inclusive, so a point exactly on an edge counts as inside.
    /// </summary>
    public bool containsPosition(Vector2 point) {
        if (point.x < minX || point.x > maxX || point.y < minY || point.y > maxY) {
            return false;
        }
        return true;
    }
    public float getWidth() {
        return maxX - minX;
    }
    public float getHeight() {
        return maxY - minY;
    }
}


public class UIJoyStick : MonoBehaviour {

	public delegate void JoyStickTouchBegin(Vector2 v2);
	public static event JoyStickTouchBegin joyStickTouchBegin;

	public delegate void JoyStickTouchMove(Vector2 v2, float weight);
	public static event JoyStickTouchMove joyStickTouchMove;

	public delegate void JoyStickTouchOutSize();

	public delegate void JoyStickTouchEnd();
	public static event JoyStickTouchEnd joyStickTouchEnd;

	bool isDownSelf = false;
	[SerializeField]
	private float radius = 100;
	public UISprite uiSpriteBG;
	public UISprite uiSpriteItem;

	Transform root;

	Vector2 centerPoint;

	BoxCollider boxCollider;

	[SerializeField]
	JoyStickSize effectiveSize;
	[SerializeField]
	JoyStickSize followSize;
	[SerializeField]
	JOYSTICK_TYPE_ENUM type;

	void Awake() {
		uiSpriteBG = transform.Find("JoyStick").GetComponent<UISprite>();
		uiSpriteItem = transform.Find("JoyStick/Item").GetComponent<UISprite>();
		boxCollider = GetComponent<BoxCollider>();
		calcCenterPosition();
		initSelfBoxCollider();
		if (type == JOYSTICK_TYPE_ENUM.joystick_type_follow) {
			uiSpriteBG.gameObject.SetActive(false);
		}
	}

	void OnPress(bool isDown) {
		if (isDown) {
			Vector2 touchPosition = UICamera.lastEventPosition;	
			if(type == JOYSTICK_TYPE_ENUM.joystick_type_simple){
				firstDownSimpleStick(touchPosition);
			}else if(type == JOYSTICK_TYPE_ENUM.joystick_type_follow){
				firstDownFollowJoyStick(touchPosition);
			}
		} else {
			// Fires on every release, including releases whose press was not accepted.
			if (joyStickTouchEnd != null) {
				joyStickTouchEnd();
			}
			clearAll();
		}
	}

	void OnClick(){
		Vector2 touchPosition = UICamera.lastEventPosition;	
		if(type == JOYSTICK_TYPE_ENUM.joystick_type_simple){
			firstDownSimpleStick(touchPosition);
		}else if(type == JOYSTICK_TYPE_ENUM.joystick_type_follow){
			firstDownFollowJoyStick(touchPosition);
		}
		if (isDownSelf) {
			// isDownSelf is true only if the start above was accepted. The coroutine then ends the
			// click after 0.3 seconds.
			StartCoroutine(overClick(0.3f));
		}
	}

	IEnumerator overClick(float time) {
		isDownSelf = true;
		yield return new WaitForSeconds(time);
		clearAll();

	}


	void Update() {
		if (isDownSelf) {
			Vector2 touchPosition = UICamera.lastEventPosition;	
			if (checkEffectivePosition(touchPosition)) {
				// Example: centre (120,120), radius 100 and touch (270,120) give length 150. The
				// weight of 1.5 is clamped to 1, the direction is (1,0), and the knob is held on
				// the rim at (100,0).
				float lenth = Vector2.Distance(centerPoint, touchPosition);
				float weight = lenth/radius;
				if(weight > 1){
					weight = 1;
				}
				Vector2 ve = getVelocityByVector3(centerPoint, touchPosition);
				if (joyStickTouchMove != null) {
					joyStickTouchMove(ve, weight);
				}
				Vector2 changevec = lenth * ve;
				if(lenth > radius){
					changevec = radius * ve;
				}
				updateUISpriteItem(changevec);
			}
		}
	}

	public void change() {
		if (type == JOYSTICK_TYPE_ENUM.joystick_type_follow) {
			type = JOYSTICK_TYPE_ENUM.joystick_type_simple;
			// Both branches reset the background to anchors 20 to 220, so calcCenterPosition puts
			// the centre at (120,120) before the collider is rebuilt.
			uiSpriteBG.leftAnchor.absolute = 20;
			uiSpriteBG.rightAnchor.absolute = 220;
			uiSpriteBG.bottomAnchor.absolute = 20;
			uiSpriteBG.topAnchor.absolute = 220;
			uiSpriteBG.gameObject.SetActive(true);
			calcCenterPosition();
			initSelfBoxCollider();
		} else {
			type = JOYSTICK_TYPE_ENUM.joystick_type_follow;
			uiSpriteBG.leftAnchor.absolute = 20;
			uiSpriteBG.rightAnchor.absolute = 220;
			uiSpriteBG.bottomAnchor.absolute = 20;
			uiSpriteBG.topAnchor.absolute = 220;
			uiSpriteBG.gameObject.SetActive(false);
			calcCenterPosition();
			initSelfBoxCollider();
		}
	}

	private void calcCenterPosition() {
		float left = uiSpriteBG.leftAnchor.absolute;
		float right = uiSpriteBG.rightAnchor.absolute;
		float top = uiSpriteBG.topAnchor.absolute;
		float bottom = uiSpriteBG.bottomAnchor.absolute;
		// Midpoint of the anchor offsets. For example, left 20 and right 220 give x = 120.
		centerPoint.x = left + (right- left) / 2;
		centerPoint.y = bottom + (top- bottom) / 2;
	}


	void initSelfBoxCollider() {
		if (type == JOYSTICK_TYPE_ENUM.joystick_type_simple) {
			// The simple collider starts at the object's origin and reaches past the centre by the
			// effective size. With centre x 120 and width 200 it is 320 wide and centred at 160.
			float w = centerPoint.x + effectiveSize.getWidth();
			float h = centerPoint.y + effectiveSize.getHeight();

			boxCollider.size = new Vector3(w, h, 0);
			boxCollider.center = new Vector3(w / 2, h / 2, 0);
		} else if (type == JOYSTICK_TYPE_ENUM.joystick_type_follow) {
			float w = followSize.getWidth();
			float h = followSize.getHeight();
			boxCollider.size = new Vector3(w, h, 0);
			boxCollider.center = new Vector3(w / 2, h / 2, 0);
		}
	}

	private void firstDownFollowJoyStick(Vector2 v2) {
		if (followSize.containsPosition(v2)) {
			uiSpriteBG.gameObject.SetActive(true);
			// Keeps the background's left and bottom anchors from going below zero. Example with
			// radius 100: a touch at (40,300) becomes (100,300), which gives anchors left 0, right
			// 200, bottom 200 and top 400.
			if (v2.x < radius) {
				v2.x = radius;
			}

			if (v2.y < radius) {
				v2.y = radius;
			}
			// The begin direction is measured from the centre as it was before calcCenterPosition
			// moves it under the new touch.
			Vector2 ve = getVelocityByVector3(centerPoint, v2);

			uiSpriteBG.leftAnchor.absolute = (int)(v2.x - radius);
			uiSpriteBG.bottomAnchor.absolute = (int)(v2.y - radius);
			uiSpriteBG.topAnchor.absolute = (int)(v2.y + radius);
			uiSpriteBG.rightAnchor.absolute = (int)(v2.x + radius);
			calcCenterPosition();
			if (joyStickTouchBegin != null) {
				joyStickTouchBegin(ve);
			}
			isDownSelf = true;
		} else {
			isDownSelf = false;
		}
	}

	private void firstDownSimpleStick(Vector2 v2) {
		if (checkEffectivePosition(v2)) {
			if (joyStickTouchBegin != null) {
				Vector2 ve = getVelocityByVector3(centerPoint, v2);

				joyStickTouchBegin(ve);
			}
			isDownSelf = true;
		} else {
			isDownSelf = false;
		}
	}

	private bool checkEffectivePosition(Vector2 v2) {
		JoyStickSize s1 = new JoyStickSize();
		// Only the width and height of effectiveSize are used, recentred on centerPoint. With
		// centre (120,120) and the default 200 by 200 size, the accepted box runs from 20 to 220
		// on both axes.
		s1.minX = centerPoint.x - effectiveSize.getWidth() / 2;
		s1.minY = centerPoint.y - effectiveSize.getHeight() / 2;
		s1.maxX = s1.minX + effectiveSize.getWidth();
		s1.maxY = s1.minY + effectiveSize.getHeight();

		if (s1.containsPosition(v2)) {
			return true;
		} else {
			return false;
		}
	}
		

	public Vector2 getVelocityByVector3(Vector2 v1, Vector2 v2) {
		float h = v2.y - v1.y;
		float w = v2.x - v1.x;
		// Angle in radians of the offset, turned back into a unit vector. Equal points give
		// Atan2(0,0) = 0, so the result is (1,0).
		float deg = Mathf.Atan2(h, w);
		return new Vector2(Mathf.Cos(deg), Mathf.Sin(deg));
	}


	private void updateUISpriteItem(Vector2 v2) {
		uiSpriteItem.transform.localPosition = v2;
	}

	private void clearAll() {
		isDownSelf = false;
		uiSpriteItem.transform.localPosition = Vector2.zero;
		// The follow background is hidden again after each touch, while the simple one stays
		// visible.
		if (type == JOYSTICK_TYPE_ENUM.joystick_type_follow) {
			uiSpriteBG.gameObject.SetActive(false);
		}
	}
}
