using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Turrets, hazards, lifts, bounds, pickups, hostage, helicopter and camera: placeholders that MapManager turns into scene objects in a running level.
public class PropTests : SceneTest
{
    public PropTests()
    {
        UIManager.playerInfo = LocalDataService.GetPlayerInfo();
    }

    static PlayerController P { get { return PlayerController.curPlayer; } }
    static LevelManager L { get { return LevelManager.Instance; } }

    // Opens a map as the map tab does, adds the placeholders before LevelManager.Start builds the scene, and waits for the game to begin.
    static void Play(int map, params string[] places)
    {
        OpenLevel(map);
        EnemyTests.Bare();
        foreach (string p in places) Place(p);
        EngineLoop.Run(0.7f);
        P.Data.Dodge = 0;
    }

    // "Name@x,y" under TriggerRoot (EndPoint under CommonRoot), then "/Child@x,y" children; turrets on the Wall layer that the player's bullets hit.
    static void Place(string spec)
    {
        Transform parent = GameObject.Find(spec.StartsWith("EndPoint") ? "Scene/CommonRoot" : "Scene/TriggerRoot").transform;
        if (spec.StartsWith("+"))
        {
            string[] a = spec.Substring(1).Split('@', ',');
            GameObject go = UnityEngine.Object.Instantiate(PrefabLoader.Named(a[0]), parent, false);
            go.name = a[0];
            go.transform.localPosition = new Vector3(float.Parse(a[1]), a.Length > 2 ? float.Parse(a[2]) : 0f, 0f);
            return;
        }
        foreach (string s in spec.Split('/'))
        {
            string[] a = s.Split('@', ',');
            var go = new GameObject(a[0]) { tag = a[0].Contains("-") ? "SceneObjectScriptable" : "Untagged" };
            go.layer = LayerMask.NameToLayer(a[0].Contains("Turret") || a[0] == "Core" ? "Wall" : a[0].Contains("Brick") ? "Terrain" : "Default");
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
        EngineLoop.Run(seconds);
        Assert.Equal(hurts, P.Data.Hp < hp);
    }

    [Theory]
    [InlineData("CannonTurret-R-4-1@4", "Turret")]
    [InlineData("Core@4", "Disruptor")]
    public void TurretsAndTheCoreBreakUnderThePlayersBullets(string place, string part)
    {
        Play(2, place);
        SceneObjectBase t = UnityEngine.Object.FindObjectOfType<SceneObjectBase>();
        Assert.Equal((330, 330), (t.data.hp, t.data.maxHp));
        Fire();
        Assert.InRange(t.data.hp, 1, 329);
        t.data.hp = 1;
        EngineLoop.Run(1f);
        Fire();
        Assert.True(t.data.hp == 0 && !t.transform.Find(part).gameObject.activeSelf && !t.GetComponent<BoxCollider>().enabled);
        Assert.NotNull(t.transform.Find("Effect_TurretExplosion(Clone)"));
    }

    [Fact]
    public void BricksSinkUnderThePlayerAndVanishInTurn()
    {
        Play(2, "SinkableBrick-1@10,3", "DisappearedBrickQueue-4-1@20,3");
        SinkableBrick b = UnityEngine.Object.FindObjectOfType<SinkableBrick>();
        Rigidbody body = b.GetComponent<Rigidbody>();
        Material m = b.GetComponentInChildren<MeshRenderer>().material;
        P.transform.position = new Vector3(10f, 3.5f, 0f);
        EngineLoop.Run(0.9f);
        Assert.True(m.color == Color.red && b.transform.position.y == 3f && body.isKinematic);
        EngineLoop.Run(1f);
        Assert.True(b.transform.position.y < 3f && !body.isKinematic);
        EngineLoop.Run(3f);
        Assert.True(m.color == Color.white && b.transform.position.y == 3f && body.isKinematic);
        Transform q = UnityEngine.Object.FindObjectOfType<DisappearedBrickQueue>().transform;
        Assert.Equal("10000111", string.Concat(q.Cast<Transform>().Select(t => t.gameObject.activeSelf ? "1" : "0")));
    }

    [Fact]
    public void PickupsGiveSpHpInvincibilityAndDiamonds()
    {
        Play(2, "Collectable_Sp@12", "Collectable_Hp@14", "Collectable_Star@16", "Collectable_Diamond@18");
        int max = P.Data.MaxHp;
        P.Data.Hp = max / 2;
        for (int x = 12; x <= 18; x += 2)
        {
            P.transform.position = new Vector3(x, 0f, 0f);
            EngineLoop.Run(0.1f);
        }
        Assert.Equal((20, max / 2 + (int)(max * 0.25f), 1), (L.buffManager.Sp, P.Data.Hp, L.buffManager.Diamond));
        Assert.True(P.invincible && UnityEngine.Object.FindObjectsOfType<SceneCollectableObject>().Length == 0);
    }

    [Fact]
    public void LiftsCarryTheirPlatformsAndTheForcedScrollMovesTheRoadAndTurretGroup()
    {
        Play(2, "Lift_Horizontal-6-2@10,2", "Lift_Vertical-4-2@20,2", "Lift_L-2@30,2");
        Transform h = UnityEngine.Object.FindObjectOfType<Lift_Horizontal>().transform.Find("Platform");
        Transform v = UnityEngine.Object.FindObjectOfType<Lift_Vertical>().transform.Find("Platform");
        Transform l = UnityEngine.Object.FindObjectOfType<Lift_L>().transform.Find("Platform");
        EngineLoop.Run(1.3f);
        Assert.True((h.position - new Vector3(13f, 2f, 0f)).magnitude < 0.05f && (v.position - new Vector3(20f, 4f, 0f)).magnitude < 0.05f);
        Assert.True((l.position - new Vector3(34f, 5f, 0f)).magnitude < 0.05f && !h.GetComponent<BoxCollider>().enabled);
        P.transform.position = h.position + Vector3.up * 0.3f;
        EngineLoop.Step(1f / 60f);
        Assert.True(h.GetComponent<BoxCollider>().enabled);

        Play(3, "+MovingTerrain@0", "+TurretGroup@15");
        MovingTerrain road = UnityEngine.Object.FindObjectOfType<MovingTerrain>();
        L.sceneManager.movingTerrain = road;
        Transform g = GameObject.Find("Scene/TriggerRoot/TurretGroup").transform;
        EngineLoop.Run(0.5f);
        Assert.True(UnityEngine.Object.FindObjectOfType<MortarTurret>().transform.IsChildOf(g) && g.position.x < 15f && road.transform.position.x < 0f);
        EngineLoop.Run(4f);
        Assert.Equal(60f, road.transform.GetChild(0).localPosition.x);
        EngineLoop.Run(2f);
        Assert.True(g == null);
    }

    [Fact]
    public void TheCameraFollowsWithinItsBoundsAndShakes()
    {
        Play(2, "CameraFollowingTrigger@25", "LeftBoundTrigger-Create@15/LeftBoundPos@-3", "LeftBoundTrigger-Destroy@35");
        Transform cam = L.sceneCamera.transform, shake = cam.Find("ShakeRoot");
        MapManager m = L.sceneManager;
        P.transform.position = new Vector3(10f, 0f, 0f);
        EngineLoop.Run(1f);
        Assert.True(Mathf.Abs(cam.position.x - 10f) < 0.1f && Mathf.Abs(cam.position.y - 0.6f) < 0.05f);
        P.transform.position = new Vector3(15f, 0f, 0f);
        EngineLoop.Run(1f);
        Assert.True(m.leftBound.name == "LeftBound(Clone)" && m.leftBound.position.x == 12f && !m.leftAirWall.curCollider.enabled);
        Assert.InRange(cam.position.x, 10f, 10.5f);
        P.transform.position = new Vector3(25f, 0f, 0f);
        EngineLoop.Run(1f);
        Assert.True(Mathf.Abs(cam.position.x - 25f) < 0.1f && Mathf.Abs(cam.position.y - P.transform.position.y) < 0.01f);
        P.transform.position = new Vector3(35f, 0f, 0f);
        EngineLoop.Run(0.5f);
        Assert.True(m.leftBound == m.leftAirWall.transform && m.leftAirWall.curCollider.enabled && GameObject.Find("LeftBound(Clone)") == null);
        L.sceneCamera.StartShake(0.5f, 0.3f);
        EngineLoop.Run(0.1f);
        Assert.NotEqual(Vector3.zero, shake.localPosition);
        EngineLoop.Run(0.5f);
        Assert.Equal(Vector3.zero, shake.localPosition);
    }

    [Fact]
    public void TheHostageWalksOffAndTheHelicopterFliesTheWinnerOut()
    {
        Play(2, "EndPoint@45");
        Transform hostage = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("New/SceneObject/Hostage")).transform;
        hostage.position = new Vector3(42f, 0f, 0f);
        Transform heli = L.sceneManager.endingHelicopter.transform;
        P.transform.position = new Vector3(39.5f, 0f, 0f);
        EngineLoop.Run(3f);
        Assert.True(hostage.Find("Rope").gameObject.activeSelf && GameObject.Find("UI Root/TalkingPanel") != null);
        EngineLoop.Run(6f);
        Assert.True(!hostage.Find("Rope").gameObject.activeSelf && hostage.position.z == -5f && heli.position.x == 60f);
        Assert.True(!P.gameObject.activeSelf && LevelManager.IsWin && L.GameState == Game_State_Enum.S_RealOver);
    }
}
