// Stand-in for UnityEngine.Time: the clock the player loop advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static bool s_inFixed;
        internal static float s_time, s_delta, s_fixedTime;
        public static float time { get { return s_inFixed ? s_fixedTime : s_time; } }
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_delta; } }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; internal set; }
    }
}
