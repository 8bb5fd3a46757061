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
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// This stub names only a few keys, unlike Unity's KeyCode, which has many more; the values
    /// given here match Unity's.
    /// </summary>
    public enum KeyCode
    {
        Backspace = 8, Return = 13, Escape = 27, Alpha1 = 49, Alpha5 = 53,
        A = 97, D = 100, E = 101, G = 103, Q = 113, S = 115, T = 116, Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_tapped = new HashSet<KeyCode>();
        static readonly List<Touch> s_touches = new List<Touch>();

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        // Host/test side: press or release a key for the next frames.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_held.Add(key)) s_down.Add(key);
            else if (!pressed) s_held.Remove(key);
        }
        // Down for one frame, released after it.
        public static void TapKey(KeyCode key) { SetKey(key, true); s_tapped.Add(key); }

        // Host/test side: a finger begins, moves or lifts (pixels, origin bottom-left).
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = s_touches.FindIndex(t => t.fingerId == fingerId);
            var t = new Touch { fingerId = fingerId, position = position, phase = phase };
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
            foreach (KeyCode k in s_tapped) SetKey(k, false);
            s_tapped.Clear();
            s_touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_touches.Count; i++)
            {
                Touch t = s_touches[i];
                t.phase = TouchPhase.Stationary;
                s_touches[i] = t;
            }
        }

        internal static void Clear()
        {
            s_held.Clear(); s_down.Clear(); s_tapped.Clear(); s_touches.Clear();
        }
    }
}
