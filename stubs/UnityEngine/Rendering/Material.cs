// Stand-in for UnityEngine.Material, MaterialPropertyBlock and Shader: hold the properties set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly List<string> names = new List<string>();

        /// <summary>
        /// Any name gives a shader here, made on the first call, whereas Unity returns null when no
        /// shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name)
        {
            // IDs count up from 1 in the order names are first asked for, and they need not match
            // the values Unity hands out.
            if (!ids.TryGetValue(name, out int id)) { names.Add(name); ids[name] = id = names.Count; }
            return id;
        }
        internal static string NameOf(int id) { return id > 0 && id <= names.Count ? names[id - 1] : "#" + id; }
    }

    // Property values kept by name, shared by Material and MaterialPropertyBlock.
    public class PropertyHolder
    {
        internal Dictionary<string, object> props = new Dictionary<string, object>();
        T Get<T>(string n, T fallback) { return props.TryGetValue(n, out object v) && v is T t ? t : fallback; }

        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { props[name] = value; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
    }

    public class MaterialPropertyBlock : PropertyHolder
    {
    }

    public class Material : Object
    {
        readonly PropertyHolder holder = new PropertyHolder();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            holder.props = new Dictionary<string, object>(source.holder.props);
            keywords = new HashSet<string>(source.keywords);
        }
        internal Material() { }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetFloat(string name, float value) { holder.SetFloat(name, value); }
        public float GetFloat(string name) { return holder.GetFloat(name); }
        public void SetColor(string name, Color value) { holder.SetColor(name, value); }
        public Color GetColor(string name) { return holder.GetColor(name); }
        public void SetVector(string name, Vector4 value) { holder.SetVector(name, value); }
        public void SetTexture(string name, Texture value) { holder.SetTexture(name, value); }
        public void SetTexture(int nameID, Texture value) { holder.SetTexture(Shader.NameOf(nameID), value); }
        public Texture GetTexture(string name) { return holder.GetTexture(name); }
        public void SetTextureScale(string name, Vector2 value) { holder.props[name + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string name) { return holder.props.TryGetValue(name + "_ST.scale", out object v) ? (Vector2)v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 value) { holder.props[name + "_ST.offset"] = value; }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        /// <summary>
        /// This always returns true, whereas Unity returns false when the pass cannot be used.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }
}
