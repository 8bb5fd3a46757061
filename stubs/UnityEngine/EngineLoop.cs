// Stand-in for Unity's player loop: messages, coroutines, end-of-frame destroys and scene switches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        enum Phase { Fixed, Update, EndOfFrame }

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static readonly List<(Object obj, float time)> s_destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
        static Phase s_phase = Phase.Update;
        static int s_fixedCount, s_suspend;
        internal static string s_pendingScene;
        internal static Action s_afterSceneSwitch;

        // Run after FixedUpdate on each fixed step (physics).
        public static event Action fixedStep;

        public static IEnumerable<GameObject> Objects { get { return liveObjects.Where(g => !g.m_destroyed); } }

        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.s_delta = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            Time.s_time += Time.s_delta;
            RunStarts();
            while (Time.fixedDeltaTime > 0f && Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-5f)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixed = true;
                s_phase = Phase.Fixed;
                try
                {
                    RunStarts();
                    Broadcast("FixedUpdate");
                    Guard(fixedStep);
                    s_fixedCount++;
                    RunCoroutines(Phase.Fixed);
                }
                finally { Time.s_inFixed = false; }
            }
            s_phase = Phase.Update;
            RunStarts();
            Broadcast("Update");
            RunCoroutines(Phase.Update);
            foreach (AsyncOperation op in asyncOps.ToArray()) { op.Tick(); if (op.isDone) asyncOps.Remove(op); }
            Broadcast("LateUpdate");
            s_phase = Phase.EndOfFrame;
            RunCoroutines(Phase.EndOfFrame);
            s_phase = Phase.Update;
            foreach (var d in s_destroys.ToArray())
                if (d.time <= Time.s_time) { s_destroys.Remove(d); if (d.obj) d.obj.DestroyNow(); }
            if (s_pendingScene != null) SwitchScene();
            Input.EndFrame();
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += dt) Step(dt);
        }

        static void Guard(Action a)
        {
            try { a?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }

        // Destroys everything and resets the clock (for tests).
        public static void Reset()
        {
            foreach (GameObject g in liveObjects.ToArray()) if (g.transform.parent == null) DestroyGameObject(g);
            liveObjects.Clear(); coroutines.Clear(); asyncOps.Clear(); s_destroys.Clear();
            s_pendingScene = null; s_suspend = 0;
            Time.frameCount = 0; Time.s_time = Time.s_delta = Time.s_fixedTime = 0f;
            Time.unscaledTime = Time.unscaledDeltaTime = 0f; Time.timeScale = 1f;
            SceneManagement.SceneManager.s_active = "";
            Input.Clear(); Random.InitState(0);
            Resources.UnloadUnusedAssets();
        }

        // Objects created inside build get Awake/OnEnable only after it returns, as in a loaded scene.
        public static void Build(Action build)
        {
            s_suspend++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
            finally
            {
                if (--s_suspend == 0)
                    foreach (GameObject g in liveObjects.ToArray()) AwakenTree(g, false);
            }
        }

        public static void OpenScene(string name)
        {
            s_pendingScene = name;
            SwitchScene();
        }

        static void SwitchScene()
        {
            string name = s_pendingScene;
            s_pendingScene = null;
            foreach (GameObject g in liveObjects.ToArray())
                if (!g.m_destroyed && g.transform.parent == null && !g.m_dontDestroy) DestroyGameObject(g);
            SceneManagement.SceneManager.s_active = name;
            Build(SceneManagement.SceneManager.builders[name]);
            Action a = s_afterSceneSwitch;
            s_afterSceneSwitch = null;
            a?.Invoke();
        }

        internal static void QueueDestroy(Object obj, float t) { s_destroys.Add((obj, Time.s_time + t)); }

        // Message lookup: most derived declaration first, private ones included, 0 or 1 parameter.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo[] ms)) return ms;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return s_methods[(type, name)] = list.ToArray();
        }

        internal static bool Call(Component c, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = null;
            foreach (MethodInfo x in Methods(c.GetType(), name))
            {
                ParameterInfo[] ps = x.GetParameters();
                if (ps.Length == 0 && m == null) m = x;
                else if (ps.Length == 1 && withArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { m = x; break; }
            }
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message returning IEnumerator runs as a coroutine here. Unity allows this
                // for Start and some event messages but rejects Update, Awake and similar ones.
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        static bool Runs(Component c) { return !c.m_destroyed && c.m_started && c.loopEnabled; }

        static void Broadcast(string msg)
        {
            foreach (GameObject g in liveObjects.ToArray())
            {
                if (g.m_destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.m_components.ToArray())
                    if (Runs(c) && g.activeInHierarchy) Call(c, msg);
            }
        }

        static void RunStarts()
        {
            foreach (GameObject g in liveObjects.ToArray())
            {
                if (g.m_destroyed || !g.activeInHierarchy) continue;
                foreach (Component c in g.m_components.ToArray())
                    if (c.m_awake && !c.m_started && !c.m_destroyed && c.loopEnabled && g.activeInHierarchy)
                    {
                        c.m_started = true;
                        Call(c, "Start");
                    }
            }
        }

        internal static void Awaken(Component c)
        {
            if (s_suspend > 0 || c.m_destroyed || !c.gameObject.live || !c.gameObject.activeInHierarchy) return;
            if (!c.m_awake) { c.m_awake = true; Call(c, "Awake"); }
            if (!c.m_onEnabled && c.loopEnabled && !c.m_destroyed && c.gameObject.activeInHierarchy) { c.m_onEnabled = true; Call(c, "OnEnable"); }
        }

        static IEnumerable<GameObject> Affected(GameObject g)
        {
            yield return g;
            foreach (Transform ch in g.transform.m_children.ToArray())
                if (ch.gameObject.m_activeSelf) foreach (GameObject x in Affected(ch.gameObject)) yield return x;
        }

        static void AwakenTree(GameObject g, bool all)
        {
            if (g.m_destroyed || !g.live || !g.activeInHierarchy) return;
            foreach (Component c in g.m_components.ToArray()) Awaken(c);
            if (all) foreach (Transform ch in g.transform.m_children.ToArray()) AwakenTree(ch.gameObject, true);
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!go.live || was == now) return;
            if (now) { AwakenTree(go, true); return; }
            foreach (GameObject g in Affected(go).ToArray())
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
                    Disable(c);
                }
        }

        static void Disable(Component c)
        {
            if (!c.m_onEnabled) return;
            c.m_onEnabled = false;
            Call(c, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.live || !b.m_awake || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Awaken(b); else Disable(b);
        }

        static void Kill(Component c)
        {
            if (c.m_destroyed) return;
            Disable(c);
            if (c.m_awake) Call(c, "OnDestroy");
            c.m_destroyed = true;
            if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
            Kill(c);
            c.gameObject?.m_components.Remove(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray()) Disable(c);
            foreach (Transform ch in go.transform.m_children.ToArray()) DestroyGameObject(ch.gameObject);
            foreach (Component c in go.m_components.ToArray()) Kill(c);
            go.m_destroyed = true;
            go.transform.parent?.m_children.Remove(go.transform);
            liveObjects.Remove(go);
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.gameObject.live && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine };
            co.m_stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.m_owner == (object)owner && which(co)) { co.m_done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator e) { co.m_stack.Push(e); continue; }
                co.m_wait = cur;
                co.m_frame = s_phase == Phase.Fixed ? Time.frameCount - 1 : Time.frameCount;
                co.m_eof = s_phase == Phase.EndOfFrame;
                co.m_fixed = s_fixedCount;
                if (cur is WaitForSeconds w) co.m_until = Time.time + w.m_seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in coroutines.ToArray())
                if (w.m_wait == co && !w.m_done) Advance(w);
        }

        static bool Ready(Coroutine co, Phase p)
        {
            switch (co.m_wait)
            {
                case Coroutine inner: return inner.m_done;
                case WaitForEndOfFrame _: return p == Phase.EndOfFrame && (co.m_frame < Time.frameCount || !co.m_eof);
                case WaitForFixedUpdate _: return p == Phase.Fixed && s_fixedCount > co.m_fixed;
                case WaitForSeconds _: return p == Phase.Update && co.m_frame < Time.frameCount && Time.time >= co.m_until - 1e-5f;
                case AsyncOperation op: return p == Phase.Update && op.isDone;
                default: return p == Phase.Update && co.m_frame < Time.frameCount;
            }
        }

        static void RunCoroutines(Phase p)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (!co.m_owner) { co.m_done = true; coroutines.Remove(co); continue; }
                if (Ready(co, p)) Advance(co);
            }
        }
    }
}
