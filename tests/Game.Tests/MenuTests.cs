/*
 * Drives the scene_ui menu by clicking named UI paths, then checks both what is shown and what
 * LocalDataService has saved. Setup writes saved data before Open, because the menu reads that
 * data while it loads; Open then waits briefly and may switch tab, and SetMaterial fixes one
 * material count. Many expected numbers are worked from the same starting state: 5000 coins, the
 * guns with stgun 1 and 2, and five of exp card 1. Random outcomes such as composing are pinned
 * with UnityEngine.Random.InitState just before the click that uses them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// The 0.1 s run lets start-up work, such as the new-day reset, finish before any check. A tab
    /// of 0 keeps whatever tab the menu chose.
    /// </summary>
    static void Open(int tab = 0)
    {
        EngineLoop.OpenScene("scene_ui");
        EngineLoop.Run(0.1f);
        if (tab > 0) Click("CommonPanel/Tab" + tab);
    }

    /// <summary>
    /// Sets the count rather than adding to it: a missing record is inserted with num, and an
    /// existing one is overwritten.
    /// </summary>
    static void SetMaterial(int stId, int num)
    {
        DyMaterial m = LocalDataService.GetDyMaterialByStId(stId);
        if (m == null) LocalDataService.InsertDyMaterial(new DyMaterial { st_id = stId, num = num });
        else { m.num = num; LocalDataService.UpdateDyMaterial(m); }
    }

    [Fact]
    public void ANewDayResetsTheSignInAndDailyPurchasesAndTheMenuOpensOnTheHomeOrMapTab()
    {
        PlayerInfo info = Info;
        // DayOfYear % 365 + 1 never equals today (day 40 gives 41, day 365 gives 1, day 366 gives
        // 2), so the saved login reads as another day.
        info.lastLoginDay = DateTime.Now.DayOfYear % 365 + 1;
        info.signDay = 7;
        info.isSignUped = true;
        info.dailypurchase = info.firstdoublepurchase = false;
        LocalDataService.UpdatePlayerInfo(info);
        Open();
        // Info is read again to see what Open saved.
        info = Info;
        Assert.Equal(DateTime.Now.DayOfYear, info.lastLoginDay);
        Assert.True(info.signDay == 0 && !info.isSignUped && info.dailypurchase && info.firstdoublepurchase);
        // Index 1 is the home panel, the same one Tab1 opens in the tab test below.
        Assert.Equal(1, UIManager.currentCommonPanel.curPanelIndex);
        Assert.Equal("主页", Text("CommonPanel/Title/title"));
        Assert.Equal("5000", Text("CommonPanel/Money/coin"));
        // Back from a level, the menu opens on the map tab once.
        UIManager.isMap = true;
        Open();
        // Index 2 is the map panel. isMap is cleared as it is used, so it applies to one Open
        // only.
        Assert.Equal((2, false), (UIManager.currentCommonPanel.curPanelIndex, UIManager.isMap));
    }

    [Fact]
    public void EachTabClosesTheOpenPanelAndOpensItsOwn()
    {
        Open();
        Type[] panels = { typeof(MainMenuUIManager), typeof(MapUIManager), typeof(WeaponUIManager), typeof(ComposeUIManager), typeof(CharacterUIManager), typeof(EquipmentUIManager), typeof(StoreUIManager), typeof(ShopUIManager) };
        string[] titles = { "主页", "地图", "武器", "合成", "角色", "防具", "仓库", "军备库" };
        // Starting at 3 and ending with 2 and then 1 means every tab, home included, is opened
        // from a different tab.
        foreach (int tab in new[] { 3, 4, 5, 6, 7, 8, 2, 1 })
        {
            // Single() also asserts that exactly one panel is registered before each switch.
            GameCtrlBase old = UIManager.uiPanelDic.Values.Single();
            Click("CommonPanel/Tab" + tab, 1.2f);
            // Unity's == reports a destroyed object as null, so this checks that the previous
            // panel was destroyed.
            Assert.True(old == null);
            Assert.Equal(tab, UIManager.uiPanelDic.Keys.Single());
            // Tabs are 1-based, so panels and titles are indexed by tab − 1.
            Assert.IsType(panels[tab - 1], UIManager.uiPanelDic[tab]);
            Assert.Equal(titles[tab - 1], Text("CommonPanel/Title/title"));
        }
        Click("CommonPanel/Settings");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SettingsUIManager>());
    }

    [Fact]
    public void AGunIsEquippedAsPrimaryAndAsAssistantButNotInBothSlots()
    {
        LocalDataService.InsertDyGun(new DyGun { stgun_id = 5, level = 1 });
        Open(3);
        Click("WeaponPanel/List/Type5");
        Click("WeaponPanel/List/weaponPanel5/weaponGrid5/4095");
        Click("WeaponPanel/Slot1/Equip");
        Click("WeaponPanel/List/Type1");
        Click("WeaponPanel/List/weaponPanel1/weaponGrid1/4099");
        Click("WeaponPanel/Slot2/Equip");
        DyRole role = LocalDataService.GetDyRoleByStId(1);
        // Roles store DyGun ids, not stgun ids: the inserted stgun 5 gun is the third record, id
        // 3, and gun 1 is the M870.
        Assert.Equal((3, 1), (role.primarygun_id, role.assistantgun_id));
        Assert.Equal("MP5", Text("WeaponPanel/Slot1/name"));
        Assert.Equal("M870", Text("WeaponPanel/Slot2/name"));
        // The M870 is still selected and already sits in slot 2, so equipping it to slot 1 is
        // refused and the primary stays 3.
        Click("WeaponPanel/Slot1/Equip");
        Assert.True(Shown("当前武器已装备!"));
        Assert.Equal(3, LocalDataService.GetDyRoleByStId(1).primarygun_id);
    }

    [Fact]
    public void AnExpCardUpgradesTheGunForCoinsCarryingExpOverLevelsUntilCoinsRunShort()
    {
        Open(3);
        Click("WeaponPanel/Slot1/Upgrade");
        // Grid item 7 holds card 3, whose count falls to 0 below.
        Click("WeaponPanel/Upgrade/expgrid/7");
        Click("WeaponPanel/Upgrade/Upgrade");
        // 400 exp of card III: levels 2 to 5 take 49 + 71 + 92 + 114, leaving 74.
        DyGun gun = LocalDataService.GetDyGunById(1);
        Assert.Equal((5, 74), (gun.level, gun.exp));
        // The upgrade cost 400 coins: 5000 − 400 = 4600.
        Assert.Equal(4600, Info.coin);
        Assert.Equal(0, LocalDataService.GetDyExpCardByStId(3).count);
        Assert.Equal("5级", Text("WeaponPanel/Upgrade/level"));
        // 136 continues the 49, 71, 92, 114 steps as the exp needed for the next level.
        Assert.Equal("74/136", Text("WeaponPanel/Upgrade/explabel"));

        // Only the in-memory player info is cut to 50 coins, which is too few for the next
        // upgrade.
        UIManager.playerInfo.coin = 50;
        Click("WeaponPanel/Upgrade/expgrid/9");
        Click("WeaponPanel/Upgrade/Upgrade");
        Assert.True(Shown("金币不足!"));
        // The refusal spends nothing: card 1 keeps its 5, and the gun keeps its 74 exp.
        Assert.Equal(5, LocalDataService.GetDyExpCardByStId(1).count);
        Assert.Equal(74, LocalDataService.GetDyGunById(1).exp);
    }

    [Fact]
    public void HoldingUpgradeSpendsACardEachTenthOfASecondAndStopsWithOneMessageWhenTheyRunOut()
    {
        Open(3);
        Click("WeaponPanel/Slot1/Upgrade");
        Click("WeaponPanel/Upgrade/expgrid/9");
        GameObject button = GameObject.Find("UI Root/WeaponPanel/Upgrade/Upgrade");
        // OnPress(true) starts the hold the way a pointer press would; OnPress(false) at the end
        // releases it.
        button.SendMessage("OnPress", true);
        EngineLoop.Run(0.25f);
        // The count drops from 5 to 2 in 0.25 s: one card on the press, then one at 0.1 s and one
        // at 0.2 s.
        Assert.Equal(2, LocalDataService.GetDyExpCardByStId(1).count);
        EngineLoop.Run(1f);
        Assert.Equal(0, LocalDataService.GetDyExpCardByStId(1).count);
        // Counting active labels checks that running out shows the message once, not once per tick
        // of the hold.
        Assert.Equal(1, EngineLoop.Objects.Count(g => g.activeInHierarchy && g.GetComponent<UILabel>() != null && g.GetComponent<UILabel>().text == "经验卡已用完!"));
        button.SendMessage("OnPress", false);
    }

    [Fact]
    public void ComposingGivesAGunAPieceOrNothingAndMissingPartsOpenTheMaterialsPack()
    {
        // Three of each part feed exactly three compose attempts, which leaves part 1 at 0.
        foreach (int part in new[] { 1, 4, 7, 10 }) SetMaterial(part, 3);
        Open(4);
        Click("ComposePanel/Type5");
        Click("ComposePanel/weaponPanel5/weaponGrid5/ComposeItem(Clone)");
        // Seeds whose part rolls give four successes, then one (a piece roll of at most 10), then one (no piece).
        foreach (var (seed, popup) in new[] { (0, "RewardPanel"), (8773, "RewardPanel"), (79, "MessageBox") })
        {
            UnityEngine.Random.InitState(seed);
            // The 2.5 s lets the compose finish and its popup appear before Ok is clicked.
            Click("ComposePanel/Compose", 2.5f);
            Click("Popup Root/" + popup + "/Ok");
        }
        // Each attempt costs 100 coins whatever its outcome: 5000 − 3 × 100 = 4700.
        Assert.Equal(4700, Info.coin);
        Assert.Equal(1, Info.weaponpiece);
        // Only the first attempt made the gun; the second gave the piece.
        Assert.Single(LocalDataService.GetAllDyGuns(), g => g.stgun_id == 5);
        Assert.Equal(0, LocalDataService.GetDyMaterialByStId(1).num);
        Assert.Equal("材料不足", Text("ComposePanel/weaponPanel5/weaponGrid5/ComposeItem(Clone)/composable"));
        // With parts missing, Compose opens the materials pack popup instead of composing.
        Click("ComposePanel/Compose");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Gift3Popup>());
    }

    [Fact]
    public void TwoOfFourPartRollsMakeTheGunAndEachRollMeetsTheChanceOfTheGunsQuality()
    {
        // One of each part for both guns tried below.
        foreach (int part in new[] { 1, 4, 7, 10, 3, 6, 9, 12 }) SetMaterial(part, 1);
        Open(4);
        Click("ComposePanel/Type5");
        Transform grid = GameObject.Find("UI Root/ComposePanel/weaponPanel5/weaponGrid5").transform;
        // Seed 770 rolls two parts in 66..95 and two above 95: MP5 (quality 1, 95%) gets two, G28 (quality 4, 65%) none.
        foreach (int i in new[] { 0, 1 })
        {
            // Selects grid entry i, the MP5 first and the G28 second, with the same seed for each
            // attempt.
            grid.GetChild(i).SendMessage("OnClick");
            UnityEngine.Random.InitState(770);
            Click("ComposePanel/Compose", 2.5f);
            Click("Popup Root/" + (i == 0 ? "RewardPanel" : "MessageBox") + "/Ok");
        }
        // Only the MP5 was added to the starting guns 1 and 2.
        Assert.Equal(new[] { 1, 2, 5 }, LocalDataService.GetAllDyGuns().Select(g => g.stgun_id));
        // The G28 attempt, with no part succeeding, gave no piece either.
        Assert.Equal(0, Info.weaponpiece);
    }

    [Fact]
    public void AGunChosenAfterComposingAnotherReadsTheirSharedPartsAfresh()
    {
        SetMaterial(13, 2);
        Open(4);
        Click("ComposePanel/Type5");
        Click("ComposePanel/weaponPanel5/weaponGrid5/ComposeItem(Clone)");
        // Seed 0 succeeds on all four parts, so each pass makes an MP5 and uses up the shared
        // parts.
        for (int i = 0; i < 2; i++)
        {
            UnityEngine.Random.InitState(0);
            Click("ComposePanel/Compose", 2.5f);
            Click("Popup Root/RewardPanel/Ok");
        }
        // The M870 shares parts 4, 7 and 10 with the MP5, now used up.
        Click("ComposePanel/Type1");
        Click("ComposePanel/weaponPanel1/weaponGrid1/ComposeItem(Clone)");
        // The label reflects the counts after the MP5 composes, not counts read when the compose
        // tab opened.
        Assert.Equal("材料不足", Text("ComposePanel/weaponPanel1/weaponGrid1/ComposeItem(Clone)/composable"));
        Click("ComposePanel/Compose");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Gift3Popup>());
        // The refused compose took nothing: part 13 keeps its 2.
        Assert.Equal((0, 2), (LocalDataService.GetDyMaterialByStId(4).num, LocalDataService.GetDyMaterialByStId(13).num));
    }

    [Fact]
    public void EachCharacterIsPreviewedWithItsRoleInfo()
    {
        Open(5);
        StRole[] roles = LocalDataService.GetAllStRoles();
        UIPlayerCtrl[] previews = GameObject.Find("UI Root/CharacterPanel/character").GetComponentsInChildren<UIPlayerCtrl>();
        // Six roles, matched by position with GetAllStRoles.
        for (int i = 1; i <= 6; i++)
        {
            Click("CharacterPanel/Role" + i);
            Assert.Equal(roles[i - 1].info, Text("CharacterPanel/info"));
            Assert.Equal(roles[i - 1].skill1name, Text("CharacterPanel/skill1name"));
            // Only the chosen role's preview sits at the local origin; the others are moved off
            // it.
            Assert.Equal(new[] { i - 1 }, Enumerable.Range(0, 6).Where(p => previews[p].transform.localPosition == Vector3.zero));
        }
        // Every preview, shown or not, has its first weapon active.
        Assert.True(previews.All(p => p.weapons.GetChild(0).gameObject.activeSelf));
    }

    [Fact]
    public void AnEquipmentSlotUpgradesWithMaterialsAndCoinsAndRefusesWhenShort()
    {
        PlayerInfo info = Info;
        // 300 coins pay for exactly the two upgrades below, leaving 0.
        info.coin = 300;
        LocalDataService.UpdatePlayerInfo(info);
        SetMaterial(92, 1);
        Open(6);
        Click("EquipmentPanel/Detail/upgrade/Upgrade", 1.1f);
        Click("EquipmentPanel/Detail/upgrade/Upgrade", 1.1f);
        // equipment1 holds the slot's level, which is 2 after two upgrades.
        Assert.Equal(2, LocalDataService.GetDyRoleByStId(1).equipment1);
        Assert.Equal(0, Info.coin);
        Assert.Null(LocalDataService.GetDyMaterialByStId(91));
        // Two stars are active at level 2.
        Assert.Equal(2, GameObject.Find("UI Root/EquipmentPanel/Equip1/stars").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // A third upgrade lacks materials, so the materials pack opens instead.
        Click("EquipmentPanel/Detail/upgrade/Upgrade");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Gift3Popup>());
        Click("EquipmentPanel/Equip2");
        // The next upgrade, on slot 2 with 0 coins left, is refused: its level stays 0 and
        // material 92 keeps its 1.
        Click("EquipmentPanel/Detail/upgrade/Upgrade");
        Assert.True(Shown("金币不足!"));
        Assert.Equal(0, LocalDataService.GetDyRoleByStId(1).equipment2);
        Assert.Equal(1, LocalDataService.GetDyMaterialByStId(92).num);
    }

    [Fact]
    public void TheInventoryListsOwnedGunsAndMaterialsAndKeepsEachListsDetail()
    {
        Open(7);
        // Two entries, one per owned gun.
        Assert.Equal(2, GameObject.Find("UI Root/StorePanel/Lists/subPanel1/grid1").transform.childCount);
        Click("StorePanel/Lists/subPanel1/grid1/4099");
        Assert.Equal("M870", Text("StorePanel/Detail/info/name"));
        Click("StorePanel/Type2");
        // Switching lists clears the detail until an item of that list is chosen.
        Assert.Equal("", Text("StorePanel/Detail/info/name"));
        Assert.Equal(5, GameObject.Find("UI Root/StorePanel/Lists/subPanel2/grid2").transform.childCount);
        Click("StorePanel/Lists/subPanel2/grid2/4009");
        Assert.Equal("Cloth", Text("StorePanel/Detail/info/name"));
        Assert.Equal("3", Text("StorePanel/Lists/subPanel2/grid2/4009/num"));
        Click("StorePanel/Type1");
        // Returning to list 1 brings back its own earlier choice.
        Assert.Equal("M870", Text("StorePanel/Detail/info/name"));
    }

    [Fact]
    public void EachSignInDayGrantsItsRewardOnceADay()
    {
        // Removing card 3 first means the count of 1 at the end comes from sign-in alone.
        LocalDataService.DeleteDyExpCard(LocalDataService.GetDyExpCardByStId(3));
        Open();
        Click("MainMenuPanel/SignUp");
        for (int day = 1; day <= 7; day++)
        {
            PlayerInfo before = Info;
            int bullets = LocalDataService.GetDyBulletById(11).count;
            Click("SignUpPanel/subpanel1/day" + day + "/gain");
            // A second claim on the same day, on the next day's button, must change nothing; the
            // checks below still see only this day's reward.
            if (day < 7) Click("SignUpPanel/subpanel1/day" + (day + 1) + "/gain");
            PlayerInfo after = Info;
            Assert.True(after.isSignUped);
            Assert.Equal(day, after.signDay);
            // The array is indexed by day, with slot 0 unused: day 2 gives 500 coins, day 3 gives
            // 750 and day 5 gives 1000.
            Assert.Equal(new[] { 0, 0, 500, 750, 0, 1000, 0, 0 }[day], after.coin - before.coin);
            Assert.Equal(day == 6 ? 100 : 0, after.diamond - before.diamond);
            Assert.Equal(day == 4 ? 500 : 0, LocalDataService.GetDyBulletById(11).count - bullets);
            // A claimed day loses its gain button.
            Assert.Null(GameObject.Find("UI Root/SignUpPanel/subpanel1/day" + day + "/gain"));
            // Clearing the flag in memory lets the next day's claim go through without a date
            // change.
            UIManager.playerInfo.isSignUped = false;
        }
        Assert.Equal(1, LocalDataService.GetDyExpCardByStId(3).count);
        // Exactly one gun with stgun 11 comes from the week.
        Assert.Single(LocalDataService.GetAllDyGuns(), g => g.stgun_id == 11);
    }

    [Fact]
    public void TheGiftPackSpends1000CoinsForOneToFiveOfSixMaterials()
    {
        Open();
        Click("MainMenuPanel/SignUp");
        Click("SignUpPanel/Tab2");
        Click("SignUpPanel/subpanel2/Buy");
        // The pack costs 1000 coins: 5000 − 1000 = 4000.
        Assert.Equal(4000, Info.coin);
        int[] ids = { 3, 6, 9, 12, 15, 99 };
        // Ids 3, 6, 9, 12, 15 and 99 each get between one and five.
        Assert.All(ids, id => Assert.InRange(LocalDataService.GetDyMaterialByStId(id).num, 1, 5));
        // 999 is one coin short, and the saved 4000 is unchanged after the refusal.
        UIManager.playerInfo.coin = 999;
        Click("SignUpPanel/subpanel2/Buy");
        Assert.True(Shown("金币不足!"));
        Assert.Equal(4000, Info.coin);
    }

    [Fact]
    public void EquipmentTiersNamesStarsAndTheLevelCap()
    {
        DyRole role = LocalDataService.GetDyRoleByStId(1);
        (role.equipment1, role.equipment2, role.equipment3, role.equipment4) = (6, 11, 5, 15);
        LocalDataService.UpdateDyRole(role);
        Open(6);
        string[] names = { "强化头盔", "精英护甲", "作战靴", "精英弹药包" };
        int[] stars = { 1, 1, 5, 5 };
        for (int i = 1; i <= 4; i++)
        {
            Assert.Equal(names[i - 1], Text("EquipmentPanel/Equip" + i + "/name"));
            Assert.Equal(stars[i - 1], GameObject.Find("UI Root/EquipmentPanel/Equip" + i + "/stars").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        }
        // The detail view starts on slot 1.
        Assert.Equal("2040", Text("EquipmentPanel/Detail/property1/value"));
        Click("EquipmentPanel/Equip4");
        Assert.Equal(("15", "144"), (Text("EquipmentPanel/Detail/property1/value"), Text("EquipmentPanel/Detail/property2/value")));
        // Level 15 is the cap: the max marker replaces the upgrade button.
        Assert.NotNull(GameObject.Find("UI Root/EquipmentPanel/Detail/max"));
        Assert.Null(GameObject.Find("UI Root/EquipmentPanel/Detail/upgrade"));
    }

    [Fact]
    public void LocalSaveServiceValuesSurviveAReload()
    {
        // Invoking the type initializer reruns the static constructor, which reloads the values as
        // a fresh start would.
        typeof(LocalSaveService).TypeInitializer.Invoke(null, null);
        Assert.False(LocalSaveService.MusicLock);
        bool raised = false;
        LocalSaveService.OnMusicLockChange += () => raised = true;
        LocalSaveService.MusicLock = true;
        LocalSaveService.LastGetTime = "2024-01-02";
        // Setting MusicLock raises OnMusicLockChange.
        Assert.True(raised);
        typeof(LocalSaveService).TypeInitializer.Invoke(null, null);
        // After the reload, MusicLock is still set and SoundLock is untouched.
        Assert.True(LocalSaveService.MusicLock && !LocalSaveService.SoundLock);
        Assert.Equal("2024-01-02", LocalSaveService.LastGetTime);
    }
}
