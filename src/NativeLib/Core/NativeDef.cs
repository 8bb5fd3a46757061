/*
 * Plain data classes group account, device and game package details with a run id. NativePlatform
 * reads device data through Unity's Android bridge. DeviceId returns the telephony device ID only
 * on Android when phone state permission is granted, and otherwise falls back to
 * SystemInfo.deviceUniqueIdentifier.
 */
using UnityEngine;


namespace NativeLib.Core
{
    public class EnvInfo
    {
        public AccInfo accInfo;
        public DevInfo devInfo;
        public GmInfo  gmInfo;
        public string  runId;
    }

    public class AccInfo
    {
        public string userType;
        public string creator;
        public string accountId;
    }

    public class DevInfo
    {
        public string deviceId;
        public string os;
        public string model;
        public string brand;
    }

    public class GmInfo
    {
        public string pkgName;
        public string appVer;
        public string buildVer;
        public string resVer;
    }

    public class NativePlatform
    {
        public static string DeviceId {
            get {
                if (Application.platform == RuntimePlatform.Android)
                {
                    // checkCallingOrSelfPermission returns 0 when the permission is granted.
                    if (Current().Call<int>("checkCallingOrSelfPermission", "android.permission.READ_PHONE_STATE") == 0)
                    {
                        return Current().Call<AndroidJavaObject>("getSystemService", "phone").Call<string>("getDeviceId");
                    }
                    else
                    {
                        return SystemInfo.deviceUniqueIdentifier;
                    }
                }
                return SystemInfo.deviceUniqueIdentifier;
            }
        }

        /// <summary>
        /// Returns the current Android activity from UnityPlayer, or null on any other platform, so
        /// callers must check the platform first, as DeviceId does.
        /// </summary>
        public static AndroidJavaObject Current()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass cls_Unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                return cls_Unity.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return null;
        }

        public static uint MemoryUsage(){
            return 0;
        }
    }

}
