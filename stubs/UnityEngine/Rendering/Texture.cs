// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: sizes and settings only; no pixels are drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32, Default, R8 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
        public float mipMapBias;
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();
        public int depth;
        public RenderTextureFormat format;
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            RenderTexture t = pool.Find(r => r.width == width && r.height == height && r.depth == depthBuffer && r.format == format);
            if (t == null) return new RenderTexture(width, height, depthBuffer) { format = format };
            pool.Remove(t);
            return t;
        }
        /// <summary>
        /// Released textures stay in the pool until a matching GetTemporary takes them. Unity also
        /// frees temporaries that stay unused for a few frames.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }
    }

    public class Sprite : Object
    {
        public Rect rect;
    }
}
