/*
 * Init loads all purchase rows once and fills slot i, counted from 1, with the i-th row's icon,
 * name and price. Buy takes the same 1-based slot index from the button, so each slot stays
 * matched to its row. The goods are granted in OnPaid, which runs only through the callback that
 * PurchaseManager is given.
 */
using UnityEngine;

/// <summary>
/// The armory tab: one slot per dy_purchase row, a diamond pack (count diamonds) or a gun pack
/// (gun_id), each paid through PurchaseManager.
/// </summary>
public class ShopUIManager : GameCtrlBase
{
    DyPurchase[] dyPurchases;

    public static GameCtrlBase OpenShopPanel()
    {
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/ShopPanel"));
        go.name = "ShopPanel";
        ShopUIManager ui = go.GetComponent<ShopUIManager>();
        ui.Init();
        return ui;
    }

    protected override void Init()
    {
        dyPurchases = LocalDataService.GetAllDyPurchases();
        for (int i = 1; i <= dyPurchases.Length; i++)
        {
            DyPurchase dyPurchase = dyPurchases[i - 1];
            if (dyPurchase.gun_id > 0)
            {
                this["item" + i + "icon"].Set("Weapon" + dyPurchase.gun_id);
                this["item" + i + "name"].Set(LocalDataService.GetStGunById(dyPurchase.gun_id).name);
            }
            else
            {
                this["item" + i + "icon"].Set("diamond");
                this["item" + i + "name"].Set(dyPurchase.count + "钻石");
            }
            this["item" + i + "price"].Set("￥" + dyPurchase.price);
        }
        base.Init();
    }

    public void Buy(string index)
    {
        DyPurchase dyPurchase = dyPurchases[int.Parse(index) - 1];
        // The lambda captures dyPurchase, so the callback grants the row that was chosen at click
        // time.
        PurchaseManager.Purchase(dyPurchase.id, () => OnPaid(dyPurchase));
    }

    void OnPaid(DyPurchase dyPurchase)
    {
        if (dyPurchase.gun_id > 0)
        {
            // A gun pack adds count separate level-1 guns; for example, count 2 inserts two rows.
            for (int i = 0; i < dyPurchase.count; i++)
            {
                LocalDataService.InsertDyGun(new DyGun { stgun_id = dyPurchase.gun_id, level = 1, exp = 0 });
            }
        }
        else
        {
            // Diamonds live on the player row, so that row is saved and the money display
            // refreshed.
            UIManager.playerInfo.diamond += dyPurchase.count;
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
            UIManager.currentCommonPanel.UpdateMoney();
        }
        MessageBoxCtrl.ShowUp("购买成功!");
    }
}
