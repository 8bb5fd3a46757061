/*
 * Represents one weapon entry in the compose screen. ShowComposeItem clones the prefab under a
 * grid and stores the gun data and a selection callback. Init then draws the name, icon and
 * quality colours, and shows whether the player holds every material. The materials map pairs each
 * static material listed in stGun.material with the player's owned record, which may be null. The
 * compose screen reads materials and isComposable, calls UpdateUI to refresh them, and calls
 * Disable when a material runs out.
 */
using System;
using UnityEngine;

public class ComposeItem : GameCtrlBase
{
    public StGun stGun;
    public bool isComposable = true;
    public Map<StMaterial, DyMaterial> materials = new Map<StMaterial, DyMaterial>();
    Action<ComposeItem> onSelect;
    TweenScale ts;

    public static void ShowComposeItem(GameObject parent, StGun _stGun, Action<ComposeItem> _onSelect)
    {
        ComposeItem composeItem = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/ComposeItem")).GetComponent<ComposeItem>();
        composeItem.stGun = _stGun;
        composeItem.onSelect = _onSelect;
        composeItem.Init();
    }

    protected override void Init()
    {
        InitUI();

        ts = this["select"].target.GetComponent<TweenScale>();      

        base.Init();
    }

    void InitUI()
    {
        this["name"].Set(stGun.name);
        // Quality is 1-based, so quality 2 reads the second entry of each colour list.
        this["namecolor"].Set(UIManager.nameColorList[stGun.quality - 1]);
        this["icon"].Set("Weapon" + stGun.id);
        isComposable = true;

        // stGun.material is a comma-separated list of material ids, and each id must parse as an
        // int.
        string[] materialIds = stGun.material.Split(',');
        foreach (var item in materialIds)
        {
            StMaterial stMaterial = LocalDataService.GetStMaterialById(int.Parse(item));

            DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(stMaterial.id);
            materials.Add(stMaterial,dyMaterial);

            // Once a material is missing (null record) or has a zero count, isComposable stays
            // false for the rest of the loop.
            if(isComposable) isComposable = dyMaterial == null? false : dyMaterial.num == 0 ? false: true;           
        }

        this["composable"].Set(isComposable ? "可合成" : "材料不足");
        this["imcomposable"].target.gameObject.SetActive(!isComposable);

        this["bgcolor"].Set(UIManager.bgColorList[stGun.quality - 1]);
        this["quality"].Set("weaponrank_" + stGun.quality);
        this["namebgcolor"].Set(UIManager.titleColorList[stGun.quality - 1]);
        this["framecolor"].Set(UIManager.titleColorList[stGun.quality - 1]);
    }

    public void UpdateUI()
    {
        isComposable = true;

        string[] materialIds = stGun.material.Split(',');
        // Cleared first so that repeated refreshes rebuild the pairs from current storage.
        materials.Clear();
        for (int i = 0; i < materialIds.Length; i++)
        {
            StMaterial stMaterial = LocalDataService.GetStMaterialById(int.Parse(materialIds[i]));

            DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(stMaterial.id);
            materials.Add(stMaterial, dyMaterial);

            if (isComposable) isComposable = dyMaterial == null ? false : dyMaterial.num == 0 ? false : true;
        }

        this["composable"].Set(isComposable ? "可合成" : "材料不足");
        this["imcomposable"].target.gameObject.SetActive(!isComposable);
    }

    public void Select()
    {
        // The callback runs before the highlight is shown. The tween replays even when this item
        // was already selected.
        onSelect(this);
        this["select"].target.gameObject.SetActive(true);              
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    public void UnSelect()
    {        
        this["select"].target.gameObject.SetActive(false);
    }

    public void Disable()
    {
        // Marks the entry unavailable without rechecking storage. The next UpdateUI recomputes the
        // flag from the material counts.
        isComposable = false;
        this["composable"].Set("材料不足");
        this["imcomposable"].target.gameObject.SetActive(true);
    }
}
