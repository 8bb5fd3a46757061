/*
 * Tests the resource layers under a fresh engine: ResourceManager's path cache with reference
 * counts, ResourceLoadManager's caches of bundle assets, SceneBuilder and bundle configs,
 * SceneBundleMgr, Loader's URLs, GameAudioManager, and FxManager's effect pool. Most checks need
 * at least one EngineLoop step, because instances and callbacks only settle inside the loop.
 */
using System;
using System.IO;
using System.Linq;
using Horizon;
using Horizon.Resource;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ResourceTests : SceneTest
{
    public ResourceTests()
    {
        // Runs after the SceneTest constructor has reset the engine, so each test starts with
        // empty bundle caches.
        ResourceLoadManager.Get().Clear();
    }

    // A scene of bundle configs, from the tests' own data.
    static GameObject BundleScene() { return UnityEngine.Object.Instantiate(PrefabLoader.Load(Path.Combine(AppContext.BaseDirectory, "Data", "BundleScene.json"))); }

    [Fact]
    public void ResourceManagerCachesByPathAndInstantiatesSyncAndAsync()
    {
        ResourceManager rm = NewSingleton<ResourceManager>.ShareInstance;
        string path = PathTool.GetPathByResType(Resource_Type_Enum.E_EnemyDestoryEffect);
        GameObject a = rm.LoadSyncAndInstantiate(path) as GameObject;
        Assert.Equal("Enemydeadeffect(Clone)", a.name);
        // A second load by the same path returns the cached asset data's object instead of loading
        // again.
        Assert.Same(rm.LoadSync(path), rm.GetAssetDataByPath(path).Obj);

        UnityEngine.Object b = null, c = null;
        float progress = -1;
        // The async load's result and progress reach the test only through these callbacks.
        rm.LoadAsyncAndInstantiate(path, o => b = o, p => progress = p);
        rm.LoadSyncAndInstantiate(path, o => c = o);
        EngineLoop.Step(0.02f);
        // After one step, both callbacks have fired and each instantiation gave a distinct object.
        Assert.True(b != null && c != null && b != a && c != b);
        Assert.Equal(6, rm.GetAssetDataByPath(path).RefCount);
    }

    [Fact]
    public void ResourceLoadManagerCachesParksAndClearsBundleAssets()
    {
        ResourceLoadManager rlm = ResourceLoadManager.Get();
        GameObject mesh = rlm.GetMesh("scene_ground");
        Assert.Same(mesh, rlm.GetMesh("scene_ground"));
        // Cached meshes are kept inactive under Pool_Resource.
        Assert.False(mesh.activeSelf);
        Assert.Equal("Pool_Resource", mesh.transform.parent.name);
        Texture tex = rlm.GetTexture("tex_ground");
        Assert.IsType<Texture2D>(tex);
        Assert.Same(tex, rlm.GetTexture("tex_ground"));
        // GetMaterial returns a pair: the material and a flag. For "mat_none" the flag is false,
        // yet the material still uses the shader that GetShader returns.
        Assert.False(rlm.GetMaterial("mat_none").Value);
        Assert.Same(rlm.GetShader("Mobile/Diffuse"), rlm.GetMaterial("mat_none").Key.shader);

        rlm.Clear();
        EngineLoop.Step(0.02f);
        // Unity's overloaded == reads a destroyed object as null, which needs the step after
        // Clear.
        Assert.True(mesh == null);
        Assert.Empty(rlm.TextureCacheMap);
        // After Clear, the texture cache reloads and returns a new instance.
        Assert.NotSame(tex, rlm.GetTexture("tex_ground"));
    }

    [Fact]
    public void SceneBuilderRebuildsEachConfiguredRendererFromTheBundles()
    {
        GameObject scene = BundleScene();
        // The build only completes after the following step.
        scene.GetComponent<SceneBuilder>().BuildScene();
        EngineLoop.Step(0.02f);

        GameObject ground = scene.transform.Find("Ground").gameObject;
        Assert.Equal("ground", ground.GetComponent<MeshFilter>().sharedMesh.name);
        MeshRenderer mr = ground.GetComponent<MeshRenderer>();
        Material mat = mr.sharedMaterial;
        Assert.Equal(("mat_ground", "Mobile/Diffuse"), (mat.name, mat.shader.name));
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), mat.GetColor("_Color"));
        Assert.Equal("tex_ground", mat.GetTexture("_MainTex").name);
        Assert.Equal(new Vector2(2, 2), mat.GetTextureScale("_MainTex"));
        Assert.Equal((1, new Vector4(0.5f, 0.5f, 0, 0)), (mr.lightmapIndex, mr.lightmapScaleOffset));
        Assert.Equal("Lightmap-0", LightmapSettings.lightmaps[0].lightmapColor.name);
        // Once the scene is built, the per-renderer configs and the builder component are removed.
        Assert.True(ground.GetComponent<BundleConfig>() == null && scene.GetComponent<BundleBuilder>() == null);
        // Building the scene leaves "mat_ground" cached with a true flag.
        Assert.True(ResourceLoadManager.Get().GetMaterial("mat_ground").Value);
    }

    [Fact]
    public void MeshAndTextureBundleConfigsSetTheirAssetsOnStart()
    {
        GameObject scene = BundleScene();
        // No explicit build is called here; each config sets its asset in its own Start, within
        // this run.
        EngineLoop.Run(0.1f);

        MeshFilterBundleConfig rock = scene.GetComponentInChildren<MeshFilterBundleConfig>();
        Assert.True(rock.isAssetLoaded);
        Assert.Equal("ground", rock.GetComponent<MeshFilter>().sharedMesh.name);
        Renderer sign = scene.transform.Find("Sign").GetComponent<MeshRenderer>();
        Renderer trail = scene.transform.Find("Trail").GetComponent<TrailRenderer>();
        Assert.Equal("tex_ground", sign.sharedMaterials[0].GetTexture("_MainTex").name);
        Assert.Equal("tex_ground", trail.sharedMaterials[0].GetTexture("_MainTex").name);
        Assert.True(sign.enabled && trail.enabled);
    }

    string loaded = "";

    /// <summary>
    /// Appends the name and error code, so a single successful call leaves "Logo0".
    /// </summary>
    void OnSceneLoaded(string name, int errno)
    {
        loaded += name + errno;
    }

    [Fact]
    public void SceneBundleMgrLoadsASceneFromItsBundleAndCallsItsListenerOnce()
    {
        SceneBundleMgr mgr = new SceneBundleMgr(Singleton<ResMgr>.Get());
        // The listener is bound to this instance by method name.
        mgr.GetScene("Logo", new SceneLoadListener(this, "OnSceneLoaded"));
        // The listener is not called during GetScene itself.
        Assert.Equal("", loaded);
        EngineLoop.Step(0.02f);
        SceneManager.LoadScene("Logo");
        EngineLoop.Step(0.02f);
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
        Assert.Equal("Logo0", loaded);
    }

    [Fact]
    public void LoaderBuildsBundleUrlsAndReadsThem()
    {
        Assert.Equal("file://" + Application.dataPath + "/../android/", Loader.DataPath);
        // For bundle "main" and path "ui/menu", the URL is DataPath +
        // "main/ui/bundle_menu.assetbundle".
        Assert.Equal(Loader.DataPath + "main/ui/bundle_menu.assetbundle", Loader.LoadBundle("main", "ui/menu").url);
        // Points the "res" root at the streaming assets folder so the next load reads real test
        // files.
        Loader.OverridePath("res", "file://" + Application.streamingAssetsPath + "/");
        WWW www = Loader.Load("res", "Obj/scene_ground.json");
        while (!www.isDone) EngineLoop.Step(0.02f);
        Assert.Contains("\"ground\"", www.text);
        Assert.EndsWith("/scene_Logo.assetbundle", Loader.LoadScene("res", "Logo").url);
    }

    [Fact]
    public void GameAudioManagerPlaysByThePlayersSoundAndMusicSettings()
    {
        PlayerInfo info = LocalDataService.GetPlayerInfo();
        info.music = false;
        // Saves music off before Logo opens, so the audio manager starts with that setting.
        LocalDataService.UpdatePlayerInfo(info);
        EngineLoop.OpenScene("Logo");
        UIManager.playerInfo = LocalDataService.GetPlayerInfo();
        GameAudioManager.PlayAudio("attack1");
        GameAudioManager.PlayAudio("attack1");
        GameAudioManager.PlayBGM("ui_back");
        GameAudioManager.bgm = GameAudioManager.PlayLoopBGM("bgm_game");
        EngineLoop.Step(0.02f);
        AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        // Playing the same clip twice yields one source at volume 0 and one at volume 1.
        Assert.Equal(new[] { 0f, 1f }, sources.Where(s => s.clip.name == "attack1").Select(s => s.volume).OrderBy(v => v));
        Assert.Contains(sources, s => s.clip.name == "ui_back" && s.isPlaying);
        // With music off, the looping BGM still plays, but muted.
        Assert.True(GameAudioManager.bgm.loop && GameAudioManager.bgm.mute && GameAudioManager.bgm.isPlaying);

        info.music = true;
        LocalDataService.UpdatePlayerInfo(info);
        // Reads the newly saved setting and unmutes the BGM.
        GameAudioManager.UpdateBGMVolume();
        Assert.False(GameAudioManager.bgm.mute);
        EngineLoop.Run(1.1f);
        UIManager.playerInfo.sound = false;
        GameAudioManager.PlayAudio("attack1");
        // With sound off, the attack sources are gone after the 1.1 s run and no new one is made,
        // so only the BGM source is left.
        Assert.Equal(new[] { GameAudioManager.bgm }, UnityEngine.Object.FindObjectsOfType<AudioSource>());
    }

    /// <summary>
    /// Sums every hit it takes, so the test can compare it with the expected total.
    /// </summary>
    class Target : MonoBehaviour, ITakeDamage
    {
        public float taken;
        public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType) { taken += damage; }
    }

    [Fact]
    public void FxManagerSpawnsPoolsAndRemovesSkillEffectsThatHitOnTheirCooldown()
    {
        // Sets the guide step and level before map 1 opens; the talking panel is then skipped so
        // play can go on.
        UIManager.playerInfo.gameguidestep = 4;
        UIManager.gameData.CurrentLevel = 1;
        EngineLoop.OpenScene("scene_map_1");
        EngineLoop.Run(0.7f);
        GameObject.Find("UI Root/TalkingPanel/BtnSkip").SendMessage("OnClick");
        Assert.Equal("ground", GameObject.Find("Scene/CommonRoot/Ground").GetComponent<MeshFilter>().sharedMesh.name);
        // The Enemy tag and BoxCollider let the effect find this object and hit it.
        GameObject enemy = new GameObject("Enemy1") { tag = "Enemy" };
        enemy.transform.position = new Vector3(20, 1, 0);
        enemy.AddComponent<BoxCollider>();
        Target target = enemy.AddComponent<Target>();

        FxBase fx = FxManager.Get().SpawnFx("fx_nos", enemy.transform);
        Assert.Same(enemy.transform, fx.transform.parent);
        EngineLoop.Run(0.5f);
        bool crit;
        Assert.True(target.taken > 0);
        // In 0.5 s the effect lands three skill hits of the current player's damage, compared to 3
        // decimal places.
        Assert.Equal(3 * PlayerController.curPlayer.GetRealAttackDamage(DAMAGE_TYPE_ENUM.damage_type_skill, 0, 0, out crit), target.taken, 3);

        // OnHide sends the effect back to the pool; after 0.6 s it is inactive under Pool_Fx.
        fx.OnHide();
        EngineLoop.Run(0.6f);
        Assert.False(fx.gameObject.activeSelf);
        Assert.Equal("Pool_Fx", fx.transform.parent.name);
        // Spawning the same name again reuses the pooled instance.
        Assert.Same(fx, FxManager.Get().SpawnFx("fx_nos", enemy.transform));
        Assert.True(fx.gameObject.activeInHierarchy && fx.GetComponentInChildren<ParticleSystem>().main.loop);
        FxManager.Get().RemoveFx(fx, false, EntityType.Fx);
        EngineLoop.Step(0.02f);
        // RemoveFx destroys the effect rather than pooling it, so after one step it reads as null.
        Assert.True(fx == null);
    }
}
