/*
 * Checks that the Logo scene applies the saved resolution setting to the screen, keeps the screen
 * awake, and hands over to scene_ui after four seconds.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LogoTests : SceneTest
{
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
        // Running 3.9 s and then 0.2 s more brackets the four-second switch: the scene is still
        // Logo before it and scene_ui after it.
        EngineLoop.Run(3.9f);
        Assert.Equal("Logo", SceneManager.GetActiveScene().name);
        Assert.Equal((1280, 720), (Logo.currentResolutionWidth, Logo.currentResolutionHeight));
        Assert.Equal((width, height), (Screen.width, Screen.height));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        EngineLoop.Run(0.2f);
        Assert.Equal("scene_ui", SceneManager.GetActiveScene().name);
    }
}
