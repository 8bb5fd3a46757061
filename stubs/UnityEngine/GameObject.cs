// Stand-in for UnityEngine.GameObject: components, activation, tags, layers, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_asset, m_dontDestroy;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            EngineLoop.liveObjects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_asset = asset;
            m_transform = new Transform();
            Attach(m_transform);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string can be set as the tag here; Unity accepts only tags defined in the project's
        /// tag list and throws for others.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is accepted as the layer here; Unity allows only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool live { get { return !m_asset && !m_destroyed; } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            EngineLoop.ActivationChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.component) == null) AddComponent(r.component);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (live && activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        static bool Is(Component c, Type t) { return !c.m_destroyed && t.IsInstanceOfType(c); }
        public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => Is(c, type)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => Is(c, type)).ToArray(); }
        public T[] GetComponents<T>() { return m_components.Where(c => Is(c, typeof(T))).Cast<T>().ToArray(); }

        IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform ch in m_transform.m_children.ToArray())
                foreach (GameObject g in ch.gameObject.Tree(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Parents()
        {
            for (Transform t = m_transform; t != null; t = t.parent) yield return t.gameObject;
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            return Parents().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
        }
        public Component GetComponentInParent(Type type) { return GetComponentsInParent(type).FirstOrDefault(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] p = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject r in EngineLoop.liveObjects.ToArray())
                {
                    if (r.m_destroyed || r.transform.parent != null || r.name != p[0] || !r.activeSelf) continue;
                    Transform t = r.transform.Find(p[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EngineLoop.liveObjects.FirstOrDefault(g => !g.m_destroyed && g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in m_components.ToArray())
                if (!c.m_destroyed && c is MonoBehaviour) found |= EngineLoop.Call(c, methodName, value, true);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow() { EngineLoop.DestroyGameObject(this); }
    }
}
