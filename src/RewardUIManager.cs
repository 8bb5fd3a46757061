/*
 * A popup listing rewards. OpenRewardPanel stores the id-to-count map and the close callback, and
 * Init then fills the numbered slots reward1, reward2 and so on with an icon, a name and a count
 * before base.Init runs.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows what was gained; closing it runs onClose.
/// </summary>
public class RewardUIManager : GameCtrlBase
{
    Map<int, int> rewards;

    public static void OpenRewardPanel(Map<int, int> _rewards, Action _onClose)
    {
        GameObject go = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/Popup/RewardPanel"));
        go.name = "RewardPanel";
        RewardUIManager ui = go.GetComponent<RewardUIManager>();
        ui.rewards = _rewards;
        ui.onClose = _onClose;
        ui.Init();
    }

    protected override void Init()
    {
        int i = 1;
        // Slots follow the dictionary's enumeration order, so the prefab needs one set of slot
        // items for each entry.
        foreach (var reward in rewards)
        {
            // Key 999 stands for weapon pieces; any other key is a gun id.
            if (reward.Key == 999)
            {
                this["reward" + i + "icon"].Set("weaponpiece");
                this["reward" + i + "name"].Set("武器碎片");
            }
            else
            {
                StGun stGun = LocalDataService.GetStGunById(reward.Key);
                this["reward" + i + "icon"].Set("Weapon" + stGun.id);
                this["reward" + i + "name"].Set(stGun.name);
            }
            // A value of 3 shows as x3.
            this["reward" + i + "num"].Set("x" + reward.Value);
            i++;
        }
        base.Init();
    }
}
