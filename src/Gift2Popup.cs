using UnityEngine;

/// <summary>
/// The diamond pack, paid through PurchaseManager; the first one bought each day is doubled.
/// </summary>
public class Gift2Popup : GameCtrlBase
{
    const int purchaseId = 8;

    /// <summary>
    /// True when opened because the player has too few diamonds (the revive popup), which shows a
    /// notice.
    /// </summary>
    public static void OpenGift2Popup(bool diamondShort)
    {
        GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UIPrefabs/Popup/Gift2Popup"));
        go.name = "Gift2Popup";
        Gift2Popup popup = go.GetComponent<Gift2Popup>();
        popup["short"].target.gameObject.SetActive(diamondShort);
        popup.Init();
    }

    protected override void Init()
    {
        this["double"].target.gameObject.SetActive(UIManager.playerInfo.firstdoublepurchase);
        base.Init();
    }

    public void Buy()
    {
        PurchaseManager.Purchase(purchaseId, OnPaid);
    }

    void OnPaid()
    {
        UIManager.playerInfo.diamond += UIManager.playerInfo.firstdoublepurchase ? 600 : 300;
        UIManager.playerInfo.firstdoublepurchase = false;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        Close();
    }
}
