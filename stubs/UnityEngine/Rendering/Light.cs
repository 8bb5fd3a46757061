// Stand-in for UnityEngine.Light and lightmap data: hold their settings; nothing is lit.
namespace UnityEngine
{
    public enum LightType { Spot, Directional, Point, Area }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
        public float range = 10f;
        public Color color = Color.white;
    }

    public class LightmapData
    {
        public Texture2D lightmapColor;
        public Texture2D lightmapDir;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }
}
