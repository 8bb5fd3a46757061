/*
 * Forwards purchase requests to methods on the current Android activity, and runs a stored
 * callback when OnPurchase is invoked on this component. Start keeps the object alive across scene
 * loads and reads the activity's MoreGamesControl value into moregamesControl.
 */
using System;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
    public static int purchaseId;
    public static int shopControl;

    public static int moregamesControl;

    public static Action onPurchaseConfirm;

    void Start()
    {
        DontDestroyOnLoad(this);
        ShopControl();
    }

    public static void ShopControl()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string methodName = "MoreGamesControl";
                moregamesControl = jo.Call<int>(methodName);
            }
        }
    }
    /// <summary>
    /// 购买
    /// </summary>
    public static void Purchase(int _purchaseId, Action _onPurchaseConfirm)
    {
        // Only one pending purchase is kept: a second call before OnPurchase replaces both the id
        // and the callback.
        purchaseId = _purchaseId;
        onPurchaseConfirm = _onPurchaseConfirm;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string methodName = "Purchase";
                jo.Call(methodName, purchaseId);
            }
        }
    }
    /// <summary>
    /// Does nothing when no callback has been stored.
    /// </summary>
    public void OnPurchase()
    {
        onPurchaseConfirm?.Invoke();
    }
}
