// Stand-in for Unity's Instantiate: deep clone of a hierarchy's serialized data, references inside remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly s_stubs = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                var o = (Object)New(original.GetType());
                map[original] = o;
                CopyFields(original, o, map);
                o.name = original.name + "(Clone)";
                return o;
            }
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(src, map, pairs);
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (at.HasValue) { root.transform.position = at.Value.pos; root.transform.rotation = at.Value.rot; }
            else if (parent == null || worldSpace) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; }
            MakeLive(root);
            if (root.activeInHierarchy) EngineLoop.ActivationChanged(root, false);
            return (Object)map[original];
        }

        static void MakeLive(GameObject g)
        {
            g.m_asset = false;
            EngineLoop.liveObjects.Add(g);
            foreach (Transform c in g.transform.m_children) MakeLive(c.gameObject);
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            g.m_activeSelf = src.m_activeSelf;
            g.transform.CopyLocal(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)New(c.GetType());
                g.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in src.transform.m_children)
            {
                GameObject k = CloneTree(ch.gameObject, map, pairs);
                k.transform.m_parent = g.transform;
                g.transform.m_children.Add(k.transform);
            }
            return g;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool IsBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        // Game types copy Unity's serialized fields; the stand-ins' own types copy all their fields but delegates.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); !IsBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == s_stubs;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || !stub && !Serialized(f)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            // Any struct passes this check, even one without [Serializable]; Unity serializes a
            // custom struct only when it is marked [Serializable].
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested arrays and lists, such as List<List<int>>, pass this check and get copied
            // here; Unity's serializer skips such fields.
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static bool Own(Type t)
        {
            string n = t.Assembly.GetName().Name;
            return !(n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard");
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object m)) return m;
            if (v is Object || v is Delegate) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) nl.Add(Copy(x, map));
                return nl;
            }
            if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) nd[e.Key] = Copy(e.Value, map);
                return nd;
            }
            if (!Own(t) || !(t.Assembly == s_stubs || t.IsDefined(typeof(SerializableAttribute), false))) return v;
            object c = New(t);
            // A [Serializable] object that two fields share keeps one shared copy, and a null
            // field stays null; Unity's serializer gives each field its own copy and fills a null
            // field with a new instance.
            map[v] = c;
            CopyFields(v, c, map);
            return c;
        }
    }
}
