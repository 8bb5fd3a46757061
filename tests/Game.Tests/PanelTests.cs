/*
 * Starts each test from the Logo scene, so start-up work such as applying the saved resolution
 * runs as it does at launch, then walks to a menu tab. Purchases and ads go only as far as the
 * game's own request. The test then calls PurchaseManager.OnPurchase or
 * AndroidInterface.OnAdRewarded itself, checking that nothing is granted before that call and all
 * of it is granted after. Saved data is read back through LocalDataService and Info.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The map, armory, settings, packs and ads, clicked from the menu that Logo opens.
public class PanelTests : SceneTest
{
    /// <summary>
    /// 4.1 s passes Logo's four-second wait, so scene_ui is active before the tab click.
    /// </summary>
    static void Boot(int tab = 0)
    {
        EngineLoop.OpenScene("Logo");
        EngineLoop.Run(4.1f);
        if (tab > 0) Click("CommonPanel/Tab" + tab);
    }

    // What the platform does once a purchase or an ad has gone through.
    static void Pay() { UnityEngine.Object.FindObjectOfType<PurchaseManager>().OnPurchase(); }

    [Fact]
    public void AMapIsChosenWithChapterAndDifficultyAndStartedThroughTheLoadingScene()
    {
        Boot(2);
        Assert.True(Shown("1-1") && Shown("消灭所有敌人") && !Shown("★"));
        Click("MapPanel/Map2");
        // Map 2 is locked, so the message box appears and must be closed before the next click.
        Assert.True(Shown("关卡未解锁!"));
        Click("Popup Root/MessageBox/Ok");
        Click("MapPanel/Chapter2");
        Assert.True(Shown("地下基地") && !Shown("1-1"));
        Click("MapPanel/Start");
        // Start from chapter 2 does not leave the menu.
        Assert.Equal("scene_ui", SceneManager.GetActiveScene().name);
        Click("MapPanel/Chapter1");
        Click("MapPanel/Map1");
        Click("MapPanel/Difficulty3");
        Click("MapPanel/Start");
        Assert.Equal(("scene_loading", "scene_map_1"), (SceneManager.GetActiveScene().name, Loading.NextScene));
        // Map 1 with Difficulty3 sets endless mode, E_Hell and level 1.
        Assert.Equal((PLAY_MODE_ENUM.play_mode_endless, Difficulty_Type_Enum.E_Hell, 1), (UIManager.gameData.GameMode, UIManager.gameData.Difficulty, UIManager.gameData.CurrentLevel));
    }

    [Fact]
    public void TheLoadingScreenShowsATipAndTheTargetThenOpensTheNextScene()
    {
        // NextScene is set before the loading scene opens, since that is the scene it heads to
        // next.
        Loading.NextScene = "scene_ui";
        EngineLoop.OpenScene("scene_loading");
        EngineLoop.Run(0.5f);
        Loading loading = UnityEngine.Object.FindObjectOfType<Loading>();
        Assert.NotEmpty(loading["tips"].target.GetComponent<UILabel>().text);
        Assert.Contains(loading["info"].target.GetComponent<UILabel>().text, new[] { "消灭所有敌人", "抵达撤离点", "击败首领", "登上塔顶" });
        EngineLoop.Run(1.5f);
        Assert.Equal("scene_ui", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheChapterRewardIsGrantedOnceEveryMapHasThreeStars()
    {
        // Map 1 plus seven more maps, all with three stars except the last, so there is no reward
        // button yet.
        LocalDataService.UpdateDyMap(new DyMap { id = 1, star = 3 });
        for (int id = 2; id <= 8; id++) LocalDataService.InsertDyMap(new DyMap { star = id < 8 ? 3 : 2 });
        Boot(2);
        Assert.Null(GameObject.Find("UI Root/MapPanel/Reward"));
        DyMap last = LocalDataService.GetLastDyMap();
        last.star = 3;
        LocalDataService.UpdateDyMap(last);
        // Reopening the chapter reads the raised star count and shows the reward button.
        Click("MapPanel/Chapter1");
        Click("MapPanel/Reward");
        // 5000 starting coins plus 1000 from the reward.
        Assert.Equal(6000, Info.coin);
        Assert.Equal(2, LocalDataService.GetDyMaterialByStId(3).num);
        Assert.Equal(1, LocalDataService.GetDyExpCardByStId(2).count);
        Assert.True(LocalDataService.GetDyChapterRewardById(1).gain);
        Assert.True(GameObject.Find("UI Root/MapPanel/Reward") == null && Shown("章节奖励已领取") && Shown("6000"));
    }

    [Fact]
    public void ArmoryPacksAreGrantedOnlyWhenThePlatformReportsThePayment()
    {
        Boot(8);
        Assert.True(Shown("60钻石") && Shown("Barrett") && Shown("￥68"));
        // The click only starts the purchase: diamonds stay at 100 until Pay.
        Click("ShopPanel/Item1", 1f);
        Assert.Equal(100, Info.diamond);
        Pay();
        Assert.Equal(160, Info.diamond);
        Assert.True(Shown("160") && Shown("购买成功!"));
        Click("ShopPanel/Item6");
        Pay();
        // The sixth item adds a gun with stgun 12 once paid.
        Assert.Equal(12, LocalDataService.GetLastDyGun().stgun_id);
    }

    [Fact]
    public void SettingsAreSavedAppliedAndKeptAfterARestart()
    {
        Boot();
        Click("CommonPanel/Settings");
        // The settings start on Midium.
        Assert.True(GameObject.Find("UI Root/Popup Root/SettingsPanel/Midium/Select") != null);
        Click("Popup Root/SettingsPanel/Low");
        Click("Popup Root/SettingsPanel/Music");
        Click("Popup Root/SettingsPanel/Sound");
        Assert.Equal((769, 433), (Screen.width, Screen.height));
        Assert.True(GameAudioManager.SoundLock && GameAudioManager.bgm.mute);
        Click("Popup Root/SettingsPanel/Close");
        // Reset and setting the display back to 1280×720 clear the applied state, so the checks
        // below pass only if Boot reapplies what was saved.
        EngineLoop.Reset();
        Screen.SetDisplay(1280, 720);
        Boot();
        Assert.Equal((769, 433), (Screen.width, Screen.height));
        Assert.True(GameAudioManager.SoundLock && GameAudioManager.bgm.mute);
        Click("CommonPanel/Settings");
        Assert.True(GameObject.Find("UI Root/Popup Root/SettingsPanel/Low/Select") != null && Shown("关"));
        Click("Popup Root/SettingsPanel/High");
        // High saves as "high" and restores the full 1280 width.
        Assert.Equal(("high", 1280), (Info.resolution, Screen.width));
    }

    [Fact]
    public void TheMaterialsPackFillsMissingPartsOnlyWhenPaid()
    {
        Boot(4);
        Click("ComposePanel/Type1");
        Click("ComposePanel/weaponPanel1/weaponGrid1/ComposeItem(Clone)");
        Click("ComposePanel/Compose");
        // Closing and reopening shows that the popup can be dismissed without buying.
        Click("Gift3Popup/Close");
        Click("ComposePanel/Compose");
        Click("Gift3Popup/Buy", 1f);
        // Buying has not granted part 13 before payment.
        Assert.Null(LocalDataService.GetDyMaterialByStId(13));
        Pay();
        // A short step lets the popup close after payment.
        EngineLoop.Step(0.02f);
        Assert.Null(GameObject.Find("UI Root/Gift3Popup"));
        Assert.Equal((5, 7, 5), (LocalDataService.GetDyMaterialByStId(13).num, LocalDataService.GetDyMaterialByStId(4).num, LocalDataService.GetDyMaterialByStId(100).num));
        Transform slots = GameObject.Find("UI Root/ComposePanel/composeMaterialGrid").transform;
        // The four slots refresh to the new counts without reselecting the gun.
        Assert.Equal(new[] { "7", "7", "7", "5" }, slots.Cast<Transform>().Select(s => s.GetComponentInChildren<MaterialInfoItem>()["num"].target.GetComponent<UILabel>().text));
        Assert.True(Shown("可合成"));
    }

    [Fact]
    public void TheDailyAndDiamondPacksAreGrantedOnlyWhenPaidTheFirstDiamondPackDoubled()
    {
        Boot();
        Gift1Popup.OpenGift1Popup();
        Click("Gift1Popup/Buy", 1f);
        Assert.Equal((5000, 100), (Info.coin, Info.diamond));
        Pay();
        // Payment adds 5000 coins and 50 diamonds and uses up the day's purchase.
        Assert.Equal((10000, 150, false), (Info.coin, Info.diamond, Info.dailypurchase));
        EngineLoop.Step(0.02f);
        Gift1Popup.OpenGift1Popup();
        // Reopened on the same day, the pack has no Buy button.
        Assert.True(GameObject.Find("UI Root/Gift1Popup/Buy") == null && Shown("今日已购买"));
        Click("Gift1Popup/Close");

        Gift2Popup.OpenGift2Popup(true);
        Assert.True(Shown("钻石不足!") && Shown("今日首次购买双倍"));
        Click("Gift2Popup/Buy");
        Pay();
        EngineLoop.Step(0.02f);
        Gift2Popup.OpenGift2Popup(false);
        Assert.False(Shown("钻石不足!") || Shown("今日首次购买双倍"));
        Click("Gift2Popup/Buy");
        Pay();
        // 1050 fits a 300-diamond pack paid double and then once more: 150 + 600 + 300.
        Assert.Equal((1050, false), (Info.diamond, Info.firstdoublepurchase));
    }

    [Fact]
    public void AnAdUpgradesTheGunOnlyWhenTheActivityReportsTheReward()
    {
        Boot(3);
        Click("WeaponPanel/Slot1/Upgrade");
        Click("WeaponPanel/Upgrade/Ad", 1f);
        // The ad click alone adds no exp.
        Assert.Equal(0, LocalDataService.GetDyGunById(1).exp);
        AndroidInterface.OnAdRewarded();
        DyGun gun = LocalDataService.GetDyGunById(1);
        // The ad's 200 exp passes levels 2 and 3 for 49 and 71, leaving 80.
        Assert.Equal((3, 200 - 49 - 71), (gun.level, gun.exp));
    }
}
