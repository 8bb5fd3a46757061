// The builder of each level scene_map_<id>: the UI root with its 2D camera, the pools, the camera rig, the "Scene" placeholders and the LevelManager; and the level's line of `screen`.
using System.Collections.Generic;
using System.IO;
using PathologicalGames;
using UnityEngine;

public static partial class Scenes
{
    // The pools' prefabs (Assets/Prefabs) that the code spawns by name but never adds itself.
    public static readonly List<string> playerPoolPrefabs = new List<string> { "Effect_PlayerFire", "Grenade", "GrenadeExplosion", "Effect_ReBorn", "DamageLabel" };
    public static readonly List<string> enemyPoolPrefabs = new List<string> { "Effect_Explosion", "Effect_AddHp" };

    // The placeholders come from Assets/Prefabs/Level<id>.json if there is one, else the shared Level.json.
    [Scene("scene_map_1", "scene_map_2", "scene_map_3", "scene_map_4", "scene_map_5", "scene_map_6", "scene_map_7", "scene_map_8",
        "scene_map_9", "scene_map_10", "scene_map_11", "scene_map_12", "scene_map_13", "scene_map_14", "scene_map_15", "scene_map_16")]
    static void SceneLevel(string name)
    {
        int id = int.Parse(name.Substring("scene_map_".Length));
        var ui = new GameObject("UI Root");
        // Away from the level, so a touch's ray meets only the HUD.
        ui.transform.position = new Vector3(0f, 1000f, 0f);
        ui.layer = LayerMask.NameToLayer("UI");
        ui.AddComponent<UIRoot>();
        GameObject cam = Child(ui, "2DCamera");
        cam.transform.localPosition = new Vector3(0f, 0f, -100f);
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = ui.GetComponent<UIRoot>().manualHeight / 2f;
        cam.AddComponent<UICamera>();
        Pool("PlayerBulletPool", playerPoolPrefabs);
        Pool("EnemyPool", enemyPoolPrefabs);
        new GameObject("EffectRoot");
        var rig = Object.Instantiate(PrefabLoader.Named("CameraRig"));
        rig.name = "CameraRig";
        string layout = File.Exists(Path.Combine(Application.dataPath, "Prefabs", "Level" + id + ".json")) ? "Level" + id : "Level";
        var scene = Object.Instantiate(PrefabLoader.Named(layout));
        scene.name = "Scene";
        // A dialogue of the map's position 2 is met on the way (TalkingTrigger-<first id>-<last id>).
        List<StTalking> talks = LocalDataService.GetStTalkingsByMapIdAndPosition(id, 2);
        if (talks.Count > 0)
        {
            var t = new GameObject("TalkingTrigger-" + talks[0].id + "-" + talks[talks.Count - 1].id) { tag = "SceneObjectScriptable" };
            t.transform.SetParent(scene.transform.Find("TriggerRoot"), false);
            t.transform.localPosition = new Vector3(4f, 0f, 0f);
        }
        new GameObject("FontCreate").AddComponent<FontCreate>();
        var level = new GameObject("LevelManager");
        level.AddComponent<BuffManager>();
        level.AddComponent<LevelManager>().sceneCamera = rig.GetComponent<CameraFollow>();
    }

    static void Pool(string name, List<string> prefabs)
    {
        var pool = new GameObject(name).AddComponent<SpawnPool>();
        foreach (string p in prefabs) pool._perPrefabPoolOptions.Add(new PrefabPool(PrefabLoader.Named(p).transform));
    }

    [Printer]
    static void LevelScreen(TextWriter w)
    {
        PlayerController p = PlayerController.curPlayer;
        if (LevelManager.Instance == null || p == null || p.Data == null) return;
        GameDataWeapon a = p.Data.PrimaryWeapon, b = p.Data.AssistantWeapon;
        Vector3 at = p.transform.position;
        w.WriteLine("player at " + at.x.ToString("0.0") + "," + at.y.ToString("0.0") + ": hp " + p.Data.Hp + "/" + p.Data.MaxHp + ", bullets " + a.CurBulletCount + "/" + a.BulletCount
            + (b != null ? ", assistant " + b.CurBulletCount + "/" + b.BulletCount : "") + ", state " + LevelManager.Instance.GameState);
    }
}
