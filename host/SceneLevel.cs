// The builder of each level scene_map_<id>: the UI root with its 2D camera, the pools, the camera rig, the "Scene" placeholders and the LevelManager; and the level's line of `screen`.
using System.Collections.Generic;
using System.IO;
using PathologicalGames;
using UnityEngine;

public static partial class Scenes
{
    // The pools' prefabs (Assets/Prefabs) that the code spawns by name but never adds itself: the player's effects; the enemies
    // LevelManager doesn't load, their bullets, effects and ropes, and the bosses' skills, warnings and effects.
    public static readonly List<string> playerPoolPrefabs = new List<string> { "Effect_PlayerFire", "Grenade", "GrenadeExplosion", "Effect_ReBorn", "DamageLabel" };
    public static readonly List<string> enemyPoolPrefabs = new List<string> { "Effect_Explosion", "Effect_AddHp",
        "New/Enemy/Enemy10", "New/Enemy/Enemy15", "New/Enemy/Enemy16", "New/Enemy/Enemy17", "New/Enemy/Enemy18", "New/Enemy/Enemy19",
        "Enemy1Bullet", "Enemy3Bullet", "Enemy6Bullet", "Enemy7Bullet", "Enemy8Bullet1", "Enemy8Bullet2", "Enemy8Bullet3", "Enemy10Bullet", "Enemy11Bullet", "Enemy12Bullet",
        "Enemy13Bullet1", "Enemy13Bullet2", "Enemy13Bullet3", "Enemy14Bullet1", "Enemy14Bullet2", "Enemy14Bullet3", "Enemy17Bullet1", "Enemy17Bullet2",
        "Effect_EnemyHit", "Effect_EnemyHit1", "Effect_EnemyHit2", "Effect_EnemyHit3", "Effect_EnemySlash", "Effect_EnemyDead", "Rope",
        "BossSkillAreaWarning", "BossSkillWarning", "Boss5ShowUp1", "Boss5ShowUp2", "Boss5Skill1", "Boss5Skill2", "Boss5Skill3", "Boss5Skill4",
        "Boss6Skill1", "Boss6Skill2", "Boss6Skill1Explison", "Boss6Skill2Explison", "Boss7Skill1", "Boss7Skill2", "Boss7Skill2Explison", "Boss7Skill3", "Boss7Skill4",
        "Boss8Skill1", "Boss8Skill1Explosion", "Boss8Skill2", "Boss8Skill3Charge", "Boss8Skill3", "Boss8Skill3Explosion", "Boss8Skill4",
        "Boss9ShowUp", "Boss9Skill1", "Boss9Skill1Charge", "Boss9Skill1Explosion", "Boss9Skill2", "Boss9Skill2Charge", "Boss9Skill2Explosion", "Boss9Skill3", "Boss9Skill4" };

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
