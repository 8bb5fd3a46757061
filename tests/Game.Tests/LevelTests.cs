/*
 * Plays level scenes as a player would, with simulated touches on the HUD and clicks on panels,
 * then checks the player, the pooled bullets, the saved data and the texts on screen. Each test
 * starts from the constructor's saved guide step, and most start with Play. Touch converts
 * centre-based coordinates to screen positions and steps the engine through began, moved and ended
 * phases. Win places the player on the terminal and closes the two victory dialogues so that the
 * result panel can be checked.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A level as its builder builds it, played through the HUD's touch controls and panels.
public class LevelTests : SceneTest
{
    public LevelTests()
    {
        // Past map 1's tutorial.
        UIManager.playerInfo.gameguidestep = 4;
        // The step is written to the local database as well, because the level reads player info
        // from there when it loads.
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
    }

    // Opens map 1 as the map tab does (with the audio manager that Logo leaves), past its opening dialogue.
    static void Play(bool skip = true)
    {
        OpenLevel(1);
        // The 0.7 s lets the opening dialogue appear before its skip button is clicked.
        EngineLoop.Run(0.7f);
        if (skip) Click("TalkingPanel/BtnSkip", 0.2f);
    }

    // A finger on the HUD at (x, y) from the screen's centre, held (and moved by dx) for `hold` seconds, then lifted.
    static void Touch(float x, float y, float hold = 0.05f, float dx = 0f)
    {
        // Adding 640 and 360 puts (0, 0) at the centre of a 1280 by 720 screen.
        Input.SetTouch(0, new Vector2(x + 640, y + 360), TouchPhase.Began);
        // One frame passes so that the HUD sees Began before any Moved or Ended.
        EngineLoop.Step(1f / 60f);
        if (dx != 0f) Input.SetTouch(0, new Vector2(x + dx + 640, y + 360), TouchPhase.Moved);
        EngineLoop.Run(hold);
        // The finger lifts where it last was, so a drag ends at its moved position.
        Input.SetTouch(0, Input.GetTouch(0).position, TouchPhase.Ended);
        EngineLoop.Run(0.05f);
    }

    /// <summary>
    /// Only active children are counted, so pooled instances waiting for reuse are left out.
    /// </summary>
    static int Spawned(string name) { return GameObject.Find("PlayerBulletPool").transform.Cast<Transform>().Count(t => t.name == name && t.gameObject.activeSelf); }

    // Walks onto the terminal and closes the two dialogues of the win.
    static void Win()
    {
        // The terminal on map 1 sits at x 39.5.
        P.transform.position = new Vector3(39.5f, 0f, 0f);
        EngineLoop.Run(0.5f);
        Click("TalkingPanel/BtnSkip", 0.5f);
        Click("TalkingPanel/BtnSkip", 0.5f);
    }

    [Fact]
    public void TheMapTabStartsTheLevelWithItsDataPlayerCameraMusicAndOpeningDialogue()
    {
        EngineLoop.OpenScene("Logo");
        // Logo needs about four seconds before the common panel's tabs respond.
        EngineLoop.Run(4.1f);
        Click("CommonPanel/Tab2");
        Click("MapPanel/Start", 3f);
        Assert.Equal("scene_map_1", SceneManager.GetActiveScene().name);
        Assert.Equal((1, Game_Type_Enum.Normal), (L.stMap.id, L.GameType));
        Assert.True(L.sceneManager.escape != null && UnityEngine.Object.FindObjectOfType<PosionWater>() != null);
        Assert.True(PoolManager.Pools.ContainsKey("EnemyPool") && Spawned("Bullet1") == 0);
        Assert.Equal((1, 2), (P.Data.PrimaryWeapon.ID, P.Data.AssistantWeapon.ID));
        Assert.Equal((MyTools.CalcRoleProperty().hp, 0f), (P.Data.MaxHp, P.transform.position.x));
        Assert.True(L.sceneCamera.enabled && GameAudioManager.bgm.clip.name == "bgm_game");
        Assert.Equal("城市已经沦陷，找到幸存者。", Text("TalkingPanel/Sub2/Content"));
        // While the opening dialogue runs, input is blocked, the game has not begun and the HUD is
        // absent.
        Assert.True(P.inputBlock && !LevelManager.gameIsBegin && GameObject.Find("UI Root/MainGamePanel") == null);
        EngineLoop.Run(5f);
        Assert.True(!P.inputBlock && LevelManager.gameIsBegin && L.GameState == Game_State_Enum.S_Normal);
        Assert.Equal(("8", "30"), (Text("MainGamePanel/Primary/Count"), Text("MainGamePanel/Assistant/Count")));
    }

    [Fact]
    public void TouchesMoveFireReloadSwapThrowAndUseTheSkill()
    {
        Play();
        // The joystick, dragged 100 pixels right for half a second, moves the player 1.5 to 2.5
        // units.
        Touch(-440, -160, 0.5f, 100f);
        Assert.InRange(P.transform.position.x, 1.5f, 2.5f);
        Touch(510, -210);
        Assert.Equal(("7", 1), (Text("MainGamePanel/Primary/Count"), Spawned("Bullet1")));
        // After 4 s the clip is full again at 8 and the bullet has returned to the pool.
        EngineLoop.Run(4f);
        Assert.Equal(("8", 0), (Text("MainGamePanel/Primary/Count"), Spawned("Bullet1")));
        Touch(-440, -160, 0.1f, -100f);
        Touch(510, -210, 0.1f);
        Transform shot = GameObject.Find("PlayerBulletPool").transform.Cast<Transform>().First(t => t.name == "Bullet1" && t.gameObject.activeSelf);
        // After the drag to the left, the bullet lies more than a unit left of its pooled root, so
        // the shot travels left.
        Assert.True(shot.GetComponentInChildren<BulletBase>().transform.position.x < shot.position.x - 1f);
        Touch(510, 120);
        Assert.Equal((2, "30", "weapon2"), (P.Data.PrimaryWeapon.ID, Text("MainGamePanel/Primary/Count"),
            GameObject.Find("UI Root/MainGamePanel/Primary/Icon").GetComponent<UISprite>().spriteName));
        // The grenade needs a 1.3 s hold to explode, and its cooldown label then reads 8.
        Touch(510, -40, 1.3f);
        Assert.Equal((1, "8"), (Spawned("GrenadeExplosion"), Text("MainGamePanel/BtnGrenade/Cd")));
        Touch(360, -90, 0.5f);
        Assert.True(P.inputBlock && Spawned("prefab_fx_skill_01") == 1 && Text("MainGamePanel/BtnSkill/Cd") == "29");
        EngineLoop.Run(1.5f);
        Assert.True(!P.inputBlock && P.roleState == RoleState.idle && Spawned("prefab_fx_skill_01") == 0);
        // The lowest right button makes the player jump above y = 1.
        Touch(360, -260, 0.2f);
        Assert.True(P.transform.position.y > 1f);
    }

    [Fact]
    public void ThePulseBeamHoldsHalfASecondSoAQuickSecondTapAddsNoBeamAndALaterTapFires()
    {
        // Role 1 is given a new gun from static gun 3 as its primary before the level loads it.
        LocalDataService.InsertDyGun(new DyGun { stgun_id = 3, level = 1 });
        DyRole role = LocalDataService.GetDyRoleByStId(1);
        role.primarygun_id = LocalDataService.GetLastDyGun().id;
        LocalDataService.UpdateDyRole(role);
        Play();
        Touch(510, -210);
        EngineLoop.Run(0.3f);
        // 0.3 s after the first tap the beam is still held, so this tap adds no second Bullet3;
        // the tap after a further second fires once the first beam has ended.
        Touch(510, -210);
        Assert.Equal(1, Spawned("Bullet3"));
        EngineLoop.Run(1f);
        Touch(510, -210);
        Assert.Equal(1, Spawned("Bullet3"));
    }

    [Fact]
    public void ARoadsDecimalCameraHeightReadsTheSameOnADeviceThatWritesDecimalCommas()
    {
        Play();
        // A road named "road_1.5" two levels above the collider that the player stands on, where the player reads the name.
        GameObject.Find("Scene/RoadRoot/road_0").transform.SetParent(new GameObject("road_1.5").transform);
        CultureInfo culture = CultureInfo.CurrentCulture;
        // A comma-decimal culture is set only around the frame that reads the road name, and the
        // finally block restores it for the other tests. The height must still come out as 1.5.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { EngineLoop.Run(0.1f); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(1.5f, CameraFollow.Instance.curCameraHeight);
    }

    [Fact]
    public void GrenadeAndSkillWaitForTheirCooldowns()
    {
        Play();
        Touch(510, -40);
        EngineLoop.Run(5f);
        // As asserted, 5 s into the grenade's cooldown the label reads 4, and after 5 s more it is
        // empty and throwing is allowed again.
        Touch(510, -40);
        Assert.Equal("4", Text("MainGamePanel/BtnGrenade/Cd"));
        EngineLoop.Run(5f);
        Assert.True(Text("MainGamePanel/BtnGrenade/Cd") == "" && !P.grenadeBlock);
        Touch(510, -40);
        Assert.Equal("9", Text("MainGamePanel/BtnGrenade/Cd"));
        Touch(360, -90, 2f);
        // A tap during the skill's cooldown starts nothing, so the label keeps counting down (27);
        // after 28 s more a tap starts a new cooldown at 29.
        Touch(360, -90);
        Assert.Equal("27", Text("MainGamePanel/BtnSkill/Cd"));
        EngineLoop.Run(28f);
        Touch(360, -90);
        Assert.Equal("29", Text("MainGamePanel/BtnSkill/Cd"));
    }

    [Fact]
    public void HitsLowerHpThroughDefenseUnlessDodgedOrInvincible()
    {
        Play();
        // A quarter of max hp, cut by defense / (defense + 100) and truncated. With defense 100
        // and max hp 400, the hit is 100 × 0.5 = 50.
        int max = P.Data.MaxHp, hurt = (int)(max / 4f * (1 - P.Data.Defense / (P.Data.Defense + 100f)));
        P.Data.Dodge = 0;
        P.transform.position = new Vector3(8f, 0f, 0f);
        EngineLoop.Run(2.1f);
        Assert.Equal((max - hurt, hurt.ToString()), (P.Data.Hp, GameObject.Find("PlayerBulletPool/DamageLabel").GetComponent<UILabel>().text));
        // A dodge of 100 avoids the first hit and a second of invincibility the next one, so hp is
        // unchanged.
        P.Data.Dodge = 100;
        P.TakeDamage(500);
        P.Data.Dodge = 0;
        P.Invincible(1f);
        P.TakeDamage(500);
        Assert.Equal(max - hurt, P.Data.Hp);
        P.transform.position = Vector3.zero;
        // The 1.1 s outlasts the invincibility, so the 100 damage lands, cut by the same formula.
        EngineLoop.Run(1.1f);
        P.TakeDamage(100);
        Assert.Equal(max - hurt - (int)(100 * (1 - P.Data.Defense / (P.Data.Defense + 100f))), P.Data.Hp);
    }

    [Fact]
    public void DeathOpensTheRevivePopupWhichDiamondsOrDeclineAnswer()
    {
        Play();
        // A 1.6 s walk to the left kills the player, who waits in S_Waiting before the revive
        // popup opens.
        Touch(-440, -160, 1.6f, -100f);
        Assert.True(P.isDead && L.GameState == Game_State_Enum.S_Waiting);
        EngineLoop.Run(1.6f);
        Assert.Equal(Game_State_Enum.S_Revice, L.GameState);
        Click("RebornPopup/BtnDiamond");
        // The revive leaves 80 diamonds where the ad revive below keeps 100, restores full hp and
        // places the player at x = -3.
        Assert.Equal((80, P.Data.MaxHp, -3f, Game_State_Enum.S_Normal),
            (LocalDataService.GetPlayerInfo().diamond, P.Data.Hp, Mathf.Round(P.transform.position.x), L.GameState));
        EngineLoop.Run(2.1f);
        P.Data.Dodge = 0;
        P.TakeDamage(P.Data.MaxHp * 10);
        EngineLoop.Run(1.6f);
        UIManager.playerInfo.diamond = 10;
        // With 10 diamonds, the diamond button opens a gift popup instead of reviving. Declining
        // then ends the level in S_RealOver with the diamonds untouched.
        Click("RebornPopup/BtnDiamond");
        Click("Gift2Popup/Close");
        Click("RebornPopup/BtnClose", 0.2f);
        Assert.True(!LevelManager.IsWin && L.GameState == Game_State_Enum.S_RealOver);
        Assert.Equal("chapter1", Text("MainGameResultPanel/Defeat/Chapter"));
        Assert.Equal(10, LocalDataService.GetPlayerInfo().diamond);
        foreach (int pack in new[] { 1, 2, 3 })
        {
            Click("MainGameResultPanel/Gift" + pack);
            Click("Gift" + pack + "Popup/Close");
        }
    }

    [Fact]
    public void AnAdRevivesOnlyWhenTheActivityReportsTheReward()
    {
        Play();
        Touch(-440, -160, 1.6f, -100f);
        EngineLoop.Run(1.6f);
        Click("RebornPopup/BtnAd", 1f);
        Assert.True(P.isDead && L.GameState == Game_State_Enum.S_Revice);
        // The button alone does not revive; the reward callback does.
        AndroidInterface.OnAdRewarded();
        Assert.Equal((100, P.Data.MaxHp, -3f, Game_State_Enum.S_Normal), (Info.diamond, P.Data.Hp, Mathf.Round(P.transform.position.x), L.GameState));
    }

    [Fact]
    public void DialoguesTypeLineByLineCanBeSkippedAndAreSavedAsShown()
    {
        Play(false);
        EngineLoop.Run(1.5f);
        string typed = Text("TalkingPanel/Sub2/Content");
        // After 1.5 s the first line is only partly typed, as a prefix of its full text.
        Assert.True(typed.Length > 0 && typed.Length < 13 && "城市已经沦陷，找到幸存者。".StartsWith(typed));
        EngineLoop.Run(2.5f);
        Assert.Equal(("猎手", "收"), (Text("TalkingPanel/Sub2/RoleInfo/Name"), Text("TalkingPanel/Sub2/Content").Substring(0, 1)));
        Click("TalkingPanel/BtnSkip");
        // Skipping marks dialogue 2 as shown and begins the game.
        Assert.True(LocalDataService.GetDyTalkingByStId(2).shown && LevelManager.gameIsBegin);
        P.transform.position = new Vector3(4f, 0f, 0f);
        EngineLoop.Run(0.6f);
        // At x = 4 a second dialogue opens in Sub1 while the state stays S_Normal, and the target
        // marker appears only after it is shown.
        Assert.True(GameObject.Find("UI Root/TalkingPanel/Sub1") != null && L.GameState == Game_State_Enum.S_Normal);
        Assert.Null(GameObject.Find("UI Root/MainGamePanel/Target"));
        EngineLoop.Run(3f);
        Assert.True(LocalDataService.GetDyTalkingByStId(3).shown && GameObject.Find("UI Root/MainGamePanel/Target") != null);
        Play();
        // The dialogues are saved as shown, so a replay builds no TalkingTrigger.
        Assert.Null(UnityEngine.Object.FindObjectOfType<TalkingTrigger>());
    }

    [Fact]
    public void ThePauseMenuStopsTimeSavesTheSwitchesAndRestartsOrGoesBackToTheMenu()
    {
        Play();
        Click("MainGamePanel/BtnPause");
        Assert.True(L.GameState == Game_State_Enum.S_Pause && Time.timeScale == 0f);
        Click("MainGamePanel/Pause/BtnMusic");
        Click("MainGamePanel/Pause/BtnSound");
        // The switches are saved to player info at once, and the music knob moves to x = 14.
        Assert.Equal((false, false, 14f), (LocalDataService.GetPlayerInfo().music, LocalDataService.GetPlayerInfo().sound,
            GameObject.Find("UI Root/MainGamePanel/Pause/BtnMusic/Knob").transform.localPosition.x));
        Click("MainGamePanel/Pause/BtnResume");
        Assert.True(L.GameState == Game_State_Enum.S_Normal && Time.timeScale == 1f && GameObject.Find("UI Root/MainGamePanel/Pause") == null);
        LevelManager first = L;
        Click("MainGamePanel/BtnPause");
        Click("MainGamePanel/Pause/BtnRestart", 3f);
        // A restart loads the scene anew, with a new level manager and time scale 1.
        Assert.True(SceneManager.GetActiveScene().name == "scene_map_1" && L != first && Time.timeScale == 1f);
        Click("TalkingPanel/BtnSkip");
        Click("MainGamePanel/BtnPause");
        Click("MainGamePanel/Pause/BtnMenu", 3f);
        Assert.Equal(("scene_ui", 2), (SceneManager.GetActiveScene().name, UIManager.currentCommonPanel.curPanelIndex));
    }

    [Fact]
    public void WinningAtTheTerminalSavesStarsDropsAndCoinsWhichAnAdTriplesAndOpensTheNextMap()
    {
        Play();
        Win();
        Assert.True(LevelManager.IsWin && GameObject.Find("UI Root/MainGameResultPanel/Victory") != null);
        Assert.Equal(("x2", "x200"), (Text("MainGameResultPanel/Victory/Rewards/Reward1/Num"), Text("MainGameResultPanel/Victory/Rewards/Reward4/Num")));
        Assert.Equal((3, 0, 5200), (LocalDataService.GetDyMapById(1).star, LocalDataService.GetDyMapById(2).star, LocalDataService.GetPlayerInfo().coin));
        Assert.Equal((4, 4, 6), (LocalDataService.GetDyMaterialByStId(1).num, LocalDataService.GetDyMaterialByStId(91).num, LocalDataService.GetDyExpCardByStId(1).count));
        Click("MainGameResultPanel/Victory/BtnGain", 1f);
        // Coins are saved at victory, so gaining adds nothing.
        Assert.Equal(5200, Info.coin);
        AndroidInterface.OnAdRewarded();
        // The ad adds twice the shown rewards, for three times in all: coins go from 5200 to 5600
        // and x2 becomes x6.
        Assert.Equal((5600, 8, 6, 8), (Info.coin, LocalDataService.GetDyMaterialByStId(1).num, LocalDataService.GetDyMaterialByStId(91).num, LocalDataService.GetDyExpCardByStId(1).count));
        Assert.Equal(("x6", "x600"), (Text("MainGameResultPanel/Victory/Rewards/Reward1/Num"), Text("MainGameResultPanel/Victory/Rewards/Reward4/Num")));
        Assert.Null(GameObject.Find("UI Root/MainGameResultPanel/Victory/BtnGain"));
        Click("MainGameResultPanel/Victory/BtnMenu", 3f);
        Assert.Equal(2, UIManager.currentCommonPanel.curPanelIndex);
    }

    [Fact]
    public void ADropAfterAnEmptyDropColumnKeepsItsSlotAndTipAndTheCoinComesAfterIt()
    {
        // Drop2 is cleared and drop4 is set in the static table before the level reads it. The
        // later drop keeps slot 4 with its own tip, and the coin moves to slot 5.
        LocalDataBase.GetDatabase(DataBaseName.staticdb).BatchExecuteScript("update st_map set drop2 = NULL, drop4 = '101,1' where id = 1;");
        Play();
        Win();
        Assert.Equal(("x1", "x200"), (Text("MainGameResultPanel/Victory/Rewards/Reward4/Num"), Text("MainGameResultPanel/Victory/Rewards/Reward5/Num")));
        Click("MainGameResultPanel/Victory/Rewards/Reward4");
        Assert.Equal("EXP Cards", Text("MainGameResultPanel/Victory/Tip/Type"));
        Click("MainGameResultPanel/Victory/BtnGain", 1f);
        AndroidInterface.OnAdRewarded();
        Assert.Equal(("x3", "x600"), (Text("MainGameResultPanel/Victory/Rewards/Reward4/Num"), Text("MainGameResultPanel/Victory/Rewards/Reward5/Num")));
    }

    [Fact]
    public void TheTimeAndHpStarsNeedTheirGoalsAndAReplayKeepsTheBest()
    {
        Play();
        Win();
        Play();
        // 181 s of play and 79% hp each miss their star goal, so both stars show grey, while the
        // saved star count keeps the first win's 3.
        L.StartTime = Time.time - 181f;
        P.Data.Hp = P.Data.MaxHp * 79 / 100;
        Win();
        Assert.Equal((Color.gray, Color.gray), (GameObject.Find("UI Root/MainGameResultPanel/Victory/Target2/Star").GetComponent<UISprite>().color,
            GameObject.Find("UI Root/MainGameResultPanel/Victory/Target3/Star").GetComponent<UISprite>().color));
        Assert.Equal(3, LocalDataService.GetDyMapById(1).star);
    }
}
