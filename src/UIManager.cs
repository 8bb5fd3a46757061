/*
 * Scene-level UI controller. On Start it records itself as instance, resets the shared static
 * registries, loads the saved player data, finds the UI and popup roots, opens the common panel
 * and starts the menu music, then applies once-per-day resets to the player data. Other scripts
 * use its static fields as global state once InitUI has run. The file also holds static color and
 * label tables indexed by quality or tier, and small static classes of string event names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NativeLib.Core;
//UI管理，统领所有的UI
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Recreated in InitUI, so any entries registered before this object starts are discarded.
    /// </summary>
    public static Dictionary<int,GameCtrlBase> uiPanelDic = new Dictionary<int, GameCtrlBase>();
    public static GameCtrlBase currentPanel = null;
    public static CommonUIManager currentCommonPanel = null;
    public static GameObject uiRoot = null;
    public static GameObject popupRoot = null;
    public static PlayerInfo playerInfo = null;
    public static bool IsGame = false;

    public static UIManager instance;
    public static List<UIPlayerCtrl> uiPlayerCtrls = new List<UIPlayerCtrl>();
    public static bool isMap = false;

    public class GameData
    {
        public PLAY_MODE_ENUM GameMode;
        public Difficulty_Type_Enum Difficulty;
        public int CurrentLevel;
    }
    public static GameData gameData = new GameData();

    void Start()
    {
        InitUI();
    }

    /// <summary>
    /// Order matters here: playerInfo must be loaded before InitEveryDayData, which reads and
    /// writes it.
    /// </summary>
    void InitUI()
    {
        // Clears the color buffer to black without touching depth.
        GL.Clear(false, true, Color.black);
        instance = this;
        uiPlayerCtrls = new List<UIPlayerCtrl>();
        playerInfo = LocalDataService.GetPlayerInfo();
        uiRoot = GameObject.Find("UI Root");
        popupRoot = GameObject.Find("Popup Root");
        uiPanelDic = new Dictionary<int, GameCtrlBase>();
        currentCommonPanel = CommonUIManager.OpenCommonPanel();
        GameAudioManager.bgm = GameAudioManager.PlayLoopBGM("bgm_ui");
        InitEveryDayData();
    }

    /// <summary>
    /// Applies its resets only when the stored day of year differs from today's local day of year,
    /// so reopening on the same day changes nothing.
    /// </summary>
    void InitEveryDayData()
    {
        if (playerInfo.lastLoginDay == 0 || playerInfo.lastLoginDay != DateTime.Now.DayOfYear)
        {
            playerInfo.lastLoginDay = DateTime.Now.DayOfYear;

            // The sign-in count restarts only after a full cycle of seven sign-ins; otherwise it
            // carries over into the new day while the signed flag is cleared.
            if (playerInfo.isSignUped && playerInfo.signDay >= 7)
            {
                playerInfo.signDay = 0;
            }
            playerInfo.isSignUped = false;

            playerInfo.dailypurchase = true;
            playerInfo.firstdoublepurchase = true;

            // Saves the reset fields so the check does not run again until the day changes.
            LocalDataService.UpdatePlayerInfo(playerInfo);
        }
    }

    /// <summary>
    /// Holds four labels, so valid indices run 0 to 3, while the quality color tables below hold
    /// five entries each.
    /// </summary>
    public static string[] UIQualityLabelList = {
        "普通",
        "优秀",
        "精良",
        "稀有",
    };
    /// <summary>
    /// RRGGBBAA hex strings for NGUI BBCode. Entries 1 to 4 match QualityColorList, and entry 0
    /// differs slightly from its first color.
    /// </summary>
    public static string[] UIBBCodeColorList = {
        "C8C8C8FF",
        "67FF00FF",
        "00B6FFFF",
        "D500FFFF",
        "FF8B00FF",
    };

    /// <summary>
    /// Each channel is a hex byte divided by 255 to fit Unity's 0 to 1 range, so 0xFF becomes 1 and
    /// 0x00 becomes 0.
    /// </summary>
    public static Color[] QualityColorList = {
        new Color(0xCD/255.0f,0xD8/255.0f,0xD8/255.0f),
        new Color(0x67/255.0f,0xFF/255.0f,0x00/255.0f),
        new Color(0x00/255.0f,0xB6/255.0f,0xFF/255.0f),
        new Color(0xD5/255.0f,0x00/255.0f,0xFF/255.0f),
        new Color(0xFF/255.0f,0x8B/255.0f,0x00/255.0f),
    };
    public static Color[] nameColorList = {
        new Color(0x69/255.0f,0xFF/255.0f,0x7F/255.0f),
        new Color(0x8E/255.0f,0xE0/255.0f,0xF5/255.0f),
        new Color(0xeb/255.0f,0xbd/255.0f,0xff/255.0f),
        new Color(0xFD/255.0f,0xF9/255.0f,0xA8/255.0f),
    };
    public static Color[] titleColorList = {
        new Color(0x37/255.0f,0x84/255.0f,0x35/255.0f),
        new Color(0x22/255.0f,0x69/255.0f,0xb0/255.0f),
        new Color(0x71/255.0f,0x1a/255.0f,0x71/255.0f),
        new Color(0xe0/255.0f,0x62/255.0f,0x05/255.0f),
    };
    /// <summary>
    /// These carry a fourth alpha channel; 0xb4 is 180, or about 0.71 opacity.
    /// </summary>
    public static Color[] bgColorList = {
        new Color(0xe7/255.0f,0xe2/255.0f,0xc1/255.0f,0xb4/255.0f),
        new Color(0xe7/255.0f,0xe2/255.0f,0xc1/255.0f,0xb4/255.0f),
        new Color(0xcf/255.0f,0xa5/255.0f,0xd6/255.0f,0xb4/255.0f),
        new Color(0xff/255.0f,0xf1/255.0f,0x58/255.0f,0xff/255.0f),
    };


    public static Color tagNormalColor = new Color(0x7B/255.0f,0x86/255.0f,0x84/255.0f);
    public static Color tagSelectColor = Color.white;

    public static Color difficultyEasyColor = new Color(0x61/255.0f,0xEC/255.0f,0x7F/255.0f);
    public static Color difficultyNormalColor = new Color(0x61/255.0f,0xB3/255.0f,0xEc/255.0f);
    public static Color difficultyHardColor = new Color(0xEC/255.0f,0x61/255.0f,0x61/255.0f);
}

/// <summary>
/// Event names are plain strings, so a listener matches only if it uses exactly the same text.
/// </summary>
public static class UIEvent
{
    public static readonly string ChangePage = "Pager.ChangePage";
    public static readonly string SlipPage = "Slipper.ChangePage";
}

public static class InventoryEvent
{
    public static readonly string UseItems = "InventoryEvent.UseItems";
}

public static class SettingEvent
{
    public static readonly string MotityMusicVolume = "SettingEvent.MotityMusicVolume";
}

public static class VersionEvent
{
    public static readonly string AddMD5Content = "VersionEvent.AddMD5Content";
    public static readonly string GetContentMD5 = "VersionEvent.GetContentMD5";
}

public static class MarketEvent
{
    public static readonly string OpenBuy = "MarketEvent.OpenBuy";
}
