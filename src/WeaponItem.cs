/*
 * One cell in the weapon list. ShowWeapon instantiates the prefab under a grid, stores the gun
 * data, the owning WeaponUIManager and a callback, and fills quality, icon, name and level. Select
 * keeps a single selected cell in weaponUI.selectedWeapon. It removes the highlight from the cell
 * selected before and replays the select tween before calling the callback.
 */
using UnityEngine;
using System;

public class WeaponItem : GameCtrlBase
{
    WeaponUIManager weaponUI;

    public StGun stGun;
    public DyGun dyGun;
    Action onSelect;
    public TweenScale selectTS;

    public static WeaponItem ShowWeapon(GameObject parent, WeaponUIManager _weaponUI, StGun _stGun, DyGun _dyGun, Action _onSelect)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/WeaponItem"));
        go.name = MyTools.FormatWeaponName(_stGun);
        WeaponItem weaponItem = go.GetComponent<WeaponItem>();
        weaponItem.weaponUI = _weaponUI;
        weaponItem.stGun = _stGun;
        weaponItem.dyGun = _dyGun;
        weaponItem.onSelect = _onSelect;
        weaponItem.Init();
        return weaponItem;
    }

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    void InitUI()
    {
        this["quality1"].Set(UIManager.QualityColorList[stGun.quality]);
        this["quality2"].Set(stGun.qualityType);
        this["quality2color"].Set(UIManager.QualityColorList[stGun.quality]);
        this["icon"].Set("weapon" + stGun.id);
        this["name"].Set(stGun.name);
        this["qualityicon"].Set("weaponrank_" + stGun.quality);
        // The level label is the level number followed by the 级 suffix.
        this["level"].Set(dyGun.level + "级");
    }

    public void UpdateUI()
    {
        // Rereads dyGun.level, so the label shows changes made to that object after the cell was
        // built.
        this["level"].Set(dyGun.level + "级");
    }

    public void Select()
    {
        // Clicking the selected cell again neither replays the tween nor calls onSelect.
        if (weaponUI.selectedWeapon == this)
        {
            return;
        }
        if (weaponUI.selectedWeapon != null)
        {
            weaponUI.selectedWeapon.UnSelect();
        }
        weaponUI.selectedWeapon = this;
        this["select"].target.gameObject.SetActive(true);
        selectTS.ResetToBeginning();
        selectTS.PlayForward();
        onSelect();
    }

    public void UnSelect()
    {
        this["select"].target.gameObject.SetActive(false);
    }
}
