using UnityEngine;

/// <summary>
/// Today's pack (coins and diamonds), paid through PurchaseManager and sold once a day.
/// </summary>
public class Gift1Popup : GameCtrlBase
{
    const int purchaseId = 7;

    public static void OpenGift1Popup()
    {
        GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UIPrefabs/Popup/Gift1Popup"));
        go.name = "Gift1Popup";
        go.GetComponent<Gift1Popup>().Init();
    }

    protected override void Init()
    {
        // dailypurchase is set again each new day by UIManager and cleared once the pack is bought.
        this["buy"].target.gameObject.SetActive(UIManager.playerInfo.dailypurchase);
        this["bought"].target.gameObject.SetActive(!UIManager.playerInfo.dailypurchase);
        base.Init();
    }

    public void Buy()
    {
        if (!UIManager.playerInfo.dailypurchase) return;
        PurchaseManager.Purchase(purchaseId, OnPaid);
    }

    void OnPaid()
    {
        UIManager.playerInfo.coin += 5000;
        UIManager.playerInfo.diamond += 50;
        UIManager.playerInfo.dailypurchase = false;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        Close();
    }
}
