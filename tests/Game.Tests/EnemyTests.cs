using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Map 2's force battle and map 3's forced scroll as their layouts hold them; the branch tests add placeholders that no layout holds
// to map 6 (the plain Level.json) before its first frame, and MapManager builds them.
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

    // How many times the player's hp drops over the given seconds.
    static int HitsIn(float seconds)
    {
        int n = 0, hp = P.Data.Hp;
        Run(seconds, () => { if (P.Data.Hp < hp) { n++; hp = P.Data.Hp; } });
        return n;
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

    // Map 2's layout: a spawn trigger at 12 brings three enemies and moves the right bound to the air wall at 22.
    [Fact]
    public void MapTwosForceBattleSpawnsEnemiesThatHurtThePlayerAndKillingThemOpensTheAirWall()
    {
        OpenLevel(2);
        Run(1f);
        WalkIn();
        Run(0.3f);
        ForceBattleTrigger battle = UnityEngine.Object.FindObjectOfType<ForceBattleTrigger>();
        EnemyAIData[] enemies = battle.enemies.Select(t => t.GetComponent<EnemyAIData>()).ToArray();
        Assert.Equal(new[] { "Enemy1", "Enemy2", "Enemy3" }, enemies.Select(e => e.name));
        Assert.Equal(battle.airWall, L.sceneManager.rightBound);
        int hp = P.Data.Hp;
        Run(3f);
        Assert.True(P.Data.Hp < hp);
        Assert.All(enemies, e => Assert.True(e.hpBar.gameObject.activeSelf));
        int labels = 0, deadFx = 0;
        Run(8f, () => { P.InputAttack(); labels = Math.Max(labels, Active("DamageLabel")); deadFx = Math.Max(deadFx, Active("Effect_EnemyDead")); });
        Assert.True(labels > 0 && deadFx > 0);
        Assert.All(enemies, e => Assert.True(e.isDead && !e.gameObject.activeSelf && !e.hpBar.gameObject.activeSelf));
        Assert.Empty(battle.enemies);
        Assert.False(battle.airWall.gameObject.activeSelf);
        Assert.Equal(L.sceneManager.rightAirWall, L.sceneManager.rightBound);
        Assert.Equal(1, L.forceBattleTriggerIndex);
    }

    [Fact]
    public void EntrancesBringEnemiesToTheirSpawnPointsUnhurtAndWithoutHpBars()
    {
        OpenLevel(6);
        string[] names = { "Enemy3_2_5", "Enemy2_2_3", "Enemy17_2_2" };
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
        OpenLevel(6);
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

    // A loop trigger's powerful enemy that glides in lands at its own marker's spawn point.
    [Fact]
    public void ALoopTriggersGlidingPowerfulEnemyLandsAtItsOwnSpawnPoint()
    {
        OpenLevel(6);
        Transform loop = Add(Root("TriggerRoot"), "EnemyLoopSpawn-50-2", 2f, 0f, "SceneObjectScriptable");
        Add(loop, "Enemy1_1_1", 8f);
        Add(loop, "Enemy2_1_1", 9f);
        Add(Add(loop, "PowerfulEnemy3_2_5_0.5", 14f, 4f), "SpawnPoint", -2f, -4f);
        Run(1f);
        WalkIn();
        Run(4f);
        Assert.InRange(Enemy("Enemy3").transform.position.x, 10f, 14f);
        Assert.InRange(Enemy("Enemy3").transform.position.y, -0.1f, 0.1f);
    }

    // Map 3's layout: the road scrolls under the player, three waves come in turn, and a turret group drives in at 12 s.
    [Fact]
    public void MapThreesRoadScrollsItsTurretGroupDrivesInAndClearingItsWavesInTurnWinsIt()
    {
        OpenLevel(3);
        Run(0.7f);
        MovingTerrain road = L.sceneManager.movingTerrain;
        Transform group = GameObject.Find("Scene/TriggerRoot/TurretGroup1").transform;
        // A gun that kills at a hit, so that the waves come quickly; each enemy's name and the count alive when it came.
        P.Data.PrimaryWeapon.AttackDamage *= 100;
        var spawned = new List<(string, int)>();
        EnemyAIData[] alive = { };
        for (int i = 0; i < 1500 && L.GameState != Game_State_Enum.S_Win; i++)
        {
            Run(1f / 60f, () => P.InputAttack());
            foreach (EnemyAIData e in L.enemies.Except(alive)) spawned.Add((e.name, alive.Length));
            alive = L.enemies.ToArray();
        }
        Assert.Equal(new[] { "Enemy2", "Enemy2", "Enemy3", "Enemy4", "Enemy2", "Enemy4", "Enemy3", "Enemy4", "Enemy3" }, spawned.Select(e => e.Item1));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { 0, 2, 5 }.Select(i => spawned[i].Item2));
        Assert.True(LevelManager.gameIsOver && road.transform.position.x < -50f && road.transform.GetChild(0).localPosition.x >= 60f);
        Assert.True(group.position.x < 12f && group.position.y < 0f && UnityEngine.Object.FindObjectOfType<MortarTurret>().transform.IsChildOf(group));
    }

    // A wave's last enemy need not be killed: killing the others before it comes still brings the next wave.
    [Fact]
    public void MapThreesNextWaveComesWhenTheWaveIsClearedBeforeItsSpareEnemyComes()
    {
        OpenLevel(3);
        Add(GameObject.Find("Scene/TriggerRoot/ForceMovingBattlerTrigger/Wave-0.5").transform, "Enemy2_5_1", 9.5f);
        for (int i = 0; i < 600 && L.enemies.Count < 2; i++) Run(1f / 60f);
        foreach (EnemyAIData e in L.enemies.ToArray()) HitTo(e, 0f);
        Run(3f);
        Assert.Contains(L.enemies, e => e.name == "Enemy3");
    }

    // Enemy10 fires its pooled bullets again long after the first ones expired; Enemy3 aims at a player on its right.
    [Theory]
    [InlineData("Enemy10_1_1", 6f)]
    [InlineData("Enemy3_1_3", -6f)]
    public void ShootersKeepHittingThePlayer(string marker, float x)
    {
        UnityEngine.Random.InitState(1);
        OpenLevel(6);
        Add(Root("EnemyRoot"), marker, x);
        Run(6f);
        P.Data.Hp = P.Data.MaxHp = 100000;
        P.Data.Dodge = 0;
        int n = HitsIn(6f);
        Assert.True(n >= 2, n + " hits");
    }

    // Enemy18 strikes with a wall at its back, so its step forward after the strike ends at once.
    [Fact]
    public void HitAndRunEnemyStrikesAgainWhenItCannotStepForward()
    {
        OpenLevel(6);
        Add(Root("EnemyRoot"), "Enemy18_1_1", 1.5f);
        GameObject wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("Wall") };
        wall.AddComponent<BoxCollider>().size = new Vector3(1f, 4f, 1f);
        wall.transform.position = new Vector3(2.4f, 1f, 0f);
        Run(0.1f);
        P.Data.Dodge = 0;
        int n = HitsIn(4f);
        Assert.True(n >= 2, n + " hits");
    }

    // Enemy7's claw grab comes from the pool again after the first one ran out; each lasts its half second.
    [Fact]
    public void ClawGrabsLastTheirTimeOnEveryStrike()
    {
        OpenLevel(6);
        Add(Root("EnemyRoot"), "Enemy7_1_1", 3f, 2f);
        Enemy7Bullet grab = null;
        var frames = new List<int> { 0 };
        Run(9.5f, () =>
        {
            grab = grab ?? UnityEngine.Object.FindObjectOfType<Enemy7Bullet>();
            if (grab != null && grab.gameObject.activeInHierarchy) frames[frames.Count - 1]++;
            else if (frames[frames.Count - 1] > 0) frames.Add(0);
        });
        Assert.True(frames.Count >= 3 && frames.Take(2).All(f => f >= 25), string.Join(",", frames));
    }
}
