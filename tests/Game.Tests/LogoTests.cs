using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LogoTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "gamelogo-" + Guid.NewGuid().ToString("N"));

    public LogoTests()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dir;
        Screen.SetDisplay(1280, 720);
        Scenes.Register();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(dir, true);
    }

    [Theory]
    [InlineData("low", 769, 433)]
    [InlineData("midium", 897, 505)]
    [InlineData(null, 1280, 720)]
    public void LogoAppliesTheSavedResolutionAndOpensTheMenuAfterFourSeconds(string resolution, int width, int height)
    {
        PlayerInfo info = LocalDataService.GetPlayerInfo();
        info.resolution = resolution;
        LocalDataService.UpdatePlayerInfo(info);

        EngineLoop.OpenScene("Logo");
        EngineLoop.Run(3.9f);
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
        Assert.Equal((1280, 720), (Logo.currentResolutionWidth, Logo.currentResolutionHeight));
        Assert.Equal((width, height), (Screen.width, Screen.height));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        EngineLoop.Run(0.2f);
        Assert.Equal("scene_ui", SceneManager.GetActiveScene().name);
    }
}
