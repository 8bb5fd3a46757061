/*
 * Builds and drives the in-level HUD. A static factory places the panel prefab under the UI Root
 * and calls Init. Init registers the singleton, wires touch callbacks onto the serialized button
 * list by object name, and fills in weapon icons, mission targets and bullet counts. Input
 * callbacks forward to PlayerController.curPlayer only while LevelManager reports the running
 * state and the player's input is not blocked. Update counts down the skill and grenade cooldowns
 * while the player's block flags are set, and animates the pause-screen shader. Pause, menu,
 * restart and audio handlers change level state, reload scenes and save player settings through
 * LocalDataService.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainGameUIManager : GameCtrlBase
{
    /// <summary>
    /// Set by Init, so it refers to the most recently initialised panel and stays null until one
    /// has been opened.
    /// </summary>
    private static MainGameUIManager _instance;

    public static MainGameUIManager Instance
    {
        get { return _instance; }
    }

    private PlayerInfo playerInfo;
    private DyRole dyRole;

    /// <summary>
    /// Parents a new instance of the prefab under the scene's UI Root, renames it to drop the
    /// "(Clone)" suffix Unity adds, and runs Init before returning the object.
    /// </summary>
    public static GameObject OpenMainGamePanel()
    {
        var go = NGUITools.AddChild(GameObject.Find("UI Root"),
            Resources.Load<GameObject>("UIPrefabs/MainGame/MainGamePanel"));
        go.name = "MainGamePanel";
        go.GetComponent<MainGameUIManager>().Init();
        return go;
    }

    protected override void Init()
    {
        base.Init();
        _instance = this;
        InitOperateButtons();
        InitUI();
        // materialProperty is read only in Update while paused, so creating it after the HUD setup
        // is enough.
        materialProperty = new MaterialPropertyBlock();
    }

    /// <summary>
    /// Matches each serialized button by its GameObject name and assigns click, press, hover and
    /// slide callbacks. A button whose name matches none of the six keeps whatever callbacks it
    /// already had. Jump and the joystick respond to the press type, attack also fires on hover and
    /// slide, and the remaining buttons act on click only.
    /// </summary>
    public void InitOperateButtons()
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].name.Equals("BtnJump"))
            {
                buttons[i].m_click = JumpClick;
                buttons[i].m_press = JumpPress;
            }
            else if (buttons[i].name.Equals("BtnAttack"))
            {
                buttons[i].m_press = NormalAttackPress;
                buttons[i].m_hover = NormalAttackHover;
                buttons[i].m_slide = NormalAttackSlide;
            }
            else if (buttons[i].name.Equals("BtnChangeWeapon"))
            {
                buttons[i].m_click = ChangeWeaponClick;
            }
            else if (buttons[i].name.Equals("BtnGrenade"))
            {
                buttons[i].m_click = GrenadeClick;
            }
            else if (buttons[i].name.Equals("BtnJoystick"))
            {
                buttons[i].m_press = JoystickPress;
                buttons[i].m_hover = JoystickHover;
                buttons[i].m_slide = JoystickSlide;
            }
            else if (buttons[i].name.Equals("BtnSkill"))
            {
                buttons[i].m_click = SkillClick;
            }
        }

        // Icon sprite names are "weapon" plus the weapon ID. The reload button and the second icon
        // are switched on only when an assistant weapon is equipped; otherwise they keep their
        // prefab state.
        this["primaryAttackIcon"].Set(
            "weapon" + PlayerController.curPlayer.Data.PrimaryWeapon.ID);
        if (PlayerController.curPlayer.Data.AssistantWeapon != null)
        {
            this["btnreload"].target.gameObject.SetActive(true);
            this["assistantAttackIcon"].Set(
                "weapon" + PlayerController.curPlayer.Data.AssistantWeapon.ID);
        }
    }

    /// <summary>
    /// Every input handler from here down, except ChangeWeaponClick, ignores input unless the level
    /// is in the running state, and then acts only if there is a current player whose input is not
    /// blocked.
    /// </summary>
    void JumpClick(Vector2 localPosition)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            PlayerController.curPlayer.InputJump();
    }

    /// <summary>
    /// A press type of 0 or 2 sends a jump; any other type sends the jump cancel instead.
    /// </summary>
    void JumpPress(Vector2 localPosition, int type)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        if (type == 0 || type == 2)
        {
            if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
                PlayerController.curPlayer.InputJump();
        }
        else if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            PlayerController.curPlayer.InputJumpCancel();
    }

    void GrenadeClick(Vector2 localPosition)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        // Fires only once the grenade cooldown has run out and the player's grenadeBlock flag is
        // clear; UseGrenade restarts the cooldown.
        if (curGrenadeCd <= 0 && PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock &&
            !PlayerController.curPlayer.grenadeBlock)
        {
            PlayerController.curPlayer.Grenade();
        }
    }

    void SkillClick(Vector2 localPosition)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        // Same gating as the grenade, using the skill cooldown and the player's skillBlock flag.
        if (curSkillCd <= 0 && PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock &&
            !PlayerController.curPlayer.skillBlock)
        {
            PlayerController.curPlayer.InputSkill();
        }
    }

    void NormalAttackPress(Vector2 localPosition, int type)
    {
        // Outside the running state the attack button's pressed highlight is also hidden, not just
        // the input dropped.
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing)
        {
            this["primarypress"].target.gameObject.SetActive(false);
            return;
        }

        if (type == 0 || type == 2)
        {
            if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
                PlayerController.curPlayer.InputAttack();
        }
        else if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            PlayerController.curPlayer.InputAttackCancel();
    }

    /// <summary>
    /// Hover and slide send the same attack input as a press, so dragging a finger onto or across
    /// the button also attacks.
    /// </summary>
    void NormalAttackSlide(Vector2 localPosition, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            PlayerController.curPlayer.InputAttack();
    }

    void NormalAttackHover(Vector2 localPosition, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            PlayerController.curPlayer.InputAttack();
    }

    /// <summary>
    /// Sends the stick position to the player and lights the arrow for each axis past a 0.25 dead
    /// zone. Up and down include the boundary but left and right do not, so (0.3, -0.25) lights
    /// right and down, while (0.25, 0) lights nothing. When input is blocked, or for press types
    /// other than 0 and 2, the stick is zeroed and all arrows are hidden.
    /// </summary>
    void JoystickPress(Vector2 position, int type)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        if (type == 0 || type == 2)
        {
            if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
            {
                PlayerController.curPlayer.InputJoystick(position);
                this["down"].target.gameObject.SetActive(position.y <= -0.25f);
                this["up"].target.gameObject.SetActive(position.y >= 0.25f);
                this["right"].target.gameObject.SetActive(position.x > 0.25f);
                this["left"].target.gameObject.SetActive(position.x < -0.25f);
            }
            else
            {
                PlayerController.curPlayer.InputJoystick(Vector2.zero);
                this["down"].target.gameObject.SetActive(false);
                this["up"].target.gameObject.SetActive(false);
                this["right"].target.gameObject.SetActive(false);
                this["left"].target.gameObject.SetActive(false);
            }
        }
        else
        {
            PlayerController.curPlayer.InputJoystick(Vector2.zero);
            this["down"].target.gameObject.SetActive(false);
            this["up"].target.gameObject.SetActive(false);
            this["right"].target.gameObject.SetActive(false);
            this["left"].target.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hover and slide repeat the press logic without a press type, keeping the player's direction
    /// and the arrows in step as the finger moves.
    /// </summary>
    void JoystickHover(Vector2 position, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputJoystick(position);
            this["down"].target.gameObject.SetActive(position.y <= -0.25f);
            this["up"].target.gameObject.SetActive(position.y >= 0.25f);
            this["right"].target.gameObject.SetActive(position.x > 0.25f);
            this["left"].target.gameObject.SetActive(position.x < -0.25f);
        }
        else
        {
            PlayerController.curPlayer.InputJoystick(Vector2.zero);
            this["down"].target.gameObject.SetActive(false);
            this["up"].target.gameObject.SetActive(false);
            this["right"].target.gameObject.SetActive(false);
            this["left"].target.gameObject.SetActive(false);
        }
    }

    void JoystickSlide(Vector2 position, float weight)
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing) return;
        if (PlayerController.curPlayer != null && !PlayerController.curPlayer.inputBlock)
        {
            PlayerController.curPlayer.InputJoystick(position);
            this["down"].target.gameObject.SetActive(position.y <= -0.25f);
            this["up"].target.gameObject.SetActive(position.y >= 0.25f);
            this["right"].target.gameObject.SetActive(position.x > 0.25f);
            this["left"].target.gameObject.SetActive(position.x < -0.25f);
        }
        else
        {
            PlayerController.curPlayer.InputJoystick(Vector2.zero);
            this["down"].target.gameObject.SetActive(false);
            this["up"].target.gameObject.SetActive(false);
            this["right"].target.gameObject.SetActive(false);
            this["left"].target.gameObject.SetActive(false);
        }
    }

    void ChangeWeaponClick(Vector2 localPosition)
    {
        // Unlike the other handlers, this one checks neither the game state nor the input block.
        PlayerController.curPlayer.ChangeWeapon();
    }

    /// <summary>
    /// Starts the timer coroutine and writes the mission texts. It seeds the time target at 0
    /// seconds and the health target at full health, then shows the current bullet counts. The
    /// skill icon name combines the selected character with a fixed suffix.
    /// </summary>
    private void InitUI()
    {
        StartCoroutine(UpdateGameTime());
        UpdateTatget();
        UpdateTatget2(0);
        UpdateTatget3(1f);
        UpdatePrimaryWeaponBulletCount(PlayerController.curPlayer.Data.PrimaryWeapon.CurBulletCount);
        if (PlayerController.curPlayer.Data.AssistantWeapon != null)
        {
            UpdatAssistantWeaponBulletCount(PlayerController.curPlayer.Data.AssistantWeapon.CurBulletCount);
        }

        bosshpbartc = this["bosshpbartc"].target.GetComponent<TweenColor>();
        this["skillicon"].Set("tex_skillicon_" + UIManager.playerInfo.character + "_2");
    }

    /// <summary>
    /// Loops until the coroutine is stopped. Once the game has begun, it pushes the elapsed whole
    /// seconds since the level start to the time target every frame; for example, StartTime 12.4
    /// and Time.time 75.9 give 63.
    /// </summary>
    public IEnumerator UpdateGameTime()
    {
        while (true)
        {
            if (LevelManager.gameIsBegin)
            {
                UpdateTatget2((int) (Time.time - LevelManager.Instance.StartTime));
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Acts only while the level is running or paused. The first call reveals the boss panel and
    /// sets its name; later calls restart the bar's colour tween.
    /// </summary>
    public void UpdateBossHp()
    {
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing &&
            LevelManager.Instance.GameState != Game_State_Enum.S_Pause)
        {
            return;
        }

        if (!this["boss"].target.gameObject.activeSelf)
        {
            this["boss"].target.gameObject.SetActive(true);
            this["bossname"].Set(LevelManager.Instance.stMap.bossName_cn);
        }
        else
        {
            bosshpbartc.ResetToBeginning();
            bosshpbartc.PlayForward();
        }

        // Negative HP is shown as 0. The bar offset grows with lost health across 460 units: 250
        // of 1000 HP gives 460 * 0.75 = 345, and full health gives 0.
        int hp = LevelManager.Instance.boss.Data.Hp <= 0 ? 0 : LevelManager.Instance.boss.Data.Hp;
        this["bosshp"].Set(hp);
        this["bosshpbar"].Set(
            new Vector2(460 * (1 - (float) hp / LevelManager.Instance.boss.Data.MaxHp), 0));
    }

    public void UpdatePrimaryWeaponBulletCount(int count)
    {
        this["primaryBulletCount"].Set(count);
    }

    public void UpdatAssistantWeaponBulletCount(int count)
    {
        this["assistantBulletCount"].Set(count);
    }

    /// <summary>
    /// Mission texts come from the level's map data: star1 is used as given, star2 is a time limit
    /// in seconds formatted by MyTools, and star3 is a health percentage.
    /// </summary>
    private void UpdateTatget()
    {
        this["mission1label"].Set(LevelManager.Instance.stMap.star1);
        this["mission2label"].Set(
            (MyTools.FormatSecondsToMMSS(LevelManager.Instance.stMap.star2) + "内完成关卡"));

        this["mission3label"].Set(
            ("过关时血量保持在" + LevelManager.Instance.stMap.star3 + "%以上"));
    }

    /// <summary>
    /// These target updaters return once the game is over, so the values shown at the end stay
    /// frozen. This one greys the first mission icon and blanks its counter.
    /// </summary>
    public void UpdateTatget1()
    {
        if (LevelManager.gameIsOver) return;
        this["mission1icon"].Set(Color.gray);
        this["mission1num"].Set("");
    }

    public void UpdateTatget2(int time)
    {
        if (LevelManager.gameIsOver) return;
        // The time icon stays highlighted while elapsed seconds are at or under star2 and turns
        // gray once exceeded; for example, with star2 at 120 it is highlighted at 120 and gray at
        // 121.
        this["mission2icon"].Set(time <= LevelManager.Instance.stMap.star2
            ? new Color(0.99607843f, 1, 0.5882353f)
            : Color.gray);
        this["mission2num"].Set(MyTools.FormatSecondsToMMSS(time));
    }

    public void UpdateTatget3(float hprate)
    {
        if (LevelManager.gameIsOver) return;
        // The health fraction is rounded to two decimals and scaled to a percentage: 0.8567
        // becomes 0.86, so about 86. That value is compared with star3 and shown with a percent
        // sign.
        var rate = System.Math.Round(hprate, 2) * 100;
        this["mission3icon"].Set(rate >= LevelManager.Instance.stMap.star3
            ? new Color(0.99607843f, 1, 0.5882353f)
            : Color.gray);
        this["mission3num"].Set(rate + "%");
    }

    /// <summary>
    /// Passes its argument straight to SetActive, so true shows the target panel and false hides
    /// it.
    /// </summary>
    public void HideTargetUI(bool enable)
    {
        this["targetui"].target.gameObject.SetActive(enable);
    }


    #region 大招 30s

    /// <summary>
    /// Skill cooldown length in seconds, also used as the divisor for the mask fill.
    /// </summary>
    private float skillCd = 30f;

    /// <summary>
    /// Restarts the cooldown and shows the mask. The countdown itself advances only while the
    /// player's skillBlock flag is set, because Update checks that flag.
    /// </summary>
    public void UseSkill()
    {
        if (LevelManager.gameIsOver) return;
        curSkillCd = skillCd;
        this["skillmask"].target.gameObject.SetActive(true);
    }

    /// <summary>
    /// Counts down by frame time, setting the mask fill to the remaining fraction and the label to
    /// whole seconds; for example, 12.7 of 30 gives about 0.42 and "12". Once more than a second
    /// has passed since use, the skill cancel is sent every frame. At zero or below it clears
    /// skillBlock, which stops Update from calling this method, then hides the mask and blanks the
    /// label.
    /// </summary>
    private void UpdateSkillCD()
    {
        if (curSkillCd > 0)
        {
            if (curSkillCd < 29)
            {
                PlayerController.curPlayer.InputSkillCancel();
            }

            curSkillCd -= Time.deltaTime;
            this["skillmask"].Set(curSkillCd / skillCd);
            this["skillcdtime"].Set(((int) (curSkillCd)).ToString());
        }
        else
        {
            PlayerController.curPlayer.skillBlock = false;
            this["skillmask"].target.gameObject.SetActive(false);
            this["skillcdtime"].Set("");
        }
    }

    #endregion

    #region 手雷 10s

    private float grenadeCd = 10f;

    public void UseGrenade()
    {
        if (LevelManager.gameIsOver) return;
        curGrenadeCd = grenadeCd;
        this["grenademask"].target.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same countdown pattern as the skill over 10 seconds, but with no cancel step: 7.5 seconds
    /// left gives a fill of 0.75 and "7". Reaching zero clears grenadeBlock, which re-enables
    /// GrenadeClick and also stops the ticking.
    /// </summary>
    private void UpdateGrenadeCD()
    {
        if (curGrenadeCd > 0)
        {
            curGrenadeCd -= Time.deltaTime;
            this["grenademask"].Set(curGrenadeCd / grenadeCd);
            this["grenadecdtime"].Set(((int) (curGrenadeCd)).ToString());
        }
        else
        {
            PlayerController.curPlayer.grenadeBlock = false;
            this["grenademask"].target.gameObject.SetActive(false);
            this["grenadecdtime"].Set("");
        }
    }

    #endregion

    public void ShowGOGOGO()
    {
        this["go"].target.gameObject.SetActive(true);
    }

    /// <summary>
    /// Both cooldowns tick only while the matching player flag is set, so a cooldown started while
    /// that flag is clear does not count down.
    /// </summary>
    void Update()
    {
        if (PlayerController.curPlayer.skillBlock)
        {
            UpdateSkillCD();
        }

        if (PlayerController.curPlayer.grenadeBlock)
        {
            UpdateGrenadeCD();
        }

        if (isPause)
        {
            // fixedDeltaTime is the configured physics step rather than frame time, so the shader
            // value keeps advancing by a fixed amount each rendered frame even when scaled time
            // does not.
            time += Time.fixedDeltaTime * 2f;
            pauseMr.GetPropertyBlock(materialProperty);
            // PingPong keeps the shader value within 0 to 100, going up and down again.
            materialProperty.SetFloat("_TimeFloat", Mathf.PingPong(time, 100));
            pauseMr.SetPropertyBlock(materialProperty);
        }
    }

    /// <summary>
    /// Seconds left on each cooldown; zero or below means ready.
    /// </summary>
    private float curSkillCd;
    private float curGrenadeCd;
    /// <summary>
    /// Toggled by Pause; it drives both the pause panel and the shader animation in Update.
    /// </summary>
    private bool isPause;
    /// <summary>
    /// Serialized list of buttons, wired by name in InitOperateButtons.
    /// </summary>
    public List<UI_GameBase> buttons;
    private TweenColor bosshpbartc;
    public MeshRenderer pauseMr;
    private MaterialPropertyBlock materialProperty;
    /// <summary>
    /// Accumulated value fed to the pause shader. Nothing in this class resets it, so each pause
    /// continues from where the last one stopped.
    /// </summary>
    private float time = 0;

    /// <summary>
    /// The click sound plays before the state check, so it sounds even when pausing is refused.
    /// Each accepted call flips isPause and shows or hides the panel. It then either plays the
    /// panel's scale tween and pauses the level and the Android side, or resumes the level.
    /// </summary>
    public void Pause()
    {
        GameAudioManager.PlayBGM("ui_click");
        if (LevelManager.Instance.GameState != Game_State_Enum.S_Runing &&
            LevelManager.Instance.GameState != Game_State_Enum.S_Pause) return;
        // A name that matches neither case in SwitchMusicOrSound only saves the settings and
        // redraws the audio toggles.
        SwitchMusicOrSound("");
        isPause = !isPause;
        this["pause"].target.gameObject.SetActive(isPause);
        // The tween is rewound on every toggle so the next opening plays from its start.
        this["pause"].target.GetComponent<TweenScale>().ResetToBeginning();
        if (isPause)
        {
            this["pause"].target.GetComponent<TweenScale>().PlayForward();
            LevelManager.Instance.PauseGame();
            AndroidInterface.Pause();
        }
        else
        {
            LevelManager.Instance.ResumeGame();
        }
    }

    /// <summary>
    /// Resets the time scale to 1, clears loaded resources and clears the screen to black before
    /// handing over to the loading scene. NextScene must be set before EnterLoadingScene is called.
    /// </summary>
    public void BackToMenu()
    {
        GameAudioManager.PlayBGM("ui_click");
        UIManager.isMap = true;
        Singleton<ResourceLoadManager>.Get().Clear();
        Time.timeScale = 1f;
        GL.Clear(clearDepth: false, clearColor: true, Color.black);
        Loading.NextScene = "scene_ui";
        Loading.EnterLoadingScene();
    }

    public void Restart()
    {
        GameAudioManager.PlayBGM("ui_click");
        Singleton<ResourceLoadManager>.Get().Clear();
        Time.timeScale = 1f;
        GL.Clear(clearDepth: false, clearColor: true, Color.black);
        // Reloads the currently active scene through the same loading path as BackToMenu.
        Loading.NextScene = SceneManager.GetActiveScene().name;
        Loading.EnterLoadingScene();
    }

    /// <summary>
    /// For "Music" or "Sound", flips that setting; it then saves the player info and applies the
    /// sound lock and music volume. Each toggle knob is moved between two fixed positions, and the
    /// on and off labels swap their colours.
    /// </summary>
    public void SwitchMusicOrSound(string name)
    {
        GameAudioManager.PlayBGM("ui_click");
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
        this["music"].Set(UIManager.playerInfo.music ? new Vector3(131, 0, 0) : new Vector3(14, 0, 0));
        this["musiconcolor"].Set(UIManager.playerInfo.music
            ? Color.white
            : new Color(0.35f, 0.37f, 0.37f));
        this["musicoffcolor"].Set(UIManager.playerInfo.music
            ? new Color(0.35f, 0.37f, 0.37f)
            : Color.white);
        this["sound"].Set(UIManager.playerInfo.sound ? new Vector3(131, 0, 0) : new Vector3(14, 0, 0));
        this["soundoncolor"].Set(UIManager.playerInfo.sound
            ? Color.white
            : new Color(0.35f, 0.37f, 0.37f));
        this["soundoffcolor"].Set(UIManager.playerInfo.sound
            ? new Color(0.35f, 0.37f, 0.37f)
            : Color.white);
    }
}
