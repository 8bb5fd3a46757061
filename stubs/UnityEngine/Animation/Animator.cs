// Stand-in for UnityEngine.Animator: stored parameters, named states with lengths and animation events from the prefab.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEventData
    {
        public float time;
        public string function;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
    }

    // A transition taken when its parameter meets the condition (mode If/IfNot for bools and triggers, Greater/Less/Equals/NotEqual for numbers).
    [Serializable]
    public class AnimatorTransitionData
    {
        public string to;
        public string param;
        public string mode = "If";
        public float threshold;
    }

    // A state: its length in seconds, whether it loops, the state it goes to when it ends (next), its transitions and its animation events.
    [Serializable]
    public class AnimatorStateData
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public string next;
        public AnimatorTransitionData[] transitions;
        public AnimationEventData[] events;
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public bool IsName(string name) => m_name != null && (name == m_name || name == "Base Layer." + m_name);
    }

    public class Animator : Behaviour
    {
        public AnimatorStateData[] states;
        public float speed = 1f;

        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        AnimatorStateData current;
        float time;
        int version;
        bool begun;

        // Without a state table (a placeholder), any name that is triggered or played becomes a one-second state.
        AnimatorStateData Find(string name)
        {
            if (states == null || states.Length == 0) return new AnimatorStateData { name = name };
            foreach (AnimatorStateData s in states) if (s.name == name) return s;
            return null;
        }

        bool TryStart(string name)
        {
            AnimatorStateData s = Find(name);
            if (s == null) return false;
            begun = true;
            current = s;
            time = 0f;
            version++;
            return true;
        }

        // A trigger naming a state starts it, unless that state is already playing (a looping one, or one not yet ended).
        public void SetTrigger(string name)
        {
            if (current != null && current.name == name && (current.loop || time < current.length)) return;
            // Unity only sets a trigger parameter, and warns when no parameter has that name; here
            // a name that matches no state is kept without a warning, for transitions to test.
            if (!TryStart(name)) triggers.Add(name);
        }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            // Unity's SetBool only stores the parameter; here setting it true also starts a state
            // with the same name, if there is one.
            if (value && (current == null || current.name != name)) TryStart(name);
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) { floats[name] = value; }
        void Rebind() { current = null; begun = false; triggers.Clear(); bools.Clear(); floats.Clear(); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!begun) Begin();
            if (current == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { m_name = current.name };
        }

        void OnDisable() { if (!gameObject.activeInHierarchy) Rebind(); }

        void Begin()
        {
            begun = true;
            if (states != null && states.Length > 0) TryStart(states[0].name);
        }

        bool Holds(AnimatorTransitionData t)
        {
            float n = floats.TryGetValue(t.param, out float f) ? f : 0f;
            switch (t.mode)
            {
                case "If": return GetBool(t.param) || triggers.Contains(t.param);
                case "IfNot": return !GetBool(t.param);
                case "Greater": return n > t.threshold;
                case "Less": return n < t.threshold;
                case "Equals": return n == t.threshold;
                default: return n != t.threshold;
            }
        }

        void Update()
        {
            if (!begun) Begin();
            if (current == null) return;
            if (current.transitions != null)
                foreach (AnimatorTransitionData t in current.transitions)
                    if (t.to != current.name && Holds(t)) { triggers.Remove(t.param); TryStart(t.to); break; }
            float len = Math.Max(current.length, 1e-4f), from = time, to = time + Time.deltaTime * speed;
            time = to;
            int v = version;
            AnimatorStateData s = current;
            if (s.events != null && to > from)
            {
                int c0 = (int)Math.Floor(from / len), c1 = (int)Math.Floor(to / len);
                if (!s.loop) { c0 = 0; c1 = 0; }
                for (int c = c0; c <= c1; c++)
                    foreach (AnimationEventData e in s.events)
                    {
                        float at = e.time + c * len;
                        if (at < from || at >= to) continue;
                        Fire(e);
                        if (v != version || !this || !enabled) return;
                    }
            }
            if (!s.loop && to >= len && !string.IsNullOrEmpty(s.next)) TryStart(s.next);
        }

        void Fire(AnimationEventData e)
        {
            // When no script has the method, nothing is logged here; Unity logs an error that the
            // animation event has no receiver.
            foreach (Component c in gameObject.GetComponents<MonoBehaviour>())
            {
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == e.function && x.GetParameters().Length <= 1);
                    if (m == null) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    // Unity also accepts an Object or AnimationEvent parameter; such a method gets
                    // null here.
                    object arg = ps.Length == 0 ? null : ps[0].ParameterType == typeof(string) ? e.stringParameter
                        : ps[0].ParameterType == typeof(int) ? e.intParameter : ps[0].ParameterType == typeof(float) ? (object)e.floatParameter : null;
                    try { m.Invoke(c, ps.Length == 0 ? null : new[] { arg }); }
                    catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
                    break;
                }
            }
        }
    }
}
