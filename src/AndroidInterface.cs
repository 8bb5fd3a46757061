using System;
using UnityEngine;

/// <summary>
/// Static bridge to the Android activity: rewarded ads, pause, quit and the end of a level.
/// </summary>
public static class AndroidInterface
{
    public static Action onAdRewarded;

    /// <summary>
    /// 播放广告,看完后由OnAdRewarded发放奖励
    /// </summary>
    public static void PlayAd(Action _onAdRewarded)
    {
        onAdRewarded = _onAdRewarded;
        CallActivity("PlayAd");
    }

    /// <summary>
    /// Called back by the activity once the ad has been watched.
    /// </summary>
    public static void OnAdRewarded()
    {
        onAdRewarded?.Invoke();
    }

    public static void Pause()
    {
        CallActivity("Pause");
    }

    public static void Quit()
    {
        CallActivity("Quit");
    }

    public static void GameFinish()
    {
        CallActivity("GameFinish");
    }

    static void CallActivity(string methodName)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(methodName);
            }
        }
    }
}
