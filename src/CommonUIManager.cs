/*
 * Hosts the shared frame around the main-menu screens. It shows the player's weapon pieces, coins
 * and diamonds, and switches which screen sits beneath it. OpenCommonPanel builds the prefab under
 * the UI root and runs Init, which fills the currency labels and opens either the home screen or
 * the map screen. OpenPanel closes the screen stored in UIManager.uiPanelDic under the current
 * index, removes that entry, then opens the new screen through its static opener and stores it
 * under the new index. On every switch after the first, tweens on the title and the content fade
 * play.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonUIManager : GameCtrlBase
{
    /// <summary>
    /// 0 means no screen is open yet, so OpenPanel treats the call as the first one and skips the
    /// close step.
    /// </summary>
    public int curPanelIndex = 0;   //1.主界面 2.地图 3.武器 4.合成 5.角色 6.防具 7.仓库 8.军备库
    /// <summary>
    /// Indexed by curPanelIndex minus one, so index 8 shows the last entry.
    /// </summary>
    string[] titleList = { "主页", "地图", "武器", "合成", "角色", "防具", "仓库", "军备库" };

    TweenPosition[] titleTp;
    public TweenAlpha ta;
    /// <summary>
    /// Stays true until the first OpenPanel finishes, so the opening screen appears without the
    /// fade and title tweens.
    /// </summary>
    bool firstOpen = true;

    /// <summary>
	/// 实例化窗口
	/// </summary>
	public static CommonUIManager OpenCommonPanel()
    {
        //加载资源
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/CommonPanel"));
        go.name = "CommonPanel";

        CommonUIManager ui = go.GetComponent<CommonUIManager>();

        //调用初始化方法
        ui.Init();

        //将自己返回
        return ui;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
        UpdateMoney();

        // When UIManager.isMap is set, the map screen opens instead of home. The flag is cleared
        // so the next Init opens home again.
        if(!UIManager.isMap)
        {
            OpenPanel("1");
            this["title"].Set(titleList[0]);
        } 
        else
        {
            UIManager.isMap = false;
            OpenPanel("2");
            this["title"].Set(titleList[1]);
        }

        // Fetched after the first OpenPanel, which is safe because that call never reads titleTp
        // while firstOpen is still true.
        titleTp = this["titletp"].target.GetComponents<TweenPosition>();

        base.Init();
    }

    public void UpdateMoney()
    {
        this["weaponpiece"].Set(UIManager.playerInfo.weaponpiece);
        this["coin"].Set(UIManager.playerInfo.coin);
        this["diamond"].Set(UIManager.playerInfo.diamond);
    }

    //设置当前面板
    public void OpenPanel(string index)
    {
        // While the compose screen is playing its animation, every switch request is refused.
        if (curPanelIndex == 4 && ComposeUIManager.isComposeAnimationPlaying)
            return;

        if (curPanelIndex != int.Parse(index))
        {
            if (curPanelIndex != 0)
            {                
                // The fade is not reset when heading to index 8, and it is not replayed for 8
                // below.
                if(int.Parse(index) != 8)
                    ta.ResetToBeginning();

                UIManager.uiPanelDic[curPanelIndex].Close();
                UIManager.uiPanelDic.Remove(curPanelIndex);
            }

            curPanelIndex = int.Parse(index);

            if (curPanelIndex != 8)
            {    
                // Slides the highlight 200 units per step. Index 3 gives (400, 0, 0) and index 1
                // gives the origin.
                this["select"].Set(Vector3.right * 200 * (curPanelIndex - 1));
                if(!firstOpen)
                {
                    ta.ResetToBeginning();
                    ta.PlayForward();
                }

            }

            // Each case calls that screen's static opener. An index outside 1..8 opens nothing,
            // but it still becomes curPanelIndex.
            switch (curPanelIndex)
            {
                case 1:
                    UIManager.uiPanelDic.Add(1, MainMenuUIManager.OpenMainMenuPanel());
                    break;
                case 2:
                    UIManager.uiPanelDic.Add(2, MapUIManager.OpenMapPanel());
                    break;
                case 3:
                    UIManager.uiPanelDic.Add(3, WeaponUIManager.OpenWeaponPanel());
                    break;
                case 4:
                    UIManager.uiPanelDic.Add(4, ComposeUIManager.OpenComposePanel());
                    break;
                case 5:
                    UIManager.uiPanelDic.Add(5, CharacterUIManager.OpenCharacterPanel());
                    break;
                case 6:
                    UIManager.uiPanelDic.Add(6, EquipmentUIManager.OpenEquipmentPanel());
                    break;
                case 7:
                    UIManager.uiPanelDic.Add(7, StoreUIManager.OpenStorePanel());
                    break;
                case 8:
                    UIManager.uiPanelDic.Add(8, ShopUIManager.OpenShopPanel());
                    break;
            }

            if(!firstOpen)
            {
                titleTp[0].ResetToBeginning();
                titleTp[0].PlayForward();
            }

            if(firstOpen)
            {
                firstOpen = false;
            }
        }
    }

    public void ChangeTitle()
    {
        // Expects curPanelIndex from 1 to 8. It plays the second title tween after the text
        // changes.
        this["title"].Set(titleList[curPanelIndex - 1]);
        titleTp[1].ResetToBeginning();
        titleTp[1].PlayForward();
    }

    public void OpenSettingsPanel()
    {
        SettingsUIManager.OpenSettingsPanel();
    }
}
