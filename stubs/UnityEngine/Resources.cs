// Stand-in for UnityEngine.Resources: prefabs (.json) and text assets under Assets/Resources, placeholders otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
        internal override void Tick() { Finish(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (!s_cache.TryGetValue(key, out Object o) || !o) s_cache[key] = o = Find(path, systemTypeInstance);
            return o;
        }

        static Object Find(string path, Type t)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            bool wantsGo = t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            if (wantsGo && File.Exists(file + ".json"))
            {
                GameObject go = t == typeof(GameObject) || t == typeof(Object) ? PrefabLoader.Load(file + ".json") : Load<GameObject>(path);
                return t == typeof(GameObject) || t == typeof(Object) ? go : go.GetComponent(t);
            }
            string dir = Path.GetDirectoryName(file), name = Path.GetFileName(file);
            if ((t == typeof(Object) || t == typeof(TextAsset)) && Directory.Exists(dir))
            {
                string f = Directory.GetFiles(dir, name + ".*").FirstOrDefault();
                if (f != null) return new TextAsset(File.ReadAllBytes(f)) { name = name };
            }
            // When no prefab or file matches, a component type is taken from or added to the
            // loaded GameObject, and other types get a new placeholder named after the file.
            // Unity's Resources.Load returns null for a missing asset.
            if (typeof(Component).IsAssignableFrom(t)) { GameObject g = Load<GameObject>(path); return g.GetComponent(t) ?? g.AddComponent(t); }
            Object p = t == typeof(Object) || t == typeof(GameObject) ? PlaceholderObject(name) : (Object)Activator.CreateInstance(t, true);
            p.name = name;
            return p;
        }

        static GameObject PlaceholderObject(string name) { return new GameObject(name, true); }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_asset = Load(path, type) };
            EngineLoop.asyncOps.Add(r);
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            s_cache.Clear();
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}
