/*
 * Shows the revive offer. The factory places the popup prefab under UI Root and stores the revive
 * and close callbacks. Both revive paths call onReborn and clear onClose before closing.
 */
using UnityEngine;

public class RebornPopup : GameCtrlBase
{
    private System.Action onReborn;

    public static void OpenRebornPopup(System.Action onReborn, System.Action onClose)
    {
        var go = NGUITools.AddChild(GameObject.Find("UI Root"),
            Resources.Load<GameObject>("UIPrefabs/MainGame/RebornPopup"));
        go.name = "RebornPopup";
        var ctrl = go.GetComponent<RebornPopup>();
        ctrl.onReborn = onReborn;
        ctrl.onClose = onClose;
    }

    public void RebornByAd()
    {
        AndroidInterface.PlayAd(() =>
        {
            onReborn.Invoke();
            onClose = null;
            Close();
        });
    }

    public void RebornByDiamond()
    {
        // Reviving costs 20 diamonds, and the new balance is saved at once. With fewer diamonds it
        // opens the gift popup and leaves this popup open.
        if (UIManager.playerInfo.diamond >= 20)
        {
            UIManager.playerInfo.diamond -= 20;
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
            onReborn.Invoke();
            onClose = null;
            Close();
        }
        else
        {
            Gift2Popup.OpenGift2Popup(true);
        }
    }
}
