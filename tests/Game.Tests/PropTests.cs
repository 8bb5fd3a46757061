/*
 * Opens a map through SceneTest.OpenLevel, can add named placeholder objects under
 * Scene/TriggerRoot, then drives the shared EngineLoop and checks the player's Hp, object
 * positions, colliders and component state. Every test calls Play first: it opens the level,
 * builds each spec with Place, and runs long enough for the level to start. Fire stands in for a
 * touch on the screen that SceneTest sets to 1280 by 720. P and L come from SceneTest, whose
 * constructor resets the engine before each test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Map 2's props and hostage ending as its layout holds them; the branch tests add placeholders of the props that no layout holds to map 6
// (the plain Level.json), and MapManager turns them into scene objects in the running level.
public class PropTests : SceneTest
{
    // Opens a map as the map tab does, adds the placeholders before LevelManager.Start builds the scene, and waits for the game to begin.
    static void Play(int map, params string[] places)
    {
        OpenLevel(map);
        foreach (string p in places) Place(p);
        // LevelManager.Start only runs inside this loop, so the placeholders must exist before it.
        EngineLoop.Run(0.7f);
        // Zeroes the player's Dodge after the start, before any test reads Hp.
        P.Data.Dodge = 0;
    }

    // "Name@x,y" under TriggerRoot, then "/Child@x,y" children; turrets on the Wall layer that the player's bullets hit.
    static void Place(string spec)
    {
        Transform parent = GameObject.Find("Scene/TriggerRoot").transform;
        // Each '/' segment makes one object. For "RockTrigger-Down-5-Once-2@10/RockPos@0,5", the
        // first segment gives the trigger at local x 10, and the second gives RockPos at local
        // (0,5) under it.
        foreach (string s in spec.Split('/'))
        {
            // Splitting on '@' and ',' keeps the dashed name whole in a[0] and leaves x and the
            // optional y after it; a dotted number inside the name, such as "1.5", stays part of
            // a[0].
            string[] a = s.Split('@', ',');
            // Only dashed names get the SceneObjectScriptable tag; bare names stay Untagged.
            var go = new GameObject(a[0]) { tag = a[0].Contains("-") ? "SceneObjectScriptable" : "Untagged" };
            // Turrets and Core go on Wall, bricks on Terrain, and everything else on Default.
            go.layer = LayerMask.NameToLayer(a[0].Contains("Turret") || a[0] == "Core" ? "Wall" : a[0].Contains("Brick") ? "Terrain" : "Default");
            go.transform.SetParent(parent, false);
            // A missing y becomes 0; z is always 0.
            go.transform.localPosition = new Vector3(float.Parse(a[1]), a.Length > 2 ? float.Parse(a[2]) : 0f, 0f);
            // Only the first segment becomes the parent, because TriggerRoot's name ends in
            // "Root". Later segments are all children of that first object, not a chain.
            parent = parent.name.EndsWith("Root") ? go.transform : parent;
        }
    }

    /// <summary>
    /// Presses and releases a touch at (1150,150) across one 1/60 s frame, then runs 0.5 s so the
    /// shot can land.
    /// </summary>
    static void Fire()
    {
        Input.SetTouch(0, new Vector2(1150, 150), TouchPhase.Began);
        EngineLoop.Step(1f / 60f);
        Input.SetTouch(0, new Vector2(1150, 150), TouchPhase.Ended);
        EngineLoop.Run(0.5f);
    }

    // The pickup at 24, the fire cross at 27, the lift at 31, the cannon at 36 (a guard at 38 shot first), the terminal at 40, the hostage at 42 and the helicopter at 45.
    [Fact]
    public void MapTwosPropsHealHurtAndCarryAndTheHostageEndingFliesTheWinnerOut()
    {
        // Map 2 needs no placeholders; every prop checked here comes from its layout.
        Play(2);
        Transform lift = UnityEngine.Object.FindObjectOfType<Lift_Vertical>().transform.Find("Platform");
        // Sets Hp to half of MaxHp so the heal from the pickup can show as a rise.
        int hp = P.Data.Hp = P.Data.MaxHp / 2;
        P.transform.position = new Vector3(24f, 0f, 0f);
        EngineLoop.Run(0.1f);
        // The pickup must be consumed, so no SceneCollectableObject may remain.
        Assert.True(P.Data.Hp > hp && UnityEngine.Object.FindObjectsOfType<SceneCollectableObject>().Length == 0);
        hp = P.Data.Hp;
        P.transform.position = new Vector3(27f, 0f, 0f);
        EngineLoop.Run(0.2f);
        Assert.True(P.Data.Hp < hp);
        // By now the lift platform has had time to reach its top at (31,4).
        EngineLoop.Run(1f);
        Assert.True((lift.position - new Vector3(31f, 4f, 0f)).magnitude < 0.05f);
        // Single throws unless exactly one enemy stands beyond x 36. Killing it with its own Hp
        // leaves only the cannon able to hurt the player at 33.
        EnemyAIData guard = L.enemies.Single(e => e.transform.position.x > 36f);
        guard.GetComponent<ITakeDamage>().TakeDamage(guard.Data.Hp, DAMAGE_TYPE_ENUM.damage_type_normal);
        hp = P.Data.Hp;
        P.transform.position = new Vector3(33f, 0f, 0f);
        EngineLoop.Run(1f);
        Assert.True(P.Data.Hp < hp);
        Transform hostage = GameObject.Find("Scene/CommonRoot/Hostage(Clone)").transform;
        Transform heli = L.sceneManager.endingHelicopter.transform;
        // Standing at 39.5 puts the player by the terminal at 40.
        P.transform.position = new Vector3(39.5f, 0f, 0f);
        EngineLoop.Run(2f);
        Assert.True(hostage.Find("Rope").gameObject.activeSelf && GameObject.Find("UI Root/TalkingPanel") != null);
        EngineLoop.Run(6.5f);
        // After 6.5 s more, the rope is hidden, the hostage has moved to z -5, and the helicopter
        // has reached x 60.
        Assert.True(!hostage.Find("Rope").gameObject.activeSelf && hostage.position.z == -5f && heli.position.x == 60f);
        Assert.True(!P.gameObject.activeSelf && LevelManager.IsWin && L.GameState == Game_State_Enum.S_RealOver);
    }

    /// <summary>
    /// Each case puts one prop in map 6 and stands the player at x 10 for the given seconds. The
    /// laser pair differs only in position, 10,3 against 22,3, and shows the reach. The "-R" cannon
    /// at 15 is expected to leave the player unhurt.
    /// </summary>
    [Theory]
    [InlineData("CannonTurret-R-4-1@15", 2f, false)]
    [InlineData("MortarTurret-L-1-2-1.5@16", 3f, true)]
    [InlineData("SpreadTurret-L-3-2-1-0.5-2@15", 2f, true)]
    [InlineData("LaserTurret@10,3", 2f, true)]
    [InlineData("LaserTurret@22,3", 2f, false)]
    [InlineData("RadarTurret@15", 2.5f, true)]
    [InlineData("Flamethrower@12", 2f, true)]
    [InlineData("LightingMaker@13", 3.5f, true)]
    [InlineData("ShootingSpearTrigger@10", 2.5f, true)]
    [InlineData("RockTrigger-Down-5-Once-2@10/RockPos@0,5", 2f, true)]
    [InlineData("IceCone@10,4", 1.5f, true)]
    [InlineData("FuguBombQueue-1-1-90-0@10,1", 2f, true)]
    [InlineData("GearBomb@10.5,1", 0.5f, true)]
    public void TurretsAndTrapsHurtThePlayerInTheirReach(string place, float seconds, bool hurts)
    {
        Play(6, place);
        P.transform.position = new Vector3(10f, 0f, 0f);
        int hp = P.Data.Hp;
        EngineLoop.Run(seconds);
        Assert.Equal(hurts, P.Data.Hp < hp);
    }

    // Left while it fires and come back to, a flamethrower shows no flame and hurts no more until its next volley.
    [Fact]
    public void AFlamethrowerLeftWhileFiringHurtsNoMoreUntilItFiresAgain()
    {
        Play(6, "Flamethrower@12");
        P.transform.position = new Vector3(10f, 0f, 0f);
        EngineLoop.Run(1.5f);
        // One 0.1 s step away at x 0 is enough to break off the running volley.
        P.transform.position = new Vector3(0f, 0f, 0f);
        EngineLoop.Run(0.1f);
        P.transform.position = new Vector3(10f, 0f, 0f);
        int hp = P.Data.Hp;
        // The full second back in reach must cost no Hp.
        EngineLoop.Run(1f);
        Assert.Equal(hp, P.Data.Hp);
    }

    // On a device whose locale writes decimals with a comma, a cannon still reads its level data's dotted speed and interval.
    [Fact]
    public void ACannonKeepsItsSpeedAndIntervalUnderACommaLocale()
    {
        // The culture is saved so that the finally block can restore it for later tests.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Play(6, "CannonTurret-L-4.5-1.5@15");
            P.transform.position = new Vector3(10f, 0f, 0f);
            int hits = 0, hp = P.Data.Hp;
            // 200 steps of 1/60 s come to about 3.33 s. Each drop in Hp counts as one hit, and hp
            // is re-based after each drop.
            for (int i = 0; i < 200; i++)
            {
                EngineLoop.Step(1f / 60f);
                if (P.Data.Hp < hp) { hits++; hp = P.Data.Hp; }
            }
            Assert.Equal(2, hits);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// Both targets sit at x 4 in front of the start, so Fire reaches them.
    /// </summary>
    [Theory]
    [InlineData("CannonTurret-R-4-1@4", "Turret")]
    [InlineData("Core@4", "Disruptor")]
    public void TurretsAndTheCoreBreakUnderThePlayersBullets(string place, string part)
    {
        Play(6, place);
        SceneObjectBase t = UnityEngine.Object.FindObjectOfType<SceneObjectBase>();
        Assert.Equal((450, 450), (t.data.hp, t.data.maxHp));
        Fire();
        // One volley must hurt but not break the target: hp must end between 1 and 449.
        Assert.InRange(t.data.hp, 1, 449);
        // Forces hp to 1 so the next volley breaks it. The one-second wait lets the earlier shots
        // clear first.
        t.data.hp = 1;
        EngineLoop.Run(1f);
        Fire();
        // A broken target reads hp 0, hides the named part, and disables its BoxCollider.
        Assert.True(t.data.hp == 0 && !t.transform.Find(part).gameObject.activeSelf && !t.GetComponent<BoxCollider>().enabled);
        Assert.NotNull(t.transform.Find("Effect_TurretExplosion(Clone)"));
    }

    [Fact]
    public void ATurretsHpBarDrainsFromItsFirstHit()
    {
        Play(6, "CannonTurret-R-4-1@4");
        SceneObjectBase t = UnityEngine.Object.FindObjectOfType<SceneObjectBase>();
        Fire();
        EngineLoop.Run(1f);
        float rate = (float)t.data.hp / t.data.maxHp;
        // The bar's _HP may trail the real ratio by up to 0.02. For hp 400 of 450, the rate is
        // about 0.889, so the accepted range is about 0.869 to 0.889.
        Assert.InRange(t.GetComponentInChildren<HpBar>().transform.Find("hpbar").GetComponent<MeshRenderer>().material.GetFloat("_HP"), rate - 0.02f, rate);
    }

    [Fact]
    public void BricksSinkUnderThePlayerAndVanishInTurn()
    {
        Play(6, "SinkableBrick-1@10,3", "DisappearedBrickQueue-4-1@20,3");
        SinkableBrick b = UnityEngine.Object.FindObjectOfType<SinkableBrick>();
        Rigidbody body = b.GetComponent<Rigidbody>();
        Material m = b.GetComponentInChildren<MeshRenderer>().material;
        // The player stands 0.5 above the brick at y 3.
        P.transform.position = new Vector3(10f, 3.5f, 0f);
        EngineLoop.Run(0.9f);
        // After 0.9 s the brick is red but still held in place as kinematic.
        Assert.True(m.color == Color.red && b.transform.position.y == 3f && body.isKinematic);
        EngineLoop.Run(1f);
        // After one more second it falls with physics enabled.
        Assert.True(b.transform.position.y < 3f && !body.isKinematic);
        EngineLoop.Run(3f);
        // Three seconds later it is back at y 3, white and kinematic again.
        Assert.True(m.color == Color.white && b.transform.position.y == 3f && body.isKinematic);
        Transform q = UnityEngine.Object.FindObjectOfType<DisappearedBrickQueue>().transform;
        // Joins the activeSelf state of each child of the queue, in order, as '1' or '0'.
        Assert.Equal("10000111", string.Concat(q.Cast<Transform>().Select(t => t.gameObject.activeSelf ? "1" : "0")));
    }

    [Fact]
    public void PickupsGiveSpInvincibilityAndDiamonds()
    {
        Play(6, "Collectable_Sp@12", "Collectable_Star@14", "Collectable_Diamond@16");
        // Steps to x 12, 14 and 16, spending 0.1 s on each pickup.
        for (int x = 12; x <= 16; x += 2)
        {
            P.transform.position = new Vector3(x, 0f, 0f);
            EngineLoop.Run(0.1f);
        }
        // Sp reads 20 after the Sp pickup, and Diamond counts 1.
        Assert.Equal((20, 1), (L.buffManager.Sp, L.buffManager.Diamond));
        Assert.True(P.invincible && UnityEngine.Object.FindObjectsOfType<SceneCollectableObject>().Length == 0);
    }

    [Fact]
    public void LiftsCarryTheirPlatformsWhichTakeThePlayerOnlyFromAbove()
    {
        Play(6, "Lift_Horizontal-6-2@10,2", "Lift_L-2@30,2");
        Transform h = UnityEngine.Object.FindObjectOfType<Lift_Horizontal>().transform.Find("Platform");
        Transform l = UnityEngine.Object.FindObjectOfType<Lift_L>().transform.Find("Platform");
        EngineLoop.Run(1.3f);
        // After 1.3 s the platforms sit at (13,2) and (34,5).
        Assert.True((h.position - new Vector3(13f, 2f, 0f)).magnitude < 0.05f && (l.position - new Vector3(34f, 5f, 0f)).magnitude < 0.05f);
        // The platform's collider stays off while the player is not above it.
        Assert.False(h.GetComponent<BoxCollider>().enabled);
        // Placing the player 0.3 above the platform turns its collider on within one frame.
        P.transform.position = h.position + Vector3.up * 0.3f;
        EngineLoop.Step(1f / 60f);
        Assert.True(h.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TheCameraFollowsWithinItsBoundsAndShakes()
    {
        Play(6, "CameraFollowingTrigger@25", "LeftBoundTrigger-Create@15/LeftBoundPos@-3", "LeftBoundTrigger-Destroy@35");
        Transform cam = L.sceneCamera.transform, shake = cam.Find("ShakeRoot");
        MapManager m = L.sceneManager;
        P.transform.position = new Vector3(10f, 0f, 0f);
        EngineLoop.Run(1f);
        // Before the following trigger, the camera tracks x but holds y near 0.6.
        Assert.True(Mathf.Abs(cam.position.x - 10f) < 0.1f && Mathf.Abs(cam.position.y - 0.6f) < 0.05f);
        P.transform.position = new Vector3(15f, 0f, 0f);
        EngineLoop.Run(1f);
        // LeftBoundPos sits at local -3 under the trigger at 15, so the new bound lands at 12 and
        // the fixed left air wall is switched off.
        Assert.True(m.leftBound.name == "LeftBound(Clone)" && m.leftBound.position.x == 12f && !m.leftAirWall.curCollider.enabled);
        // The new bound keeps the camera from centring on the player at 15.
        Assert.InRange(cam.position.x, 10f, 10.5f);
        P.transform.position = new Vector3(25f, 0f, 0f);
        EngineLoop.Run(1f);
        // Past the trigger at 25, the camera follows the player's y as well.
        Assert.True(Mathf.Abs(cam.position.x - 25f) < 0.1f && Mathf.Abs(cam.position.y - P.transform.position.y) < 0.01f);
        P.transform.position = new Vector3(35f, 0f, 0f);
        EngineLoop.Run(0.5f);
        // The Destroy trigger hands leftBound back to the air wall, re-enables its collider, and
        // removes the cloned bound.
        Assert.True(m.leftBound == m.leftAirWall.transform && m.leftAirWall.curCollider.enabled && GameObject.Find("LeftBound(Clone)") == null);
        L.sceneCamera.StartShake(0.5f, 0.3f);
        EngineLoop.Run(0.1f);
        Assert.NotEqual(Vector3.zero, shake.localPosition);
        EngineLoop.Run(0.5f);
        // Once the 0.5 s shake is over, ShakeRoot's offset returns to zero.
        Assert.Equal(Vector3.zero, shake.localPosition);
    }
}
