/*
 * Lazily creates one shared T on the first access to ShareInstance.
 */
using UnityEngine;

/// <summary>
///非线程安全单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public class NewSingleton<T> where T : class, new()
{
    #region singleton

    private static T _instance;

    public static T ShareInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }

    }

    public NewSingleton()
    {
        // The first instance is built while _instance is still null, so it runs Initialize; any
        // later new T() logs an error and skips Initialize, though the object still exists.
        if (_instance != null)
        {
            Debug.Log("Singleton Error!!!");
            return;
        }
        else
        {
            Initialize();
        }
    }

    #endregion

    protected virtual void Initialize()
    {

    }


}
