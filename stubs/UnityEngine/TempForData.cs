// Stand-in for the few UnityEngine members the data layer needs until the engine stand-in is merged (TEMP).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; } = "persistent";

        // Assets/StreamingAssets of the nearest folder upwards from the current one that has it.
        public static string streamingAssetsPath
        {
            get
            {
                string dir = Directory.GetCurrentDirectory();
                while (Path.GetDirectoryName(dir) != null && !Directory.Exists(Path.Combine(dir, "Assets")))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                return Path.Combine(dir, "Assets", "StreamingAssets");
            }
        }
    }

    public class MonoBehaviour
    {
    }

    public struct Vector4
    {
        public float x, y, z, w;
    }

    public struct Color
    {
        public float r, g, b, a;
    }
}
