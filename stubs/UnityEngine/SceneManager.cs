// Stand-in for UnityEngine.SceneManagement: scenes are built by builders the host registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal string m_name;
        public string name { get { return m_name; } }
    }

    public static class SceneManager
    {
        internal static string s_active = "";
        // The host's scene builders, by scene name.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { m_name = s_active }; }

        static bool Known(string name)
        {
            if (builders.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            EngineLoop.s_pendingScene = sceneName;
            EngineLoop.s_afterSceneSwitch = () => sceneLoaded?.Invoke(GetActiveScene(), mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            var op = new SceneLoad { m_scene = sceneName, m_mode = mode };
            EngineLoop.asyncOps.Add(op);
            return op;
        }

        sealed class SceneLoad : AsyncOperation
        {
            internal string m_scene;
            internal LoadSceneMode m_mode;
            bool m_switching;
            internal override void Tick()
            {
                if (m_switching) return;
                // Progress here rises a fixed 0.3 per Tick until it reaches 0.9 (0.3, 0.6, 0.9),
                // so activation always waits three ticks. In Unity it follows the real load.
                m_progress = Math.Min(0.9f, m_progress + 0.3f);
                if (m_progress < 0.9f || !allowSceneActivation) return;
                m_switching = true;
                EngineLoop.s_pendingScene = m_scene;
                EngineLoop.s_afterSceneSwitch = () => { Finish(); sceneLoaded?.Invoke(GetActiveScene(), m_mode); };
            }
        }
    }
}
