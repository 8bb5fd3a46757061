// Stand-in for UnityEngine.AssetBundle: a bundle is a folder of the same JSON prefab files; other asset kinds load as placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        string folder;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { folder = path, name = Path.GetFileName(path.TrimEnd('/', '\\')) };
        }

        public Object LoadAsset(string name, Type type)
        {
            if (folder == null) return null;
            string key = type.Name + ":" + name;
            if (loaded.TryGetValue(key, out Object o) && o) return o;
            string file = Path.Combine(folder, name + ".json");
            if (!File.Exists(file)) file = Path.Combine(folder, Path.GetFileNameWithoutExtension(name) + ".json");
            bool wantsGo = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsGo)
            {
                if (!File.Exists(file)) return null;
                GameObject go = PrefabLoader.Load(file);
                o = typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            else
            {
                // Here a missing file still gives a placeholder; Unity returns null for an asset
                // not in the bundle.
                o = (Object)Activator.CreateInstance(type, true);
                o.name = Path.GetFileNameWithoutExtension(name);
            }
            return loaded[key] = o;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // GameObjects are kept here, though Unity's Unload(true) destroys them too.
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) if (o && !(o is GameObject)) DestroyImmediate(o);
            loaded.Clear();
            folder = null;
        }
    }
}
