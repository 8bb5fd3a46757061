// Stand-in for UnityEngine.Mathf: float math helpers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
        public static float Repeat(float t, float length) { float r = t % length; return r < 0f ? r + length : r; }
        public static float PingPong(float t, float length) { float r = Repeat(t, 2f * length); return r > length ? 2f * length - r : r; }

        // Plain smoothing: each frame closes the share 1 - e^(-dt / smoothTime) of the gap to the target; vel is that step's speed.
        public static float SmoothDamp(float cur, float target, ref float vel, float smoothTime)
        {
            // The incoming vel is never read, only overwritten; Unity's SmoothDamp uses it as the
            // state of a critically damped spring, so results differ frame by frame.
            float step = (target - cur) * (1f - (float)Math.Exp(-Time.deltaTime / smoothTime));
            vel = Time.deltaTime > 0f ? step / Time.deltaTime : 0f;
            return cur + step;
        }
    }
}
