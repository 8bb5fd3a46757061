// Stand-in for UnityEngine.Screen: one fixed display (1280x720 unless the host sets another); SetResolution is recorded.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        static Resolution s_display = new Resolution { width = 1280, height = 720 };
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static Resolution currentResolution { get { return s_display; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        // The host's display size: sets the display and the current screen size.
        public static void SetDisplay(int w, int h)
        {
            s_display = new Resolution { width = w, height = h };
            width = w;
            height = h;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
