// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: the Android side is absent, so calls do nothing and return default (a purchase is never paid, an ad never rewards).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName); }
        public void Dispose() { }

        // A Java object asked for is another silent stand-in; any other value is the default.
        static T Result<T>(string member)
        {
            return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(member) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
