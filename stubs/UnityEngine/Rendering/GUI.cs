// Stand-in for UnityEngine.GUI (immediate-mode GUI): nothing is drawn; controls return the value they are given.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;
        public static void Box(Rect position, string text) { }
        public static void Label(Rect position, string text) { }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }
}
