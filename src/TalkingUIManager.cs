/*
 * Plays a scripted dialogue over the level. The factory stores the lines and a completion
 * callback, then calls Init. Init picks a sub-panel from the first line's position value: position
 * 2 uses sub-panel 1 and hides the mission targets, while anything else uses sub-panel 2 and
 * pauses the level for talking. Update moves to the next line once totalTime has passed after
 * typing ends, and types the current line one character per tick. Each shown line is recorded in
 * LocalDataService; Close restores the player, resumes the level and calls onFinished.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Linq;

public class TalkingUIManager : GameCtrlBase
{
    private List<StTalking> stTalkings;
    private System.Action onFinished;

    public static GameObject OpenTalkingPanel(List<StTalking> _stTalkings, System.Action _onFinished)
    {
        var go = NGUITools.AddChild(GameObject.Find("UI Root"),
            Resources.Load<GameObject>("UIPrefabs/MainGame/TalkingPanel"));
        go.name = "TalkingPanel";
        var ctrl = go.GetComponent<TalkingUIManager>();
        ctrl.stTalkings = _stTalkings;
        ctrl.onFinished = _onFinished;
        ctrl.Init();
        return go;
    }

    private int subPanelIndex = 1;

    protected override void Init()
    {
        subPanelIndex = stTalkings[0].position == 2 ? 1 : 2;
        if (subPanelIndex == 2)
        {
            LevelManager.Instance.PauseGameByTalking();
            // For position 5 the scene is searched for the doctor or hostage clone so that lines
            // can drive their animations; the hostage is looked up only when no doctor is found.
            if (stTalkings[0].position == 5)
            {
                var linjaneObj = GameObject.Find("Dr.Linjane(Clone)");
                var hostageObj = GameObject.Find("Hostage(Clone)");
                if (linjaneObj)
                {
                    drLinjane = linjaneObj.GetComponent<DrLinjane>();
                }
                else if(hostageObj)
                {
                    hostage = hostageObj.GetComponent<Hostage>();
                }
            }
        }
        else MainGameUIManager.Instance.HideTargetUI(false);
        // Lookups are keyed by sub-panel index, for example "icon2" for sub-panel 2.
        this["subpanel" + subPanelIndex].target.gameObject.SetActive(true);
        roleinfoTP = this["roleinfo" + subPanelIndex].target.GetComponent<TweenPosition>();
        headicon = this["icon" + subPanelIndex].target.GetComponent<UISprite>();
        base.Init();
    }

    private int index = -1;
    private float totalTime = 2f;
    private bool isFinished;
    private float startTime;

    /// <summary>
    /// Delay between typed characters in seconds, 1/30, so about 30 characters per second.
    /// </summary>
    private float addCharTotalTime = 0.033333335f;
    char[] content;
    StringBuilder sb;
    private bool addCharIsFinished = true;
    private float addCharStartTime;
    private int charIndex;
    private bool isTyping;


    void Update()
    {
        if (isFinished) return;

        // startTime begins at 0, so the first line shows on the first Update. After that, each
        // line appears 2 seconds after the previous one finished typing, because TypeWriter resets
        // startTime when it finishes.
        if ((RealTime.time - startTime >= totalTime) && addCharIsFinished)
        {
            ShowTaklingContent();
        }

        if (!addCharIsFinished && isTyping)
        {
            if (RealTime.time - addCharStartTime >= addCharTotalTime)
            {
                TypeWriter();
            }
        }
    }

    /// <summary>
    /// Setting isFinished first stops Update from advancing any further.
    /// </summary>
    public void Skip()
    {
        isFinished = true;
        Close();
    }

    string lastRole = "";
    private TweenPosition roleinfoTP;
    private UISprite headicon;

    /// <summary>
    /// Advances to the next line and resets the typing state; past the last line it marks the
    /// dialogue finished and closes instead.
    /// </summary>
    void ShowTaklingContent()
    {
        index++;
        startTime = RealTime.time;
        addCharIsFinished = false;
        charIndex = 0;
        isTyping = true;
        if (index >= stTalkings.Count)
        {
            isFinished = true;
            Close();
            return;
        }

        content = stTalkings[index].content.ToCharArray();
        sb = new StringBuilder();
        // The doctor talks on head_LJ lines and idles otherwise; the hostage moves only on its
        // second head_Manzu line.
        if (drLinjane)
        {
            if (stTalkings[index].icon.Equals("head_LJ"))
            {
                drLinjane.Talk();
            }
            else if (stTalkings[index].icon.Equals("head_HL"))
            {
                drLinjane.Idle();
            }
            else
            {
                drLinjane.Idle();
            }
        }

        if (hostage)
        {
            if (stTalkings[index].icon.Equals("head_Manzu"))
            {
                hostageWordCount++;
                if (hostageWordCount == 2)
                {
                    hostage.Move();
                }
            }
        }

        this["icon" + subPanelIndex].Set(stTalkings[index].icon);
        headicon.MakePixelPerfect();
        this["name" + subPanelIndex].Set(stTalkings[index].name);

        // Marks the line as shown, inserting a record the first time and updating the existing one
        // afterwards.
        var dy = LocalDataService.GetDyTalkingByStId(stTalkings[index].id);
        if (dy == null)
        {
            dy = new DyTalking();
            dy.st_id = stTalkings[index].id;
            dy.shown = true;
            LocalDataService.InsertDyTalking(dy);
        }
        else
        {
            dy.shown = true;
            LocalDataService.UpdateDyTalking(dy);
        }

        // The role panel slides in again only when the speaker icon changes, so consecutive lines
        // by one speaker do not replay the tween.
        if (!lastRole.Equals(stTalkings[index].icon))
        {
            roleinfoTP.ResetToBeginning();
            roleinfoTP.PlayForward();
        }

        lastRole = stTalkings[index].icon;
    }

    private DrLinjane drLinjane;
    private Hostage hostage;
    private int hostageWordCount;
    /// <summary>
    /// Appends one character per call and redraws the whole text. After the last character it
    /// restarts the line timer and stops typing, which lets Update schedule the next line.
    /// </summary>
    void TypeWriter()
    {
        if (charIndex >= content.Length)
        {
            startTime = RealTime.time;
            addCharIsFinished = true;
            isTyping = false;
            return;
        }

        addCharStartTime = RealTime.time;
        sb.Append(content[charIndex]);
        this["content" + subPanelIndex].Set(sb.ToString());
        charIndex++;
    }

    /// <summary>
    /// Returns the player to idle. Unless the game is over, it clears the talking flag and, for
    /// sub-panel 2, the input block. It then shows the main HUD, restores the targets for sub-panel
    /// 1, resumes the level and runs onFinished before the base close.
    /// </summary>
    public override void Close()
    {
        PlayerController.curPlayer.roleState = RoleState.idle;
        if (!LevelManager.gameIsOver)
        {
            if (subPanelIndex == 2) PlayerController.curPlayer.inputBlock = false;
            PlayerController.curPlayer.isTalking = false;
        }

        if (LevelManager.Instance.maingameUI)
        {
            LevelManager.Instance.maingameUI.SetActive(true);
        }
        if (subPanelIndex == 1) MainGameUIManager.Instance.HideTargetUI(true);

        LevelManager.Instance.ResumeGame();
        if (onFinished != null)
        {
            onFinished();
        }

        base.Close();
    }
}
