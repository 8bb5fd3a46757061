using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Turrets, hazards, lifts, bounds, pickups, hostage, helicopter and camera: placeholders that MapManager turns into scene objects in a running level.
public class PropTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "gameprops-" + Guid.NewGuid().ToString("N"));
    readonly ITestOutputHelper o;

    public PropTests(ITestOutputHelper o)
    {
        this.o = o;
        EngineLoop.Reset();
        Application.persistentDataPath = dir;
        Screen.SetDisplay(1280, 720);
        Scenes.Register();
        UIManager.playerInfo = LocalDataService.GetPlayerInfo();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(dir, true);
    }

    static PlayerController P { get { return PlayerController.curPlayer; } }
    static LevelManager L { get { return LevelManager.Instance; } }

    // Opens a map as the map tab does, adds the placeholders before LevelManager.Start builds the scene, and waits for the game to begin.
    static void Play(int map, params string[] places)
    {
        new GameObject("Audio").AddComponent<GameAudioManager>();
        UIManager.gameData.GameMode = PLAY_MODE_ENUM.play_mode_endless;
        UIManager.gameData.CurrentLevel = map;
        EngineLoop.OpenScene("scene_map_" + map);
        foreach (string p in places) Place(p);
        EngineLoop.Run(0.7f);
        P.Data.Dodge = 0;
    }

    // "Name@x,y" under TriggerRoot (EndPoint under CommonRoot), then "/Child@x,y" children; turrets on the Wall layer that the player's bullets hit.
    static void Place(string spec)
    {
        Transform parent = GameObject.Find(spec.StartsWith("EndPoint") ? "Scene/CommonRoot" : "Scene/TriggerRoot").transform;
        foreach (string s in spec.Split('/'))
        {
            string[] a = s.Split('@', ',');
            var go = new GameObject(a[0]) { tag = a[0].Contains("-") ? "SceneObjectScriptable" : "Untagged" };
            go.layer = LayerMask.NameToLayer(a[0].Contains("Turret") || a[0] == "Core" ? "Wall" : "Default");
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(float.Parse(a[1]), a.Length > 2 ? float.Parse(a[2]) : 0f, 0f);
            parent = parent.name.EndsWith("Root") ? go.transform : parent;
        }
    }

    static void Fire()
    {
        Input.SetTouch(0, new Vector2(1150, 150), TouchPhase.Began);
        EngineLoop.Step(1f / 60f);
        Input.SetTouch(0, new Vector2(1150, 150), TouchPhase.Ended);
        EngineLoop.Run(0.5f);
    }

    [Theory]
    [InlineData("CannonTurret-L-4-1@15", 2f, true)]
    [InlineData("CannonTurret-R-4-1@15", 2f, false)]
    [InlineData("MortarTurret-L-1-2-1.5@16", 3f, true)]
    [InlineData("SpreadTurret-L-3-2-1-0.5-2@15", 2f, true)]
    [InlineData("LaserTurret@10,3", 2f, true)]
    [InlineData("LaserTurret@22,3", 2f, false)]
    [InlineData("RadarTurret@15", 2.5f, true)]
    [InlineData("Flamethrower@12", 2f, true)]
    [InlineData("LightingMaker@13", 3.5f, true)]
    [InlineData("RotateFireCorss-4-3@13,1", 1f, true)]
    [InlineData("ShootingSpearTrigger@10", 2.5f, true)]
    [InlineData("RockTrigger-Down-5-Once-2@10/RockPos@0,5", 2f, true)]
    [InlineData("IceCone@10,4", 1.5f, true)]
    [InlineData("FuguBombQueue-1-1-90-0@10,1", 2f, true)]
    [InlineData("GearBomb@10.5,1", 0.5f, true)]
    public void TurretsAndTrapsHurtThePlayerInTheirReach(string place, float seconds, bool hurts)
    {
        Play(2, place);
        P.transform.position = new Vector3(10f, 0f, 0f);
        int hp = P.Data.Hp;
        for (int i = 0; i < 10; i++) { EngineLoop.Run(seconds / 10); var ic = UnityEngine.Object.FindObjectOfType<IceCone>(); if (ic) o.WriteLine(ic.transform.position + " " + ic.GetComponent<Rigidbody>().isKinematic + " " + P.transform.position); }
        o.WriteLine(hp + " -> " + P.Data.Hp);
        Assert.Equal(hurts, P.Data.Hp < hp);
    }
}
