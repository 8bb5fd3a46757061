using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The boss maps and the tutorial, played on the level builder's scenes.
public class BossTests : SceneTest
{
    // Opens the map as the map tab does; `place` adds placeholders before the level starts.
    static void Play(int map, Action<Transform> place = null, Difficulty_Type_Enum difficulty = Difficulty_Type_Enum.E_Normal)
    {
        LevelManager.IsWin = false;
        OpenLevel(map, difficulty);
        place?.Invoke(GameObject.Find("Scene/TriggerRoot").transform);
        EngineLoop.Run(0.7f);
    }

    static new bool Shown(string prefix) { return EngineLoop.Objects.Any(g => g.activeInHierarchy && g.name.StartsWith(prefix)); }

    [Theory]
    [InlineData(4, 5)]
    [InlineData(8, 6)]
    [InlineData(10, 7)]
    [InlineData(12, 8)]
    [InlineData(16, 9)]
    public void TheBossTriggerClosesTheArenaAndTheBossAttacksUntilItsDeathWinsTheLevel(int map, int n)
    {
        Play(map);
        P.transform.position = GameObject.Find("Scene/TriggerRoot").transform.GetChild(0).position;
        EngineLoop.Run(0.1f);
        Assert.Equal("bgm_boss", GameAudioManager.bgm.clip.name);
        Assert.False(L.sceneManager.leftAirWall.gameObject.activeSelf || L.sceneManager.rightAirWall.gameObject.activeSelf);
        Assert.Equal(3, L.sceneManager.bossRoot.GetComponentsInChildren<BoxCollider>().Length);
        EngineLoop.Run(2f);
        BossAIData boss = L.boss;
        Assert.True(L.sceneCamera.isBossTime && boss.name == "Boss" + n);
        for (int i = 0; i < 120 && !Shown("Boss" + n + "Skill") && !Shown("BossSkill"); i++) EngineLoop.Run(0.1f);
        Assert.True(Shown("Boss" + n + "Skill") || Shown("BossSkill"), "no attack");
        // Hits come through the hurt part, as the player's bullets send them; the HUD shows the hp left.
        ITakeDamage hurt = boss.GetComponentInChildren<BossHurtPart>().takeDamage;
        hurt.TakeDamage(100, DAMAGE_TYPE_ENUM.damage_type_normal);
        Assert.Equal(boss.Data.MaxHp - 100, boss.Data.Hp);
        Assert.Equal((boss.Data.MaxHp - 100).ToString(), GameObject.Find("UI Root/MainGamePanel/Boss/Hp").GetComponent<UILabel>().text);
        // The trigger's minion has come 4 s after it.
        EngineLoop.Run(1f);
        Assert.Contains(GameObject.Find("EnemyPool").transform.Cast<Transform>(), t => t.gameObject.activeSelf && t.GetComponent<EnemyControll>() != null);
        hurt.TakeDamage(boss.Data.Hp, DAMAGE_TYPE_ENUM.damage_type_normal);
        Assert.True(boss.isDead && LevelManager.gameIsOver && L.GameState == Game_State_Enum.S_Win);
        EngineLoop.Run(3f);
        Assert.True(LevelManager.IsWin);
    }

    [Fact]
    public void OnABossMapThePlayerStandsOnTheArenaFloorAndSwapsWeapons()
    {
        Play(4);
        EngineLoop.Run(0.5f);
        P.ChangeWeapon();
        Assert.Equal((RoleState.idle, 2), (P.roleState, P.Data.PrimaryWeapon.ID));
    }

    [Fact]
    public void TheBossHpAndAttackGrowWithTheChosenDifficulty()
    {
        var seen = new System.Collections.Generic.List<(int, float)>();
        foreach (Difficulty_Type_Enum d in new[] { Difficulty_Type_Enum.E_Normal, Difficulty_Type_Enum.E_Hell })
        {
            Play(4, null, d);
            P.transform.position = GameObject.Find("Scene/TriggerRoot").transform.GetChild(0).position;
            EngineLoop.Run(2.1f);
            seen.Add((L.boss.Data.MaxHp, L.boss.Data.AttackDamage));
        }
        // Map 4's bossHp 3000 and bossAttack 60, times 50 and 20 on Hell, times the map's enemy ratios 1.3.
        Assert.Equal(new[] { (3899, 78f), (195000, 1560f) }, seen);
    }

    [Fact]
    public void GuideTriggersOpenTheirGuideOnceAndSaveTheStep()
    {
        Play(1);
        GameObject.Find("UI Root/TalkingPanel/BtnSkip").SendMessage("OnClick");
        EngineLoop.Run(0.2f);
        // Step 1 (the player starts on it) pans the camera to its point, then opens guide 1.
        Assert.True(L.sceneCamera.needSmoothFollowByGuide && GameGuideManager.isGuiding);
        Assert.Equal(1, LocalDataService.GetPlayerInfo().gameguidestep);
        EngineLoop.Run(2f);
        Assert.True(GameObject.Find("UI Root/GuidePanel/Guide1").activeSelf);
        // The sign that step 1 put up closes its guide.
        P.transform.position = new Vector3(1.5f, 0f, 0f);
        EngineLoop.Run(0.2f);
        Assert.True(GameObject.Find("UI Root/GuidePanel") == null && !GameGuideManager.isGuiding);
        // Guide 2's button fires for the player and closes it.
        P.transform.position = new Vector3(2.5f, 0f, 0f);
        EngineLoop.Run(0.2f);
        GameObject.Find("UI Root/GuidePanel/Guide2/Fire").SendMessage("OnClick");
        EngineLoop.Run(0.1f);
        Assert.Null(GameObject.Find("UI Root/GuidePanel"));
        Assert.Equal(7, P.Data.PrimaryWeapon.CurBulletCount);
        Assert.Equal(2, LocalDataService.GetPlayerInfo().gameguidestep);
        // Saved steps don't come back.
        Play(1);
        Assert.Equal(2, EngineLoop.Objects.Count(g => g.GetComponent<GuideTrigger>() != null));
    }

    [Fact]
    public void RestartingDuringAGuideLeavesTheNewRunsControlsFree()
    {
        Play(1);
        Click("TalkingPanel/BtnSkip", 2.2f);
        Assert.True(GameObject.Find("UI Root/GuidePanel/Guide1").activeSelf);
        Click("MainGamePanel/BtnPause");
        Click("MainGamePanel/Pause/BtnRestart", 3f);
        Click("TalkingPanel/BtnSkip", 0.2f);
        P.InputAttack();
        Assert.Equal(7, P.Data.PrimaryWeapon.CurBulletCount);
    }
}
