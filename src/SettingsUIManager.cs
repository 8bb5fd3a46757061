using UnityEngine;

/// <summary>
/// Settings popup: resolution ("high", "midium" or "low", as Logo reads it), music and sound, all
/// saved to playerinfo.
/// </summary>
public class SettingsUIManager : GameCtrlBase
{
    static readonly string[] resolutions = { "high", "midium", "low" };

    public static void OpenSettingsPanel()
    {
        GameObject go = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/SettingsPanel"));
        go.name = "SettingsPanel";
        go.GetComponent<SettingsUIManager>().Init();
    }

    protected override void Init()
    {
        ShowResolution();
        SwitchMusicOrSound("");
        base.Init();
    }

    void ShowResolution()
    {
        foreach (string resolution in resolutions)
        {
            this[resolution + "select"].target.gameObject.SetActive(resolution == (UIManager.playerInfo.resolution ?? "high"));
        }
    }

    /// <summary>
    /// Medium is 70% of the starting size plus 1 and low 60% plus 1, as Logo applies them at start.
    /// </summary>
    public void SetResolution(string resolution)
    {
        UIManager.playerInfo.resolution = resolution;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        int width = Logo.currentResolutionWidth;
        int height = Logo.currentResolutionHeight;
        if (resolution != "high")
        {
            float rate = resolution == "midium" ? 0.7f : 0.6f;
            width = (int)(width * rate) + 1;
            height = (int)(height * rate) + 1;
        }
        Screen.SetResolution(width, height, true);
        ShowResolution();
    }

    /// <summary>
    /// Flips "Music" or "Sound", saves it and applies it as the in-game pause menu does; any other
    /// name only redraws the switches.
    /// </summary>
    public void SwitchMusicOrSound(string name)
    {
        switch (name)
        {
            case "Music":
                UIManager.playerInfo.music = !UIManager.playerInfo.music;
                break;
            case "Sound":
                UIManager.playerInfo.sound = !UIManager.playerInfo.sound;
                break;
        }
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        GameAudioManager.SoundLock = !UIManager.playerInfo.sound;
        GameAudioManager.UpdateBGMVolume();
        this["music"].Set(UIManager.playerInfo.music ? "开" : "关");
        this["sound"].Set(UIManager.playerInfo.sound ? "开" : "关");
    }
}
