using System;
using UnityEngine;

/// <summary>
/// A message popup; its OK button closes it, which runs onOk through onClose.
/// </summary>
public class MessageBoxCtrl : GameCtrlBase
{
    public static void ShowUp(string text)
    {
        ShowUp(text, null);
    }

    public static void ShowUp(string text, Action onOk)
    {
        GameObject go = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/Popup/MessageBox"));
        go.name = "MessageBox";
        MessageBoxCtrl ctrl = go.GetComponent<MessageBoxCtrl>();
        ctrl.onClose = onOk;
        ctrl["text"].Set(text);
        ctrl.Init();
    }
}
