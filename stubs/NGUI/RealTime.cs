// Stand-in for NGUI's RealTime: time that ignores Time.timeScale.
using UnityEngine;

public static class RealTime
{
    public static float time { get { return Time.unscaledTime; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
