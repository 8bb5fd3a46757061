/*
 * Store screen with a weapons tab and a materials tab. Each tab is a grid of StoreItem cells built
 * from the player's gun and material records, and a detail pane shows the selected cell. Tabs are
 * numbered 1 and 2 in curStoreListType and in object names. The selection for each tab lives in
 * selectedStoreItemList at index tab minus one, matching the Store_Item_Type values. Selecting a
 * cell or switching tabs goes through Select, which fills the detail pane and replays its tweens.
 * UpdateWeaponList and UpdateMaterial add, refresh or remove cells as the inventory changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreUIManager : GameCtrlBase
{
    /// <summary>
    /// Slot 0 holds the selected weapon cell and slot 1 the selected material cell.
    /// StoreItem.Select writes these slots directly.
    /// </summary>
    public List<StoreItem> selectedStoreItemList = new List<StoreItem> { null, null };

    /// <summary>
    /// The open tab, 1 or 2. It is 0 before the first SelectStoreListType call.
    /// </summary>
    int curStoreListType;

    List<StoreItem> weaponList = new List<StoreItem>();
    List<StoreItem> materialList = new List<StoreItem>();

    /// <summary>
    /// Guards the one-time scroll reset that runs the first time the materials tab opens.
    /// </summary>
    bool firstOpen = true;

    public TweenPosition storePanelTP;
    bool storePanelTPIsIn;
    public TweenPosition subPanelTP;
    public TweenAlpha subPanelTA;
    public TweenPosition detailInfoTP;
    public TweenScale detailInfoTS;
    public TweenAlpha detailInfoTA;

    public static GameCtrlBase OpenStorePanel()
    {
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/StorePanel"));
        go.name = "StorePanel";
        StoreUIManager storeUIManager = go.GetComponent<StoreUIManager>();
        storeUIManager.Init();
        return storeUIManager;
    }

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    void InitUI()
    {
        ShowWeaponList();
        ShowMaterialList();
        SelectStoreListType("1");
    }

    void ShowWeaponList()
    {
        DyGun[] dyGuns = LocalDataService.GetAllDyGuns();
        for (int i = 0; i < dyGuns.Length; i++)
        {
            StGun stGun = LocalDataService.GetStGunById(dyGuns[i].stgun_id);
            // Each cell gets this manager's Select as its callback, so clicking a cell fills the
            // detail pane.
            weaponList.Add(StoreItem.ShowStoreItem(this["grid1"].target.gameObject, StoreItem.Store_Item_Type.Weapon, this, stGun, dyGuns[i], null, null, Select));
        }
    }

    void ShowMaterialList()
    {
        DyMaterial[] dyMaterials = LocalDataService.GetAllDyMaterials();
        for (int i = 0; i < dyMaterials.Length; i++)
        {
            StMaterial stMaterial = LocalDataService.GetStMaterialById(dyMaterials[i].st_id);
            materialList.Add(StoreItem.ShowStoreItem(this["grid2"].target.gameObject, StoreItem.Store_Item_Type.Material, this, null, null, stMaterial, dyMaterials[i], Select));
        }
    }

    public void SelectStoreListType(string index)
    {
        if (curStoreListType == int.Parse(index))
        {
            return;
        }
        if (curStoreListType != 0)
        {
            this["subPanel" + curStoreListType].target.gameObject.SetActive(false);
            this["select" + curStoreListType].target.gameObject.SetActive(false);
        }
        curStoreListType = int.Parse(index);
        this["subPanel" + curStoreListType].target.gameObject.SetActive(true);
        this["select" + curStoreListType].target.gameObject.SetActive(true);
        // Only on the first switch to the materials tab does Fix reset that tab's scroll view.
        if (firstOpen && curStoreListType == 2)
        {
            firstOpen = false;
            StartCoroutine(Fix());
        }
        // Restores the detail pane for the selection remembered for the new tab, or blanks it if
        // that tab has none.
        UpdateSelectedDetail();

        subPanelTP.ResetToBeginning();
        subPanelTP.PlayForward();
        subPanelTA.ResetToBeginning();
        subPanelTA.PlayForward();
    }

    IEnumerator Fix()
    {
        // Waits until the end of the current frame, then zeroes the local position and clip offset
        // of the grid's parent panel.
        yield return new WaitForEndOfFrame();
        this["grid" + curStoreListType].target.transform.parent.localPosition = Vector3Int.zero;
        this["grid" + curStoreListType].target.transform.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

    void UpdateSelectedDetail()
    {
        if (selectedStoreItemList[curStoreListType - 1] == null)
        {
            // This tab has no selection, so the text fields are cleared and placeholder sprite
            // names are set.
            this["name"].Set("");
            this["quality"].Set("");
            this["qualitylabel"].Set("weaponrank_99999");
            this["type"].Set("");
            this["icon"].Set("material9999");
        }
        else
        {
            Select(selectedStoreItemList[curStoreListType - 1].stGun, selectedStoreItemList[curStoreListType - 1].dyGun, selectedStoreItemList[curStoreListType - 1].stMaterial, selectedStoreItemList[curStoreListType - 1].dyMaterial);
        }
    }

    void Select(StGun stGun, DyGun dyGun, StMaterial stMaterial, DyMaterial dyMaterial)
    {
        // A non-null stGun means a weapon cell. Otherwise the material data is used, with its
        // one-based quality shifted down by one for the color and the rank sprite.
        if (stGun != null)
        {
            this["name"].Set(stGun.name);
            this["quality"].Set(stGun.qualityType);
            this["qualitycolor"].Set(UIManager.QualityColorList[stGun.quality]);
            this["qualitylabel"].Set("weaponrank_" + stGun.quality);
            this["type"].Set(stGun.gunType);
            this["icon"].Set("Weapon" + stGun.id);
            this["description"].Set(stGun.description);
        }
        else
        {
            this["name"].Set(stMaterial.name);
            this["quality"].Set(stMaterial.qualityType);
            this["qualitycolor"].Set(UIManager.QualityColorList[stMaterial.quality - 1]);
            this["qualitylabel"].Set("weaponrank_" + (stMaterial.quality - 1));
            this["type"].Set(stMaterial.partType);
            this["icon"].Set("WeaponPart_" + stMaterial.id);
            this["description"].Set(stMaterial.description);
        }
        this["icon"].target.GetComponent<UISprite>().MakePixelPerfect();
        // The outer pane slides in only once per panel instance, while the detail tweens restart
        // on every selection.
        if (!storePanelTPIsIn)
        {
            storePanelTPIsIn = true;
            storePanelTP.ResetToBeginning();
            storePanelTP.PlayForward();
        }
        detailInfoTP.ResetToBeginning();
        detailInfoTP.PlayForward();
        detailInfoTS.ResetToBeginning();
        detailInfoTS.PlayForward();
        detailInfoTA.ResetToBeginning();
        detailInfoTA.PlayForward();
    }

    void UpdateWeaponList(StGun stGun, DyGun dyGun)
    {
        weaponList.Add(StoreItem.ShowStoreItem(this["grid1"].target.gameObject, StoreItem.Store_Item_Type.Weapon, this, stGun, dyGun, null, null, Select));
        this["grid1"].Set(true);
    }

    void UpdateMaterial(StMaterial stMaterial, DyMaterial dyMaterial, bool needDestroy)
    {
        // Cells are matched by static material id, and Find returns null when no cell matches.
        StoreItem storeItem = materialList.Find(x => x.stMaterial.id == stMaterial.id);
        if (needDestroy)
        {
            // The detail pane is blanked only if the removed cell is the selected one and the
            // materials tab is open. The material selection slot is cleared in every case.
            if (selectedStoreItemList[1] == storeItem && curStoreListType == 2)
            {
                this["name"].Set("");
                this["quality"].Set("");
                this["qualitylabel"].Set("weaponrank_99999");
                this["type"].Set("");
                this["icon"].Set("material9999");
            }
            selectedStoreItemList[1] = null;
            materialList.Remove(storeItem);
            Destroy(storeItem.gameObject);
            this["grid2"].Set(true);
        }
        else
        {
            // Unity's bool conversion of a component is false for null, so a material without a
            // cell gets a new one.
            if (storeItem)
            {
                storeItem.UpdateUI(stMaterial, dyMaterial);
            }
            else
            {
                materialList.Add(StoreItem.ShowStoreItem(this["grid2"].target.gameObject, StoreItem.Store_Item_Type.Material, this, null, null, stMaterial, dyMaterial, Select));
                this["grid2"].Set(true);
            }
        }
    }

    /// <summary>
    /// Follows the same update-or-add path as the non-destroying branch of the private overload.
    /// </summary>
    public void UpdateMaterial(StMaterial stMaterial, DyMaterial dyMaterial)
    {
        StoreItem storeItem = materialList.Find(x => x.stMaterial.id == stMaterial.id);
        if (storeItem)
        {
            storeItem.UpdateUI(stMaterial, dyMaterial);
        }
        else
        {
            materialList.Add(StoreItem.ShowStoreItem(this["grid2"].target.gameObject, StoreItem.Store_Item_Type.Material, this, null, null, stMaterial, dyMaterial, Select));
            this["grid2"].Set(true);
        }
    }
}
