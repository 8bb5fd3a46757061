/*
 * A single selectable store cell for either a weapon or a material. ShowStoreItem instantiates the
 * prefab under a grid and stores the static and dynamic data, the owning StoreUIManager and a
 * selection callback. It then fills the icon, name, quality color and count. Select keeps one
 * selection per item type in the manager's selectedStoreItemList and passes the item's data to the
 * callback.
 */
using UnityEngine;
using System;

public class StoreItem : GameCtrlBase
{
    public enum Store_Item_Type
    {
        /// <summary>
        /// Weapon is 0 and Material is 1, and these values index the manager's
        /// selectedStoreItemList.
        /// </summary>
        Nothing = -1, Weapon, Material
    }
    Store_Item_Type storeItemType = Store_Item_Type.Nothing;
    StoreUIManager storeUI;

    public StGun stGun;
    public DyGun dyGun;
    public StMaterial stMaterial;
    public DyMaterial dyMaterial;
    Action<StGun, DyGun, StMaterial, DyMaterial> onSelect;
    public TweenScale selectTS;

    public UILabel num;

    public static StoreItem ShowStoreItem(GameObject parent, Store_Item_Type _storeItemType, StoreUIManager _storeUI, StGun _stGun, DyGun _dyGun, StMaterial _stMaterial, DyMaterial _dyMaterial, Action<StGun, DyGun, StMaterial, DyMaterial> _onSelect)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/StoreItem"));
        switch (_storeItemType)
        {
            case Store_Item_Type.Weapon:
                go.name = MyTools.FormatWeaponName(_stGun); break;
            case Store_Item_Type.Material:
                go.name = MyTools.FormatMaterialName(_stMaterial); break;
        }
        StoreItem storeItem = go.GetComponent<StoreItem>();
        storeItem.storeItemType = _storeItemType;
        storeItem.storeUI = _storeUI;
        storeItem.stGun = _stGun;
        storeItem.dyGun = _dyGun;
        storeItem.stMaterial = _stMaterial;
        storeItem.dyMaterial = _dyMaterial;
        storeItem.onSelect = _onSelect;
        storeItem.Init();
        return storeItem;
    }

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    void InitUI()
    {
        switch (storeItemType)
        {
            case Store_Item_Type.Weapon:
                this["quality"].Set(UIManager.QualityColorList[stGun.quality]);
                this["icon"].Set("weapon" + stGun.id);
                this["name"].Set(stGun.name);
                num.text = "";
                break;
            case Store_Item_Type.Material:
                // Material quality is one-based, so it is shifted down by one to index the shared
                // color list. Weapon quality is used as is.
                this["quality"].Set(UIManager.QualityColorList[stMaterial.quality - 1]);
                this["icon"].Set("WeaponPart_" + stMaterial.id);
                this["name"].Set(stMaterial.name);
                num.text = dyMaterial.num.ToString();
                break;
        }
    }

    public void Select()
    {
        // Clicking the item that is already selected does nothing. Otherwise the item of the same
        // type selected before it loses its highlight.
        if (storeUI.selectedStoreItemList[(int)storeItemType] == this)
        {
            return;
        }
        if (storeUI.selectedStoreItemList[(int)storeItemType] != null)
        {
            storeUI.selectedStoreItemList[(int)storeItemType].UnSelect();
        }
        storeUI.selectedStoreItemList[(int)storeItemType] = this;
        this["select"].target.gameObject.SetActive(true);
        selectTS.ResetToBeginning();
        selectTS.PlayForward();

        // A weapon item passes null for the material arguments, and a material item passes null
        // for the gun arguments.
        onSelect(stGun, dyGun, stMaterial, dyMaterial);
    }

    public void UnSelect()
    {
        this["select"].target.gameObject.SetActive(false);
    }

    public void UpdateUI(StMaterial stMaterial, DyMaterial dyMaterial)
    {
        this.stMaterial = stMaterial;
        // The stMaterial reference is replaced, but the count is copied into the existing
        // dyMaterial object instead of swapping that object.
        this.dyMaterial.num = dyMaterial.num;
        this.num.text = dyMaterial.num.ToString();
    }
}
