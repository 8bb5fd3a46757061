/*
 * Runs one level as a scene singleton. Awake reads the mode, difficulty and level from
 * UIManager.gameData or from the scene name, then loads the map data. Start preloads enemy pools,
 * spawns and equips the player, builds the scene and enables the camera. Update does nothing until
 * gameIsBegin is true; after that it drives slow-motion lose and win sequences, a revive prompt
 * and the final result panel through GameState, whose setter fires the sounds and popups for each
 * state. The class also scales boss stats by difficulty, creates bosses, and picks the nearest
 * visible target for aiming.
 */
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    private BuffManager m_BuffManager;
    public float StartTime = 0f; //对局开始时间
    public float dieTime = 0; //角色死亡时间
    public float WaitTimeLose = 1.5f;      //角色死亡后的僵硬时间
    public float WaitTimeWin = 1f;         //角色胜利之后的僵硬时间
    [SerializeField]private Difficulty_Type_Enum m_DiffType = Difficulty_Type_Enum.E_Normal;
    [SerializeField]private Game_State_Enum m_GameState;
    [SerializeField]private PLAY_MODE_ENUM m_PlayMode = PLAY_MODE_ENUM.play_mode_endless;
    [SerializeField]private Game_Type_Enum gameType;
    /// <summary>
    /// Static, so it keeps its value across level loads; it is set true after the win delay and
    /// false when a revive is declined.
    /// </summary>
    public static bool IsWin = false;
    public int m_CurrentLevel;           //当前关卡
    public BossAIData boss;              //场景中的boss
    /// <summary>
    /// Candidates scanned by GetNearestTarget.
    /// </summary>
    public List<EnemyAIData> enemies = new List<EnemyAIData>();
    public List<SceneObjectBase> turrets = new List<SceneObjectBase>();
    public Dictionary<int, int> enemyDropDic = new Dictionary<int, int>();
    public Transform guideObjectPos;     //指示器初始方向变量
    public static GameObject uiroot;                       //UI根节点
    public static GameObject effectroot;                   //特效的根节点
    public static GameObject sceneroot;                    //场景的根节点
    public CameraFollow sceneCamera;     //场景装配的摄像机控制脚本
    public GameObject maingameUI;        //游戏主界面
    public StMap stMap;                //关卡数据
    public MapManager sceneManager;      //关卡管理脚本
    /// <summary>
    /// Assigned in Awake; the last LevelManager to wake becomes Instance.
    /// </summary>
    private static LevelManager _instance = null;
    /// <summary>
    /// Replaced by a new array with 10 empty slots in every Awake.
    /// </summary>
    public ForceBattleTrigger[] forceBattleTriggers;
    public int forceBattleTriggerIndex = 0;
    public ForceMovingBattlerTrigger forceMovingBattlerTrigger;
    public SpawnPool enemySpawnPool;
    public static Dictionary<Enemy_Type_Enum, StEnemy> enemyData = new Dictionary<Enemy_Type_Enum, StEnemy>();

    /// <summary>
    /// Both flags are static and are reset to false in Start for each level.
    /// </summary>
    public static bool gameIsBegin = false;
    public static bool gameIsOver = false;

    public BuffManager buffManager
    {
        get
        {
            if (null == m_BuffManager)
            {
                m_BuffManager = GetComponent<BuffManager>();
            }
            return m_BuffManager;
        }
    }
    public Game_State_Enum GameState
    {
        get
        {
            return m_GameState;
        }

        // Side effects run before the field is stored. S_Win plays the victory sound, S_Revice
        // opens the reborn popup, and S_RealOver opens the result panel.
        set
        {
            if (value == Game_State_Enum.S_Win)
            {
                GameAudioManager.PlayBGM("ui_victory");
            }
            else if (value == Game_State_Enum.S_Revice)
            {
                // Accepting revives through ReviceAll and restores normal speed; declining writes
                // S_Over straight to the field, so Update then runs the lose sequence and the
                // setter's side effects are skipped.
                RebornPopup.OpenRebornPopup(() =>
                {
                    ReviceAll();
                    Time.timeScale = 1.0f;
                },
                () =>
                {
                    Time.timeScale = 1.0f;
                    IsWin = false;
                    m_GameState = Game_State_Enum.S_Over;
                    GameAudioManager.PlayBGM("ui_defeat");
                });
            }
            else if (value == Game_State_Enum.S_RealOver)
            {
                GameOver();
            }
            m_GameState = value;
        }
    }
    public Difficulty_Type_Enum MDiff
    {
        get
        {
            return m_DiffType;
        }
        set
        {
            m_DiffType = value;
        }
    }
    public Game_Type_Enum GameType
    {
        get
        {
            return gameType;
        }
        set
        {
            gameType = value;
        }
    }
    public static LevelManager Instance
    {
        get
        {
            return _instance;
        }
    }
    public PLAY_MODE_ENUM MPlayMode
    {
        get
        {
            return m_PlayMode;
        }
    }

    public int MCurrentLevel
    {
        get
        {
            return m_CurrentLevel;
        }

        set
        {
            m_CurrentLevel = value;
        }
    }
    void Awake()
    {
        //初始化单例
        _instance = this;
        forceBattleTriggers = new ForceBattleTrigger[10];
        // Custom mode takes its level from the scene name instead of gameData and always uses
        // normal difficulty.
        if (UIManager.gameData.GameMode != PLAY_MODE_ENUM.play_mode_customs)
        {
            m_PlayMode = UIManager.gameData.GameMode;   //初始化游戏模式
            m_DiffType = UIManager.gameData.Difficulty;  //初始化游戏难度
            m_CurrentLevel = UIManager.gameData.CurrentLevel;
            stMap = LocalDataService.GetStMapById(UIManager.gameData.CurrentLevel);
            GameType = stMap.gameType;
        }
        else
        {
            m_PlayMode = PLAY_MODE_ENUM.play_mode_customs;
            m_DiffType = Difficulty_Type_Enum.E_Normal;
            //使用战斗关卡克隆体进入游戏场景时，根据场景名设置当前关卡为战斗关卡场景名以“Level_” 开始，关卡数字标识为第三个_标记位
            m_CurrentLevel = int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Split('_')[2]);
            stMap = LocalDataService.GetStMapById(m_CurrentLevel);
            GameType = stMap.gameType;
        }

        // Needs an object named "Scene" with a MapManager; its objects are set up here before
        // Start builds the scene.
        sceneManager = GameObject.Find("Scene").GetComponent<MapManager>();
        sceneManager.InitSceneObjects();
    }

    void Start()
    {
        if(UIManager.playerInfo == null)
        {
            UIManager.playerInfo = LocalDataService.GetPlayerInfo();
        }

        //初始化reset变量
        uiroot = GameObject.Find("UI Root");
        effectroot = GameObject.Find("EffectRoot");
        sceneroot = GameObject.Find("Scene");


        m_BuffManager = GetComponent<BuffManager>();
        StartTime = Time.time; //对局开始时间

        PlayerControllerBase.isShowByUI = false;
        GameGuideManager.isGuiding = false;
        gameIsBegin = false;
        gameIsOver = false;
        // Zeroing both waits overrides the inspector values, so the first S_Over or S_Win frame
        // ends at once; 0.5 is written back only after that.
        WaitTimeWin = 0f;
        WaitTimeLose = 0f;

        // Pools are created before the player, and the camera is enabled last, after the scene is
        // built.
        InitEnemySpawnPool();
        InitPlayer();
        sceneManager.BuildScene();
        InitCamera();
        UIManager.IsGame = true;

        // Records the login as the day of the year.
        UIManager.playerInfo.lastLoginDay = System.DateTime.Now.DayOfYear;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

        GameAudioManager.bgm = GameAudioManager.PlayLoopBGM("bgm_game");
    }

    void Update()
    {
        if (!gameIsBegin)
        {
            return;
        }
        switch (GameState)
        {
            case Game_State_Enum.S_Over:
                // Until the wait runs out, each frame lowers timeScale by the frame's deltaTime,
                // stopping once it is below 0.2, and counts the wait down.
                if (WaitTimeLose <= 0f)
                {
                    GameState = Game_State_Enum.S_RealOver; //正式结束
                    Time.timeScale = 1f;
                    WaitTimeLose = 0.5f;
                }
                else
                {
                    float des = Time.timeScale;
                    if (des >= 0.2f)
                    {
                        Time.timeScale = des - Time.deltaTime;
                    }
                    WaitTimeLose -= Time.deltaTime;
                }
                break;
            case Game_State_Enum.S_Win:
                if (WaitTimeWin <= 0f)
                {
                    IsWin = true;
                    //判断是否有对白
                    List<StTalking> liststalking = LocalDataService.GetStTalkingsByMapIdAndPosition(LevelManager.Instance.MCurrentLevel, 4);
                    if (null != liststalking && liststalking.Count > 0)
                    {
                        GameState = Game_State_Enum.S_Talking;
                        TalkingUIManager.OpenTalkingPanel(liststalking, () =>
                        {
                            Time.timeScale = 1.0f;
                            WaitTimeWin = 0.5f;
                            GameState = Game_State_Enum.S_RealOver;//正式结束

                        });
                    }
                    else
                    {
                        Time.timeScale = 1.0f;
                        WaitTimeWin = 0.5f;
                        GameState = Game_State_Enum.S_RealOver;//正式结束
                    }

                }
                else
                {
                    // Time.deltaTime is scaled by timeScale, so at 0.2 a one second WaitTimeWin
                    // lasts about five real seconds.
                    Time.timeScale = 0.2f;
                    WaitTimeWin -= Time.deltaTime;
                }
                break;
            case Game_State_Enum.S_Waiting:
                //判断角色的状态
                Time.timeScale = 0.5f;
                // dieTime of 0 means no death has been recorded; otherwise the revive prompt opens
                // 0.75 scaled seconds after death, with the game at half speed meanwhile.
                if (dieTime != 0 && Time.time - dieTime >= 0.75f)
                {
                    GameState = Game_State_Enum.S_Revice;
                }
                break;
        }
    }

    public void InitPlayer()
    {
        // The prefab name uses a two-digit character index, for example character 3 loads
        // "prefab_character_game_03".
        GameObject go = Instantiate((GameObject)Resources.Load("New/Player/prefab_character_game_" + UIManager.playerInfo.character.ToString("00")), Vector3.zero, Quaternion.Euler(0f, 90f, 0));
        PlayerController player = go.GetComponentInChildren<PlayerController>();
        player.transform.position = sceneManager.startPoint.position;
        PlayerController.curPlayer = player;
        DyRole dyrole = LocalDataService.GetDyRoleByStId(1);
        DyGun dygunone = LocalDataService.GetDyGunById(dyrole.primarygun_id);
        StGun stgunone = LocalDataService.GetStGunById(dygunone.stgun_id);
        DyGun dyguntwo = null;
        StGun stguntwo = null;
        // Bullets are looked up by the gun's stgun_id, not by the DyGun id.
        DyBullet bulletone = LocalDataService.GetDyBulletById(dygunone.stgun_id);
        DyBullet bullettwo = null;
        // The assistant gun and its bullet stay null when the role has no assistant gun id.
        if (dyrole.assistantgun_id != 0)
        {
            dyguntwo = LocalDataService.GetDyGunById(dyrole.assistantgun_id);
            stguntwo = LocalDataService.GetStGunById(dyguntwo.stgun_id);
            bullettwo = LocalDataService.GetDyBulletById(dyguntwo.stgun_id);
        }
        // Final hp, defense, evade and bullet values come from this calculation, not from dyrole.
        DyRole role = MyTools.CalcRoleProperty();
        PlayerController.curPlayer.Data = new GameDataPlayer(role.hp, role.def, role.evd, role.bullet, stgunone, dygunone, stguntwo, dyguntwo, bulletone, bullettwo);
        player.Init(stgunone, stguntwo, dygunone, dyguntwo);
        PlayerController.curPlayer.curDirection = PlayerDirection.right;
    }

    public void InitCamera()
    {
        sceneCamera.enabled = true;
    }

    private void InitEnemySpawnPool()
    {
        enemySpawnPool = PoolManager.Pools["EnemyPool"];
        // enemyData is static and outlives the scene, so it must be cleared or the Add below would
        // throw on duplicate keys.
        enemyData.Clear();
        // Loads Enemy1 to Enemy14 except 10, so 13 prefab pools each preloading 10 instances.
        for (int i = 1; i <= 14; i++)
        {
            if (i == 10) continue;
            PrefabPool prefabPool = new PrefabPool(Resources.Load<Transform>("New/Enemy/Enemy" + i));
            prefabPool.preloadAmount = 10;
            prefabPool.spawnPool = enemySpawnPool;
            enemySpawnPool._perPrefabPoolOptions.Add(prefabPool);
            enemySpawnPool.CreatePrefabPool(prefabPool);
            enemyData.Add((Enemy_Type_Enum)i, LocalDataService.GetStEnemy(i));
        }
    }

    public int GetEnemyAttack(Enemy_Type_Enum enemyType)
    {
        // The enemy type is ignored; every enemy gets the map's ratio truncated to an int.
        return (int)stMap.enemyAttackRatio;
    }

    /// <summary>
    /// 获取boss 的攻击力
    /// </summary>
    public int GetBossAttack()
    {
        // Normal keeps the map value, Hard multiplies by 5 and Hell by 20; other difficulties keep
        // it too. Example: 12.5 on Hard gives 62.5, returned as 62.
        float bossAttack = stMap.bossAttack;
        if (MDiff == Difficulty_Type_Enum.E_Normal)
        {
            bossAttack *= 1;
            //额外的敌人强度
            //无
        }
        else if (MDiff == Difficulty_Type_Enum.E_Hard)
        {
            bossAttack *= 5;
            //额外的敌人强度
        }
        else if (MDiff == Difficulty_Type_Enum.E_Hell)
        {
            bossAttack *= 20;
            //额外的敌人强度
        }
        return (int)bossAttack;
    }

    public int GetEnemyHp(Enemy_Type_Enum enemyType)
    {
        return (int)stMap.enemyHpRatio;
    }

    /// <summary>
    ///  获取boss 的血量
    /// </summary>
    public int GetBossHp()
    {
        // Normal keeps the map value, Hard multiplies by 10 and Hell by 50. Example: 1000 on Hell
        // gives 50000.
        float bossHp = stMap.bossHp;
        if (MDiff == Difficulty_Type_Enum.E_Normal)
        {
            bossHp *= 1;
            //额外的敌人强度
            //无
        }
        else if (MDiff == Difficulty_Type_Enum.E_Hard)
        {
            bossHp *= 10;
            //额外的敌人强度
        }
        else if (MDiff == Difficulty_Type_Enum.E_Hell)
        {
            bossHp *= 50;
               //额外的敌人强度
        }
        return (int)bossHp;
    }

    /// <summary>
    /// Returns the boss aim point if a boss is set, otherwise the closest enemy or turret on the
    /// side the player faces, as long as the line to it is not blocked. A boss point that is behind
    /// the player, or a boss that is dead or still showing up, gives null without checking enemies.
    /// </summary>
    public Transform GetNearestTarget(Vector3 heroPoint)
    {
        float forward = 0;
        float behind = 0;
        Transform forwardTarget = null;
        Transform behindTarget = null;
        Transform target = null;
        BossAIBase bossAI = null;
        //首先查询场景中是否存在 boss
        if (boss != null)
        {
            //检测boss 是否处在中心
            bossAI = boss.GetComponent<BossAIBase>();
            // Leaves target at the last listed position; an empty list leaves it null, so the
            // search falls through to enemies.
            for (int b = 0; b < bossAI.canBeAttackedPositions.Count; b++)
            {
                target = bossAI.canBeAttackedPositions[b];
            }
        }
        if (target != null)
        {
            if ((PlayerController.curPlayer.curDirection == PlayerDirection.left && target.transform.position.x > PlayerController.curPlayer.transform.position.x) ||
                (PlayerController.curPlayer.curDirection == PlayerDirection.right && target.transform.position.x < PlayerController.curPlayer.transform.position.x) ||
                (bossAI && (bossAI.bossAIData.isDead || bossAI.isShowUp)))
            {
                return null;
            }
            return target;
        }
        for (int i = 0; i < enemies.Count; i++)
        {
            EnemyAIData enemy = enemies[i];
            if (enemy.isDead) continue;
            if (!enemy.gameObject.activeSelf) continue;
            if (enemy.isIngoreTarget) continue;
            // Only candidates within 8 units horizontally and 4 vertically are considered.
            if (enemy.distanceX > 8f) continue;
            if (enemy.distanceY > 4f) continue;
            if (enemy == null) continue;
            if (heroPoint.x <= enemy.transform.position.x)
            {
                // A best distance of 0 means no candidate yet; with >=, a later candidate at equal
                // distance replaces the earlier one.
                if (forward == 0 || forward >= enemy.distance)
                {
                    forward = enemy.distance;
                    forwardTarget = enemy.center;
                }
            }
            else
            {
                if (behind == 0 || behind >= enemy.distance)
                {
                    behind = enemy.distance;
                    behindTarget = enemy.center;
                }
            }
        }
        if (PlayerController.curPlayer.curDirection == PlayerDirection.left)
        {
            target = behindTarget;
        }
        else
        {
            target = forwardTarget;
        }
        // Turrets compete against the best enemy distances found above, so the result is the
        // nearest of both kinds.
        for (int i = 0; i < turrets.Count; i++)
        {
            SceneObjectBase turret = turrets[i];
            if (turret.isDestroyed) continue;
            if (turret.distanceX > 8f) continue;
            if (turret.distanceY > 4f) continue;
            if (turret == null) continue;
            if (heroPoint.x <= turret.transform.position.x)
            {
                if (forward == 0 || forward >= turret.distance)
                {
                    forward = turret.distance;
                    forwardTarget = turret.center;
                }
            }
            else
            {
                if (behind == 0 || behind >= turret.distance)
                {
                    behind = turret.distance;
                    behindTarget = turret.center;
                }
            }
        }
        if (PlayerController.curPlayer.curDirection == PlayerDirection.left)
        {
            target = behindTarget;
        }
        else
        {
            target = forwardTarget;
        }
        if (target)
        {
            // Casts a 10 unit ray toward the target; if the first thing hit is not tagged Enemy or
            // Boss, the target counts as hidden and is dropped. If nothing is hit, the target is
            // kept.
            HitBox hit = GeneralFunction.DrawDebugRay(heroPoint, target.position - heroPoint, 10f, LayerMask.GetMask("Enemy", "Terrain", "Wall", "Boss"), false, Color.green);
            if (hit != null && hit.value != null)
            {
                if (!hit.value.tag.Equals("Enemy") && !hit.value.tag.Equals("Boss"))
                {
                    target = null;
                }
            }
        }
        return target;
    }

    public void GameOver()
    {
        MainGameResultUIManager.OpenMainGameResultPanel(uiroot);
    }

    public void PauseGame()
    {
        // Pausing works only from S_Normal, and resuming only from S_Pause.
        if (GameState == Game_State_Enum.S_Normal)
        {
            Time.timeScale = 0f;
            GameState = Game_State_Enum.S_Pause;
        }
    }

    public void PauseGameByTalking()
    {
        // Hides the main UI but leaves timeScale unchanged, unlike PauseGame.
        if (maingameUI)
        {
            maingameUI.SetActive(false);
        }
        if (GameState == Game_State_Enum.S_Normal)
        {
            GameState = Game_State_Enum.S_Pause;
        }
    }

    public void ResumeGame()
    {
        if (GameState == Game_State_Enum.S_Pause)
        {
            Time.timeScale = 1f;
            GameState = Game_State_Enum.S_Normal;
        }
    }

    /// <summary>
    /// 获取玩家信息
    /// </summary>
    public SettleData GetResultData()
    {
        SettleData FResult = new SettleData();
        // Play time counts from StartTime, set when the level starts.
        FResult.PlayTime = Time.time - StartTime;
        // The float cast avoids integer division; for example, 30 of 120 hp gives 0.25.
        FResult.Hp = (float)PlayerController.curPlayer.Data.Hp / PlayerController.curPlayer.Data.MaxHp;
        return FResult;
    }

    /// <summary>
    /// 生成boss
    /// </summary>
    public void CreateBoss(Boss_Type_Enum bossType, Boss_Phase_Enum phase, Boss_Direction_Enum direction, Vector3 pos)
    {
        // The object is named "Boss" plus the enum number, and storing it in boss makes
        // GetNearestTarget aim at it first.
        GameObject go = NewSingleton<ResourceManager>.ShareInstance.LoadSyncAndInstantiate(PathTool.GetPathByBossType(bossType)) as GameObject;
        go.name = "Boss" + (int)bossType;
        go.transform.position = pos;
        BossAIData bossAIData = go.GetComponent<BossAIData>();
        // Uses a fresh copy of Enemy1's row as a template, so the shared entry keeps its values.
        StEnemy stenemy = LocalDataService.GetStEnemy((int)Enemy_Type_Enum.E_Enemy1);
        stenemy.hp = GetBossHp();
        stenemy.attackdamage = GetBossAttack();
        // Stats are built before the AI, which then gets its phase and facing.
        bossAIData.Build(stenemy);
        boss = bossAIData;
        go.GetComponent<BossAIBase>().Build(phase, direction);
    }

    public void ReviceAll()
    {
        // After revival the player is invincible for 2 seconds and play returns to S_Normal.
        PlayerController.curPlayer.Reborn();
        PlayerController.curPlayer.Invincible(2f, false);
        GameState = Game_State_Enum.S_Normal;
    }

    private void OnDestroy()
    {
        // Clears the flag so the bullet pool is created again when the next level starts.
        PlayerController.bulletSpawnPoolIsCreated = false;
    }

}

/// <summary>
/// Result values that GetResultData fills: play time in seconds and remaining hp as a fraction of
/// max hp.
/// </summary>
public class SettleData
{
    public float PlayTime { get; set; }
    public float Hp { get; set; }
}
