using UnityEngine;

/// <summary>
/// The home tab; the daily sign-in panel opens from it.
/// </summary>
public class MainMenuUIManager : GameCtrlBase
{
    public static GameCtrlBase OpenMainMenuPanel()
    {
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/MainMenuPanel"));
        go.name = "MainMenuPanel";
        MainMenuUIManager ui = go.GetComponent<MainMenuUIManager>();
        ui.Init();
        return ui;
    }

    public void OpenSignUpPanel()
    {
        GameAudioManager.PlayAudio("ui_click");
        SignUpUIManager.OpenSignUpPanel();
    }
}
