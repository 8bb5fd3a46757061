/*
 * Represents one experience-card entry in the weapon screen. ShowExpCardItem clones the prefab
 * under a parent and stores the weapon screen, the card's static and owned data, and a callback.
 * It then shows the quality colour, icon, name and count. Selection is shared through
 * weaponUI.selectedExpCard, so one card at a time is highlighted.
 */
using UnityEngine;
using System;

public class ExpCardItem : GameCtrlBase
{   
    WeaponUIManager weaponUI;
    public StExpCard stExpCard;
    public DyExpCard dyExpCard;
    Action onSelect;
    public TweenScale selectTS;

    public static ExpCardItem ShowExpCardItem(GameObject parent,WeaponUIManager _weaponUI ,StExpCard _stExpCard,DyExpCard _dyExpCard,Action _onSelect)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/ExpCardItem"));
        // The object is named 10 minus the card id, e.g. id 3 gives "7".
        go.name = (10 - _stExpCard.id).ToString();

        ExpCardItem expCardItem = go.GetComponent<ExpCardItem>();

        expCardItem.weaponUI = _weaponUI;
        expCardItem.stExpCard = _stExpCard;
        expCardItem.dyExpCard = _dyExpCard;
        expCardItem.onSelect = _onSelect;

        expCardItem.Init();

        return expCardItem;
    }
    
    protected override void Init()
    {
        InitUI();

        base.Init();
    }

    void InitUI()
    {
        this["quality"].Set(UIManager.QualityColorList[stExpCard.quality - 1]);
        this["icon"].Set("EXP" + stExpCard.id);
        this["name"].Set(stExpCard.name);
        this["count"].Set(dyExpCard.count);
       
    }

    public void Select()
    {
        // Repeat taps on the selected card do nothing, including the callback.
        if (weaponUI.selectedExpCard == this)
            return;

        if (weaponUI.selectedExpCard != null)
        {
            weaponUI.selectedExpCard.UnSelect();
        }

        weaponUI.selectedExpCard = this;

        this["select"].target.gameObject.SetActive(true);
        selectTS.ResetToBeginning();
        selectTS.PlayForward();

        // Runs after selectedExpCard points at this card, so the callback can read it.
        onSelect();
    }

    public void UnSelect()
    {
        this["select"].target.gameObject.SetActive(false);
    }

    public void OnUpgrade()
    {
        // Does nothing at zero. Otherwise it takes one card, saves it and refreshes the label.
        if (dyExpCard.count <= 0)
            return;

        dyExpCard.count--;
        LocalDataService.UpdateDyExpCard(dyExpCard);
        this["count"].Set(dyExpCard.count);
    }
}
