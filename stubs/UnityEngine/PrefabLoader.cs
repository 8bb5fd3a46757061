// Stand-in for Unity's prefab assets: builds an inactive template GameObject tree from a JSON prefab file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        static readonly Dictionary<string, GameObject> s_files = new Dictionary<string, GameObject>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Load(string file)
        {
            file = Path.GetFullPath(file);
            if (s_files.TryGetValue(file, out GameObject g) && g) return g;
            return s_files[file] = Parse(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file));
        }

        // A prefab by name: Assets/Resources/<name>.json, else Assets/Prefabs/<name>.json, else a placeholder.
        public static GameObject Named(string name)
        {
            string f = Path.Combine(Application.dataPath, "Prefabs", name + ".json");
            if (!File.Exists(Path.Combine(Application.dataPath, "Resources", name + ".json")) && File.Exists(f)) return Load(f);
            return Resources.Load<GameObject>(name);
        }

        public static GameObject Parse(string json, string name = null)
        {
            var opt = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(json, opt))
            {
                var pending = new List<(object, JsonElement)>();
                GameObject root = Node(doc.RootElement, null, pending);
                if (name != null && !doc.RootElement.TryGetProperty("name", out _)) root.name = name;
                foreach (var (c, e) in pending) SetMembers(c, e, root);
                return root;
            }
        }

        public static Type FindType(string name, Type baseType)
        {
            if (s_types.TryGetValue(name, out Type t)) return t;
            for (int pass = 0; pass < 2 && t == null; pass++)
            {
                if (pass == 1) try { Assembly.Load("Game"); } catch (Exception) { }
                t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .FirstOrDefault(x => (x.FullName == name || x.Name == name) && baseType.IsAssignableFrom(x));
            }
            if (t == null) throw new ArgumentException("Prefab: unknown type " + name);
            return s_types[name] = t;
        }

        static GameObject Node(JsonElement e, Transform parent, List<(object, JsonElement)> pending)
        {
            var go = new GameObject(Str(e, "name") ?? "GameObject", true);
            if (e.TryGetProperty("tag", out JsonElement v)) go.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32();
            if (e.TryGetProperty("active", out v)) go.m_activeSelf = v.GetBoolean();
            Transform t = go.transform;
            if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out v)) t.localEulerAngles = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null);
            if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    // The class is the string "type"; a component's own field named type is given as a second, non-string "type".
                    Type type = FindType(c.EnumerateObject().First(p => p.Name == "type" && p.Value.ValueKind == JsonValueKind.String).Value.GetString(), typeof(Component));
                    Component comp = type == typeof(Transform) ? t : (Component)Activator.CreateInstance(type, true);
                    if (comp != t) go.Attach(comp);
                    pending.Add((comp, c));
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) Node(c, t, pending);
            return go;
        }

        static string Str(JsonElement e, string p) { return e.TryGetProperty(p, out JsonElement v) ? v.GetString() : null; }

        static void SetMembers(object target, JsonElement obj, GameObject root)
        {
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name == "type" && target is Component && p.Value.ValueKind == JsonValueKind.String) continue;
                FieldInfo f = null;
                PropertyInfo pi = null;
                for (Type t = target.GetType(); t != null && f == null && pi == null; t = t.BaseType)
                {
                    f = t.GetField(p.Name, All | BindingFlags.DeclaredOnly);
                    if (f == null) pi = t.GetProperty(p.Name, All | BindingFlags.DeclaredOnly);
                }
                if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType, root));
                else if (pi != null && pi.CanWrite) pi.SetValue(target, Convert(p.Value, pi.PropertyType, root));
                else Debug.LogWarning("Prefab: " + target.GetType().Name + " has no member " + p.Name);
            }
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            Type u = Nullable.GetUnderlyingType(t);
            if (u != null) t = u;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(object)) return v.ValueKind == JsonValueKind.String ? v.GetString() : (object)v.GetDouble();
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                JsonElement[] items = v.EnumerateArray().ToArray();
                var a = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], et, root), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Convert(x, t.GetGenericArguments()[0], root));
                return l;
            }
            if (typeof(Object).IsAssignableFrom(t) || t.IsInterface)
            {
                GameObject g = null;
                if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("prefab", out JsonElement pf)) g = Named(pf.GetString());
                else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsInterface)
                {
                    string[] path = v.GetString().Split(':');
                    g = path[0] == "" ? root : root.transform.Find(path[0])?.gameObject;
                    if (g == null) { Debug.LogWarning("Prefab: no object at " + path[0] + " in " + root.name); return null; }
                    if (path.Length > 1) return g.m_components.First(c => c.GetType().Name == path[1]);
                }
                else return Resources.Load(v.GetString(), t);
                return t == typeof(GameObject) || g == null ? g : g.GetComponent(t);
            }
            if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
            {
                float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (t == typeof(Quaternion) && n.Length == 3) return Quaternion.Euler(n[0], n[1], n[2]);
                ConstructorInfo ctor = t.GetConstructors().First(c => c.GetParameters().Length == n.Length);
                return ctor.Invoke(ctor.GetParameters().Select((p, i) => System.Convert.ChangeType(n[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            object o = t.IsValueType ? Activator.CreateInstance(t) : t.GetConstructor(All, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            SetMembers(o, v, root);
            return o;
        }
    }
}
