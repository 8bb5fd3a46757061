// Stand-in for UnityEngine.Input: keys, mouse buttons and touches, fed by the host (or a test) between frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get { return position; } }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Menu = 319
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>(), s_tapped = new HashSet<KeyCode>();
        static readonly List<Touch> s_touches = new List<Touch>();

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static int touchCount { get { return s_touches.Count; } }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        // Host/test side: press or release a key for the next frames.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_held.Add(key)) s_down.Add(key);
            else if (!pressed && s_held.Remove(key)) s_up.Add(key);
        }
        // Down for one frame, released after it.
        public static void TapKey(KeyCode key) { SetKey(key, true); s_tapped.Add(key); }

        // Host/test side: a finger begins, moves or lifts (pixels, origin bottom-left).
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = s_touches.FindIndex(t => t.fingerId == fingerId);
            Vector2 old = i < 0 ? position : s_touches[i].position;
            var t = new Touch { fingerId = fingerId, position = position, deltaPosition = position - old, phase = phase, tapCount = 1, deltaTime = Time.unscaledDeltaTime };
            if (i < 0) s_touches.Add(t); else s_touches[i] = t;
            if (fingerId == 0 && simulateMouseWithTouches)
            {
                mousePosition = new Vector3(position.x, position.y, 0f);
                SetKey(KeyCode.Mouse0, phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
            }
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_tapped) SetKey(k, false);
            s_tapped.Clear();
            s_touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_touches.Count; i++)
            {
                Touch t = s_touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                s_touches[i] = t;
            }
        }

        internal static void Clear()
        {
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_tapped.Clear(); s_touches.Clear();
        }
    }
}
