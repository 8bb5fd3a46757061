// Stand-in for UnityEngine.Application and SystemInfo: paths under the project root, platform, quit.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        static string s_root, s_persistent;

        // The folder holding Assets/ (set by the host or a test; found from the working folder otherwise).
        public static string projectRoot
        {
            get
            {
                if (s_root != null) return s_root;
                for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets")) || Directory.Exists(Path.Combine(d.FullName, "stubs"))) return s_root = d.FullName;
                return s_root = Directory.GetCurrentDirectory();
            }
            set { s_root = value; }
        }
        public static string dataPath { get { return Path.Combine(projectRoot, "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>
        /// Unlike Unity's per-user data folder, this defaults to save under the project root.
        /// </summary>
        public static string persistentDataPath
        {
            get { string p = s_persistent ?? Path.Combine(projectRoot, "save"); Directory.CreateDirectory(p); return p; }
            set { s_persistent = value; }
        }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always true here; in Unity it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }
}
