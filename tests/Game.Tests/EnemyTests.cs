using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
    readonly int errors;

    public EnemyTests()
    {
        errors = Debug.errorCount;
    }

    public override void Dispose()
    {
        Assert.Equal(errors, Debug.errorCount);
        base.Dispose();
    }

    static PlayerController P { get { return PlayerController.curPlayer; } }
    static LevelManager L { get { return LevelManager.Instance; } }

    // Opens the level as the map panel does; placeholders added before the first frame are built by MapManager.
    static void Open(int map)
    {
        UIManager.gameData.GameMode = PLAY_MODE_ENUM.play_mode_customs;
        UIManager.gameData.CurrentLevel = map;
        EngineLoop.OpenScene("scene_map_" + map);
        Bare();
    }

    // Turns off what the map's own layout adds to the plain Level.json, so that a test meets only its own placeholders.
    public static void Bare()
    {
        var plain = PrefabLoader.Named("Level").GetComponentsInChildren<Transform>(true).Select(t => t.name).ToList();
        foreach (Transform t in GameObject.Find("Scene").GetComponentsInChildren<Transform>()) if (!plain.Contains(t.name)) t.gameObject.SetActive(false);
    }

    static Transform Add(Transform parent, string name, float x, float y = 0f, string tag = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go.transform;
    }

    static Transform Root(string name) { return GameObject.Find("Scene/" + name).transform; }

    static void Run(float seconds, Action each = null)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            each?.Invoke();
            EngineLoop.Step(1f / 60f);
        }
    }

    // Walks right until the enemies' count changes, as the player entering a spawn trigger.
    static void WalkIn()
    {
        int n = L.enemies.Count;
        for (int i = 0; i < 150 && L.enemies.Count == n; i++) Run(0.02f, () => P.InputJoystick(Vector2.right));
        P.InputJoystick(Vector2.zero);
    }

    static EnemyAIData Enemy(string name) { return L.enemies.Single(e => e.name == name); }

    // Brings an enemy to the given share of its hp as a player bullet does.
    static void HitTo(EnemyAIData e, float rate) { e.GetComponent<ITakeDamage>().TakeDamage(e.Data.Hp - e.Data.MaxHp * rate, DAMAGE_TYPE_ENUM.damage_type_normal); }

    static int Active(string name) { return EngineLoop.Objects.Count(g => g.activeInHierarchy && g.name == name); }

    [Fact]
    public void AForceBattleSpawnsEnemiesThatHurtThePlayerAndKillingThemOpensTheAirWall()
    {
        Open(2);
        var battle = new GameObject("ForceBattleTrigger").AddComponent<ForceBattleTrigger>();
        battle.airWall = Add(battle.transform, "AirWall", 14f);
        battle.airWall.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 20f, 4f);
        Transform spawn = Add(battle.transform, "EnemySpawn", 2f);
        Add(spawn, "Enemy2_1_1", 6f);
        Add(spawn, "Enemy3_1_2", 9f);
        NGUITools.AddChild(spawn.gameObject, Resources.Load<GameObject>("New/SceneObject/EnemySpawn")).GetComponent<EnemySpawnTrigger>().Build(0);
        Run(1f);
        Assert.Empty(L.enemies);
        WalkIn();
        Run(0.2f);
        EnemyAIData[] enemies = L.enemies.ToArray();
        Assert.Equal(new[] { "Enemy2", "Enemy3" }, enemies.Select(e => e.name));
        Assert.Equal(battle.airWall, L.sceneManager.rightBound);
        int hp = P.Data.Hp;
        Run(3f);
        Assert.True(P.Data.Hp < hp);
        Assert.All(enemies, e => Assert.True(e.hpBar.gameObject.activeSelf));
        int labels = 0, deadFx = 0;
        Run(8f, () => { P.InputAttack(); labels = Math.Max(labels, Active("DamageLabel")); deadFx = Math.Max(deadFx, Active("Effect_EnemyDead")); });
        Assert.True(labels > 0 && deadFx > 0);
        Assert.All(enemies, e => Assert.True(e.isDead && !e.gameObject.activeSelf && !e.hpBar.gameObject.activeSelf));
        Assert.Empty(L.enemies);
        Assert.False(battle.airWall.gameObject.activeSelf);
        Assert.Equal(L.sceneManager.rightAirWall, L.sceneManager.rightBound);
        Assert.Equal(1, L.forceBattleTriggerIndex);
    }

    [Fact]
    public void EntrancesBringEnemiesToTheirSpawnPointsUnhurtAndWithoutHpBars()
    {
        Open(2);
        string[] names = { "Enemy3_2_5", "Enemy1_2_2", "Enemy2_2_3", "Enemy17_2_2" };
        for (int i = 0; i < names.Length; i++) Add(Add(Root("EnemyRoot"), names[i], 8f + 6f * i, 4f), "SpawnPoint", -2f, -4f);
        Run(0.3f);
        EnemyAIData[] enemies = L.enemies.ToArray();
        foreach (EnemyAIData e in enemies)
        {
            e.GetComponent<ITakeDamage>().TakeDamage(10f, DAMAGE_TYPE_ENUM.damage_type_normal);
            Assert.Equal(e.Data.MaxHp, e.Data.Hp);
            Assert.False(e.hpBar.gameObject.activeSelf);
        }
        Run(5f);
        for (int i = 0; i < names.Length; i++)
        {
            Assert.InRange(enemies[i].transform.position.x, 4f + 6f * i, 8f + 6f * i);
            Assert.InRange(enemies[i].transform.position.y, -0.1f, 0.1f);
            Assert.True(enemies[i].hpBar.gameObject.activeSelf);
            enemies[i].GetComponent<ITakeDamage>().TakeDamage(10f, DAMAGE_TYPE_ENUM.damage_type_normal);
            Assert.Equal(enemies[i].Data.MaxHp - 10, enemies[i].Data.Hp);
        }
    }

    [Fact]
    public void LoopAndPowerfulTriggersSpawnMoreEnemiesAsHpFalls()
    {
        Open(2);
        Transform loop = Add(Root("TriggerRoot"), "EnemyLoopSpawn-50-2", 2f, 0f, "SceneObjectScriptable");
        Add(loop, "Enemy1_1_1", 8f);
        Add(loop, "Enemy2_1_1", 9f);
        Add(loop, "PowerfulEnemy9_1_1_0.5", 10f);
        Transform powerful = Add(Root("TriggerRoot"), "PowerfulEnemySpawn", 2f, 0f, "SceneObjectScriptable");
        Add(powerful, "Enemy5_1_1", 11f);
        Add(powerful, "Enemy4_1_1_50", 12f);
        Add(powerful, "Enemy8_1_1_20", 13f);
        Run(1f);
        WalkIn();
        Run(0.1f);
        Assert.Equal(new[] { "Enemy1", "Enemy5" }, L.enemies.Select(e => e.name).OrderBy(n => n));
        Run(0.5f);
        Assert.Contains(L.enemies, e => e.name == "Enemy9");
        HitTo(Enemy("Enemy1"), 0.6f);
        HitTo(Enemy("Enemy5"), 0.6f);
        Assert.Equal(3, L.enemies.Count);
        HitTo(Enemy("Enemy1"), 0.4f);
        HitTo(Enemy("Enemy5"), 0.45f);
        Run(0.1f);
        Assert.Equal(new[] { "Enemy1", "Enemy2", "Enemy4", "Enemy5", "Enemy9" }, L.enemies.Select(e => e.name).OrderBy(n => n));
        HitTo(Enemy("Enemy2"), 0.1f);
        HitTo(Enemy("Enemy5"), 0.1f);
        Run(0.1f);
        Assert.Equal(new[] { "Enemy1", "Enemy2", "Enemy4", "Enemy5", "Enemy8", "Enemy9" }, L.enemies.Select(e => e.name).OrderBy(n => n));
    }

    [Fact]
    public void ClearingEveryWaveOfAForcedScrollLevelWinsIt()
    {
        Open(3);
        Transform battler = Add(Root("TriggerRoot"), "ForceMovingBattlerTrigger", 0f);
        battler.gameObject.AddComponent<ForceMovingBattlerTrigger>();
        Transform wave = Add(battler, "Wave-0.2", 0f);
        Add(wave, "Enemy1_1_1", 7f);
        Add(wave, "Enemy12_1_1", 9f);
        Add(Add(battler, "Wave-0.2", 0f), "Enemy2_1_1", 8f);
        Run(4f);
        Assert.Equal(new[] { "Enemy1", "Enemy12" }, L.enemies.Select(e => e.name));
        bool second = false, mixed = false;
        for (int i = 0; i < 900 && L.GameState != Game_State_Enum.S_Win; i++)
        {
            Run(1f / 60f, () => P.InputAttack());
            second |= L.enemies.Any(e => e.name == "Enemy2");
            mixed |= second && L.enemies.Any(e => e.name != "Enemy2");
        }
        Assert.True(second && !mixed);
        Assert.Equal(Game_State_Enum.S_Win, L.GameState);
        Assert.True(LevelManager.gameIsOver);
    }

    // Enemy10 fires its pooled bullets again long after the first ones expired; Enemy3 aims at a player on its right.
    [Theory]
    [InlineData("Enemy10_1_1", 6f)]
    [InlineData("Enemy3_1_3", -6f)]
    public void ShootersKeepHittingThePlayer(string marker, float x)
    {
        UnityEngine.Random.InitState(1);
        Open(2);
        Add(Root("EnemyRoot"), marker, x);
        Run(6f);
        P.Data.Hp = P.Data.MaxHp = 100000;
        P.Data.Dodge = 0;
        int n = 0, hp = P.Data.Hp;
        Run(6f, () => { if (P.Data.Hp < hp) { n++; hp = P.Data.Hp; } });
        Assert.True(n >= 2, n + " hits");
    }
}
