/*
 * Gives each component type T one lazily created instance, added to a GameObject named
 * MonoSingleton that is found or created on first access of ShareInstance.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {

    private static T _instance;
    public static T ShareInstance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("MonoSingleton");
                if (go == null) {
                    go = new GameObject("MonoSingleton");
                }
                _instance = go.AddComponent<T>();
            }
            return _instance;
        }
    }
}
