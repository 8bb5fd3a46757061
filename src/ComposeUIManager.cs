/*
 * Runs the weapon compose screen. It lists every static gun as a ComposeItem in a grid per gun
 * type, shows four MaterialInfoItem slots, and composes the selected gun for 100 coins. Compose
 * charges the coins, spends one of each of the four materials and rolls each slot against a
 * quality-based chance. It saves the outcome (a new level 1 gun, one weapon piece, or nothing)
 * before any animation runs. ComposeAnimation then plays the slots in order and opens a reward
 * panel or failure message, whose close callback OnComposeFinished unlocks the screen. The static
 * isComposeAnimationPlaying flag also blocks screen switches from the common panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComposeUIManager : GameCtrlBase
{
    int curWeaponType = 0;
    List<MaterialInfoItem> materialInfoList = new List<MaterialInfoItem>();
    ComposeItem selectedComposeItem;
	/// <summary>
	/// Chance in percent that one slot succeeds, indexed by gun quality minus one. Quality 3 gives
	/// 75.
	/// </summary>
	int[] composeProbability = { 95, 95, 75, 65 };
	/// <summary>
	/// Chance in percent of a weapon piece when the compose fails, indexed by quality minus one.
	/// Quality 2 gives 20.
	/// </summary>
	int[] pieceProbability = { 10, 20, 30, 40};

	/// <summary>
	/// Static so that CommonUIManager can read it. It is true from the start of the animation until
	/// OnComposeFinished.
	/// </summary>
	public static bool isComposeAnimationPlaying = false;
    List<bool> composeResult = new List<bool>();
	bool isWeaponPiece = false;
	int weaponPieceCount = 0;
	DyGun composeSuccessedDyGun = null;

	public static GameCtrlBase OpenComposePanel()
    {
        //加载资源
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/ComposePanel"));
        go.name = "ComposePanel";

        ComposeUIManager ui = go.GetComponent<ComposeUIManager>();

        //调用初始化方法
        ui.Init();

        //将自己返回
        return ui;
    }

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    void InitUI()
    {
        ShowWeaponList();
        ShowComposeMaterialList();
        SelectWeaponType("1");
        this["btn_compose"].Set(Color.grey);
        this["price"].Set("");
    }

    //显示武器
    void ShowWeaponList()
    {
        StGun[] stGuns = LocalDataService.GetAllStGuns();

        for (int i = 0; i < stGuns.Length; i++)
        {
            // Each gun goes into the grid named after its gun type, e.g. type 2 goes into
            // weaponGrid2.
            ComposeItem.ShowComposeItem(this["weaponGrid" + stGuns[i].gun].target.gameObject, stGuns[i],SelectWeapon);
            this["weaponGrid" + stGuns[i].gun].Set(true);
        }
    }

    //显示合成材料
    void ShowComposeMaterialList()
    {
        // The material grid must have at least four children, and each slot is given its position
        // i.
        for (int i = 0; i < 4; i++)
        {
            materialInfoList.Add(MaterialInfoItem.ShowMaterial(this["composeMaterialGrid"].target.transform.GetChild(i).gameObject,i));
        }
    }

    //选择武器类型
    public void SelectWeaponType(string index)
    {
        if (isComposeAnimationPlaying)
            return;

        // Choosing the type already shown does nothing.
        if (curWeaponType == int.Parse(index))
            return;

        // curWeaponType starts at 0, so the first call only turns the new type on.
        if (curWeaponType != 0)
        {            
            this["weaponPanel" + curWeaponType].target.gameObject.SetActive(false);
            this["select" + curWeaponType].target.gameObject.SetActive(false);
        }

        curWeaponType = int.Parse(index);

        this["weaponPanel" + curWeaponType].target.gameObject.SetActive(true);
        this["select" + curWeaponType].target.gameObject.SetActive(true);
    }

    //选择武器
    public void SelectWeapon(ComposeItem composeItem)
    {
        if (selectedComposeItem == composeItem)
            return;

        if(selectedComposeItem)
        {
            selectedComposeItem.UnSelect();
        }        
        
        selectedComposeItem = composeItem;
        selectedComposeItem.UpdateUI();

        // Assumes the selected gun lists four materials, one for each of the four slots, filled in
        // key order.
        StMaterial[] keys = new StMaterial[4];
        selectedComposeItem.materials.Keys.CopyTo(keys,0);

        for (int i = 0; i < keys.Length; i++)
        {           
            materialInfoList[i].UpdateUI(keys[i],selectedComposeItem.materials[keys[i]]);
        }

        // The button is white only when each material is held with a count above zero and coins
        // cover the 100 price.
        this["btn_compose"].Set(selectedComposeItem.isComposable && UIManager.playerInfo.coin >= 100? Color.white : Color.grey);
        this["price"].Set("合成价格:100");
    }

    /// <summary>
    /// Callback for the gift popup. It reloads the material counts so the selected item and the
    /// slots show what the reward added.
    /// </summary>
    void OnGainReward()
    {
        selectedComposeItem.UpdateUI();
        StMaterial[] keys = new StMaterial[4];
        selectedComposeItem.materials.Keys.CopyTo(keys, 0);

        for (int i = 0; i < keys.Length; i++)
        {
            materialInfoList[i].UpdateUI(keys[i], selectedComposeItem.materials[keys[i]]);
        }
    }

    public void Compose()
    {
        if(isComposeAnimationPlaying)
            return;

        if (!selectedComposeItem)
            return;

        if(!selectedComposeItem.isComposable)
        {
            Gift3Popup.OpenGift3Popup(OnGainReward);
            return;
        }

        if (UIManager.playerInfo.coin < 100)
        {
            MessageBoxCtrl.ShowUp("金币不足!");
            return;
        }

        // Coins are taken and saved before the roll, so a failed compose still costs 100.
        UIManager.playerInfo.coin -= 100;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        UIManager.currentCommonPanel.UpdateMoney();

        composeResult.Clear();


        int successProbability = composeProbability[selectedComposeItem.stGun.quality - 1];
        for (int i = 0; i < materialInfoList.Count; i++)
        {
            Debug.Log("第" + (i + 1) + "个零件成功几率:" + successProbability + "%");
            // Range(1, 101) yields 1 to 100, so the test passes with a successProbability percent
            // chance. Each slot also loses one material, which is saved.
            composeResult.Add(UnityEngine.Random.Range(1, 101) <= successProbability);

            materialInfoList[i].dyMaterial.num--;
            LocalDataService.UpdateDyMaterial(materialInfoList[i].dyMaterial);
        }

        weaponPieceCount = 0;
        isWeaponPiece = false;
        composeSuccessedDyGun = null;

        int successCount = 0;
        for (int i = 0; i < composeResult.Count; i++)
        {
            successCount += composeResult[i] ? 1 : 0;
        }

        // Two or more passing slots out of four yield a new level 1 gun, e.g. true, false, true,
        // false counts 2. Otherwise a float roll against pieceProbability may grant one weapon
        // piece, saved at once.
        if (successCount >= 2)
        {
            DyGun dyGun = new DyGun();
            dyGun.stgun_id = selectedComposeItem.stGun.id;
            dyGun.level = 1;
            dyGun.exp = 0;
            LocalDataService.InsertDyGun(dyGun);
            composeSuccessedDyGun = dyGun;
            isWeaponPiece = false;
        }
        else if (UnityEngine.Random.Range(0f, 100f) <= pieceProbability[selectedComposeItem.stGun.quality - 1])
        {
            isWeaponPiece = true;
            weaponPieceCount = 1;
            Debug.Log("合成碎片" + weaponPieceCount + "个");
            UIManager.playerInfo.weaponpiece += weaponPieceCount;
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

        }
        else
        {
            composeSuccessedDyGun = null;
            Debug.Log("fail!");
        }
        
        // All results are decided and saved before the coroutine starts; it only displays them.
        StartCoroutine(ComposeAnimation());        
    }

    IEnumerator ComposeAnimation()
    {
        isComposeAnimationPlaying = true;
        this["composeready"].target.gameObject.SetActive(false);
        this["composing"].target.gameObject.SetActive(true);

        for (int i = 0; i < materialInfoList.Count; i++)
        {
            // Waits for each slot's animation to finish before starting the next one.
            yield return StartCoroutine(materialInfoList[i].ComposeAnimation(composeResult[i]));
        }

        if (composeSuccessedDyGun != null)
        {
            RewardUIManager.OpenRewardPanel(new Map<int, int>() { { composeSuccessedDyGun.stgun_id, 1 } }, OnComposeFinished);
        }
        else if (isWeaponPiece)
        {
            // Weapon pieces are passed to the reward panel under key 999, with the piece count as
            // the value.
            RewardUIManager.OpenRewardPanel(new Map<int, int>() { { 999, weaponPieceCount } }, OnComposeFinished);
        }
        else
        {
            MessageBoxCtrl.ShowUp("合成失败!", OnComposeFinished);
        }
    }

    void OnComposeFinished()
    {
        for (int i = 0; i < materialInfoList.Count; i++)
        {   
            // Any slot that reached zero greys the button and marks the selected gun as not
            // composable. Every slot is then cleared.
            if(materialInfoList[i].dyMaterial.num == 0)
            {
                materialInfoList[i].Disable();
                selectedComposeItem.Disable();
                this["btn_compose"].Set(Color.grey);
            }

            materialInfoList[i].Clear();
        }

        isComposeAnimationPlaying = false;
        this["composeready"].target.gameObject.SetActive(true);
        this["composing"].target.gameObject.SetActive(false);
        UIManager.currentCommonPanel.UpdateMoney();
    }
}
