using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The base of the tests that build scenes: each test gets a fresh engine, save folder, screen and player info.
public abstract class SceneTest : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dir;
        Screen.SetDisplay(1280, 720);
        Scenes.Register();
        UIManager.playerInfo = LocalDataService.GetPlayerInfo();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    protected static PlayerController P { get { return PlayerController.curPlayer; } }
    protected static LevelManager L { get { return LevelManager.Instance; } }
    protected static PlayerInfo Info { get { return LocalDataService.GetPlayerInfo(); } }

    // Opens the map's level as the map tab does, with the audio manager that Logo leaves; no frame runs yet.
    protected static void OpenLevel(int map, Difficulty_Type_Enum difficulty = Difficulty_Type_Enum.E_Normal)
    {
        new GameObject("Audio").AddComponent<GameAudioManager>();
        UIManager.gameData.GameMode = PLAY_MODE_ENUM.play_mode_endless;
        UIManager.gameData.Difficulty = difficulty;
        UIManager.gameData.CurrentLevel = map;
        EngineLoop.OpenScene("scene_map_" + map);
    }

    // Clicks the object at the path below "UI Root", as NGUI's UICamera would, and runs a few frames.
    protected static void Click(string path, float wait = 0.1f)
    {
        GameObject go = GameObject.Find("UI Root/" + path);
        Assert.True(go != null, "no object " + path);
        go.SendMessage("OnClick");
        EngineLoop.Run(wait);
    }

    protected static string Text(string path) { return GameObject.Find("UI Root/" + path).GetComponent<UILabel>().text; }

    protected static bool Shown(string text)
    {
        return EngineLoop.Objects.Any(g => g.activeInHierarchy && g.GetComponent<UILabel>() != null && g.GetComponent<UILabel>().text == text);
    }
}
