/*
 * Builds the end-of-level result panel: it reads the finished level's map record, shows victory or
 * defeat, and on a win grants and saves rewards, stars and the next-map unlock.
 * OpenMainGameResultPanel creates the prefab and calls Init, which runs the whole settlement once.
 * The fields filled then (mapReward, lastRewardSlot, stMap, starCount) are read again by
 * ShowRewardTip and GainX3, so those handlers rely on settlement having run first. BackToMenu and
 * Restart release the render camera and leave through the loading screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainGameResultUIManager : GameCtrlBase
{
    /// <summary>
    /// Set in Init, so it refers to the panel that most recently ran settlement.
    /// </summary>
    private static MainGameResultUIManager _instance;
    public static MainGameResultUIManager Instance
    {
        get {
            return _instance;
        }
    }
    public static GameObject OpenMainGameResultPanel(GameObject parent)
    {
        // Loads the prefab from Resources and parents it under parent with NGUITools; Init is
        // called explicitly right after creation because the settlement work lives there.
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainGame/MainGameResultPanel"));
        go.name = "MainGameResultPanel";
        go.GetComponent<MainGameResultUIManager>().Init();
        return go;
    }
    /// <summary>
    /// Order matters: camera3d is captured first so the exit handlers and OnDestroy have it, and
    /// InitUI, which does all settlement and saving, runs before the base Init.
    /// </summary>
    protected override void Init()
    {
        _instance = this;
        camera3d = this["camera"].target.GetComponent<Camera>();
        InitUI();
        base.Init();
    }

    private void InitUI()
    {
        // Marks gameplay as over before settlement, then reports the finish to AndroidInterface
        // once all saving in LevelSettelment is done.
        UIManager.IsGame = false;
        LevelSettelment();
        AndroidInterface.GameFinish();
    }
   
    private void LevelSettelment()
    {
        // Only bullets with an id above 3 are written back; ids 1 to 3 are skipped.
        if (PlayerController.curPlayer.dyBullet_primary.id>3)
        {
            LocalDataService.UpdateDyBullet(PlayerController.curPlayer.dyBullet_primary);
        }
        if (PlayerController.curPlayer.dyBullet_assistant.id > 3)
        {
            LocalDataService.UpdateDyBullet(PlayerController.curPlayer.dyBullet_assistant);
        }
        // stMap is the static map row for the level just played; both branches and the later
        // handlers read it.
        stMap = LocalDataService.GetStMapById(LevelManager.Instance.MCurrentLevel);

        if (LevelManager.IsWin)
        {
            UIPlayerCtrl.ShowUIPlayer(this["character"].target.gameObject, UIManager.playerInfo.character, "3DUI");
            this["victory"].target.gameObject.SetActive(true);
            settlementData.coin = stMap.coin;
            // The six fixed drop columns come first and fill slots 1 to 6; enemy drops follow as
            // "id,count" strings, and any entry past the tenth is neither shown nor granted.
            mapReward =new List<string>{stMap.drop1,stMap.drop2,stMap.drop3,stMap.drop4,stMap.drop5,stMap.drop6};
            if (LevelManager.Instance.enemyDropDic.Count > 0)
            {
                foreach (var item in LevelManager.Instance.enemyDropDic)
                {
                    mapReward.Add(item.Key + "," + item.Value);
                }
            }
            // The value passed is 0.45 plus 0.05 per reward entry, capped at ten entries: 6
            // entries give 0.75, and 12 give 0.95. Both buttons get the same value before their
            // tweens play.
            this["btn_continuetp"].Set(mapReward.Count >= 10 ? 10 * 0.05f + 0.45f : mapReward.Count * 0.05f + 0.45f);
            this["btn_continuetp"].target.GetComponent<TweenPosition>().PlayForward();
            this["btn_gaintp"].Set(mapReward.Count >= 10 ? 10 * 0.05f + 0.45f : mapReward.Count * 0.05f + 0.45f);
            this["btn_gaintp"].target.GetComponent<TweenPosition>().PlayForward();
            this["chapter"].Set(string.Format("Chapter{0}", stMap.id));
            this["chaptername"].Set(stMap.chapterName_cn);
            // 关卡目标
            SettleData data = LevelManager.Instance.GetResultData();
            this["target1"].Set(stMap.star1);
            this["target2"].Set(MyTools.FormatSecondsToMMSS(stMap.star2) + "Mission Complete");
            this["target3"].Set("HP" + stMap.star3 + "%+");
            // The first star is granted for any win. Star two needs PlayTime at or under star2
            // seconds. Star three needs remaining HP, read as a fraction, times 100 to reach star3
            // percent: Hp 0.8 against star3 70 gives 80 ≥ 70, so the star is earned.
            starCount++;
            this["star1"].Set(new Color(254f / 255f, 1f, 150f / 255f));
            if (data.PlayTime <= stMap.star2)
            {
                starCount++;
                this["star2"].Set(new Color(254f / 255f, 1f, 150f / 255f));
            }
            else
            {
                this["star2"].Set(Color.gray);
            }
            if (data.Hp*100f >= stMap.star3)
            {
                starCount++;
                this["star3"].Set(new Color(254f / 255f, 1f, 150f / 255f));
            }
            else
            {
                this["star3"].Set(Color.gray);
            }
            
            // 关卡奖励
            for (int i = 0; i < mapReward.Count; i++)
            {
                if (i >= 10) break;
                // Empty drop columns and the literal "null" hide their slot. lastRewardSlot is the slot of
                // the last filled entry, so a later filled entry keeps its own slot.
                if (string.IsNullOrEmpty(mapReward[i])||mapReward[i].Equals("null"))
                {
                    this["reward" + (i + 1)].target.gameObject.SetActive(false);
                    continue;
                }
                lastRewardSlot = i + 1;
                this["reward" + (i + 1)].target.gameObject.SetActive(true);
                string[] rewards = mapReward[i].Split(new char[] { ',' });
                // Reward ids up to 100 are material ids; larger ids are exp cards offset by 100,
                // so 103 becomes exp card 3. Quality is 1-based, hence quality - 1 as the colour
                // index.
                if (int.Parse(rewards[0].Trim()) <= 100)
                {
                    StMaterial st = LocalDataService.GetStMaterialById(int.Parse(rewards[0].Trim()));
                    this["rewardicon" + (i + 1)].Set("WeaponPart_" + st.id);
                    this["rewardnum" + (i + 1)].Set("x" + rewards[1]);
                    this["rewardquality" + (i + 1)].Set(UIManager.QualityColorList[st.quality - 1]);
                    DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(st.id);
                    // Grants the reward by inserting a new owned record with the count, or by
                    // adding the count to the existing record.
                    if (dyMaterial == null)
                    {
                        dyMaterial = new DyMaterial();
                        dyMaterial.num = int.Parse(rewards[1]);
                        dyMaterial.st_id = st.id;
                        LocalDataService.InsertDyMaterial(dyMaterial);
                    }
                    else
                    {
                        dyMaterial.num += int.Parse(rewards[1]);
                        LocalDataService.UpdateDyMaterial(dyMaterial);
                    }
                }
                else
                {
                    StExpCard st = LocalDataService.GetStExpCardById(int.Parse(rewards[0]) - 100);
                    this["rewardicon" + (i + 1)].Set("EXP" + st.id);
                    this["rewardnum" + (i + 1)].Set("x" + rewards[1]);
                    this["rewardquality" + (i + 1)].Set(UIManager.QualityColorList[st.quality - 1]);
                    DyExpCard dyExpCard = LocalDataService.GetDyExpCardByStId(st.id);
                    if (dyExpCard == null)
                    {
                        dyExpCard = new DyExpCard();
                        dyExpCard.count = int.Parse(rewards[1]);
                        dyExpCard.st_id = st.id;
                        LocalDataService.InsertDyExpCar(dyExpCard);
                    }
                    else
                    {
                        dyExpCard.count += int.Parse(rewards[1]);
                        LocalDataService.UpdateDyExpCard(dyExpCard);
                    }
                }
                
            }
            // The coin takes the slot right after the last filled entry; with the tenth slot
            // filled there is none left, and the coin is only banked.
            if (lastRewardSlot < 10)
            {
                // With no filled entry, lastRewardSlot is 0 and the coin lands in slot 1. With
                // drops 1 to 3 filled and the rest empty, it lands in slot 4, a slot the loop had
                // hidden.
                this["reward" + (lastRewardSlot + 1)].target.gameObject.SetActive(true);
                this["rewardicon" + (lastRewardSlot + 1)].Set("Coinicon");

                this["rewardicon" + (lastRewardSlot + 1)].target.GetComponent<UISprite>().MakePixelPerfect();
                this["rewardnum" + (lastRewardSlot + 1)].Set("x" + stMap.coin);
                this["rewardquality" + (lastRewardSlot + 1)].Set(UIManager.QualityColorList[2]);
            }
            // The item rewards above were written entry by entry; SaveProgress then banks the
            // coins, the stars and the unlock.
            SaveProgress();
        }
        else
        {
            // Defeat grants nothing; only the current player info is saved.
            GameAudioManager.PlayBGM("ui_fail");
            this["defeat"].target.gameObject.SetActive(true);
            this["chapter_defeat"].Set(string.Format("chapter{0}", stMap.id));
            this["chaptername_defeat"].Set(stMap.chapterName_cn);
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        }
        
    }
    public MainGameResultUIManager.SettlementData settlementData = new SettlementData();
    private void SaveProgress()
    {
        // Coins from the map and from buffManager are added together: a map coin of 50 and a buff
        // coin of 20 add 70. Diamonds are added only when the buff total is positive.
        UIManager.playerInfo.coin += settlementData.coin;
        UIManager.playerInfo.coin += LevelManager.Instance.buffManager.Coin;
        if (LevelManager.Instance.buffManager.Diamond > 0)
        {
            
            UIManager.playerInfo.diamond += LevelManager.Instance.buffManager.Diamond;
        }
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        DyMap dyMap = LocalDataService.GetDyMapById(stMap.id);
        if (dyMap == null)
        {
            dyMap = new DyMap();
            dyMap.id = stMap.id;
            dyMap.star = starCount;
            LocalDataService.InsertDyMap(dyMap);
        }
        else
        {
            // The saved star count only rises, so a worse replay keeps the best result.
            if (dyMap.star < starCount)
                dyMap.star = starCount;
            LocalDataService.UpdateDyMap(dyMap);
        }
        
        // Unlocks the next map by creating its record with zero stars, so finishing map 5 creates
        // map 6. Map 30 and above unlock nothing, and an existing next record is left untouched.
        if(stMap.id<30 && LocalDataService.GetDyMapById(stMap.id+1)==null)
        {
            LocalDataService.InsertDyMap(new DyMap{id=stMap.id+1,star=0}); 
        }
    }

    public void BackToMenu()
    {
        GameAudioManager.PlayBGM("ui_click");
        Singleton<ResourceLoadManager>.Get().Clear();
        // Resets the time scale so the next scene runs at normal speed whatever it was set to
        // before.
        Time.timeScale = 1;
        GL.Clear(false, true, Color.black);
        // Releases the camera's render texture and disables the camera before the scene change;
        // OnDestroy repeats this for any other way the panel goes away.
        camera3d.targetTexture = null;
        camera3d.enabled = false;
        UIManager.isMap = true;
        Loading.NextScene = "scene_ui";
        Loading.EnterLoadingScene();
    }

    public void Restart()
    {
        GameAudioManager.PlayBGM("ui_click");
        Singleton<ResourceLoadManager>.Get().Clear();
        Time.timeScale = 1;
        GL.Clear(false, true, Color.black);
        camera3d.targetTexture = null;
        camera3d.enabled = false;   
        // Reloads the currently active scene through the loading screen, replaying the same level.
        Loading.NextScene = SceneManager.GetActiveScene().name;
        Loading.EnterLoadingScene();
    }

    public void ShowRewardTip(string index)
    {
        // index arrives as a string from the UI and is parsed; a non-numeric value throws here.
        int id = int.Parse(index);
        // Slots past lastRewardSlot have no tip. The index is 1-based and counts from the start of
        // mapReward.
        if (id > lastRewardSlot) return;
            
        // The coin slot, lastRewardSlot + 1, is rejected above, so it never shows a tip. The tip
        // is moved onto the clicked slot's world position.
        this["tip"].target.gameObject.SetActive(true);
        this["tip"].target.transform.position = this["reward" + id].target.transform.position;
        
        string[] rewards = mapReward[id - 1].Split(new char[] { ',' });
        
        // Uses the same id split as settlement: ids up to 100 are materials, larger ones are exp
        // cards minus 100. The type line shows the part type for materials and a fixed label for
        // exp cards.
        if (int.Parse(rewards[0].Trim()) <= 100)
        {
            StMaterial st = LocalDataService.GetStMaterialById(int.Parse(rewards[0].Trim()));
            this["tipicon"].Set("WeaponPart_" + st.id);
            this["tipname"].Set(st.name);
            this["tipqualitybgcolor"].Set(UIManager.QualityColorList[st.quality - 1]);
            this["tipqualitycolor"].Set(UIManager.QualityColorList[st.quality - 1]);
            this["tipquality"].Set(st.qualityType);
            this["tiptype"].Set(st.partType);
        }
        else
        {
            StExpCard st = LocalDataService.GetStExpCardById(int.Parse(rewards[0]) - 100);
            this["tipicon"].Set("EXP" + st.id);
            this["tipname"].Set(st.name);
            this["tipqualitybgcolor"].Set(UIManager.QualityColorList[st.quality - 1]);
            this["tipqualitycolor"].Set(UIManager.QualityColorList[st.quality - 1]);
            this["tipquality"].Set(UIManager.UIQualityLabelList[st.quality - 1]);
            this["tiptype"].Set("EXP Cards");
        }
    }

    public void CloseRewardTip()
    {
        this["tip"].target.gameObject.SetActive(false);
    }

    public void OpenGift1()
    {
        Gift1Popup.OpenGift1Popup();

    }

    public void OpenGift2()
    {
        Gift2Popup.OpenGift2Popup(false);
    }
    public void OpenGift3()
    {
        Gift3Popup.OpenGift3Popup(null);
    }

    private void OnDestroy()
    {
        // Performs the same camera release as the exit handlers, so it also happens when the panel
        // is destroyed without using them.
        camera3d.targetTexture = null;
        camera3d.enabled = false;
    }

    [Serializable]
    public class SettlementData
    {
        /// <summary>
        /// Filled with the map's coin reward on a win; SaveProgress and GainX3 read it.
        /// </summary>
        public int coin { get; set; }

        public int exp { get; set; }
    }

    /// <summary>
    /// 1-based slot of the last non-empty reward entry among the first ten, or 0 when there is
    /// none; the coin slot sits right after it.
    /// </summary>
    int lastRewardSlot = 0;

    private Camera camera3d;
    private List<string> mapReward = new List<string>();
    private StMap stMap;
    /// <summary>
    /// Stars earned this run: 1 to 3 on a win, and 0 on defeat.
    /// </summary>
    private int starCount = 0;
    public void GainX3()
    {
        GameAudioManager.PlayAudio("ui_click");
        AndroidInterface.PlayAd(() =>
        {
                // Runs only in the ad callback. It adds twice the map coin on top of the amount
                // already banked, making three times in total: a map coin of 50 gives 50 at
                // settlement plus 100 here, shown as x150. Buff coins are not multiplied.
                UIManager.playerInfo.coin +=settlementData.coin * 2;
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                for (int i = 0; i < mapReward.Count; i++)
                {
                    // Entries past the tenth were never granted at settlement.
                    if (i >= 10) break;
                    if (string.IsNullOrEmpty(mapReward[i]) || mapReward[i].Equals("null"))
                        continue;
                    string[] rewards = mapReward[i].Split(new char[] {','});
                    if (int.Parse(rewards[0]) <= 100)
                    {
                        // The displayed count is tripled. An existing record gets only twice the
                        // count added, because settlement already gave it once; a missing record
                        // is created with three times the count.
                        this["rewardnum" + (i + 1)].Set("x" + int.Parse(rewards[1]) * 3);
                        var mat = LocalDataService.GetDyMaterialByStId(int.Parse(rewards[0]));
                        if (mat == null)
                        {
                            mat = new DyMaterial();
                            mat.num = int.Parse(rewards[1]) * 3;
                            mat.st_id = int.Parse(rewards[0]);
                            LocalDataService.InsertDyMaterial(mat);
                        }
                        else
                        {
                            mat.num += int.Parse(rewards[1]) * 2;
                            LocalDataService.UpdateDyMaterial(mat);
                        }
                    }
                    else
                    {
                        this["rewardnum" + (i + 1)].Set("x" + int.Parse(rewards[1]) * 3);
                        // Exp cards are looked up by id minus 100, the same offset used in
                        // settlement.
                        var dyExpCard = LocalDataService.GetDyExpCardByStId(int.Parse(rewards[0]) - 100);
                        if (dyExpCard == null)
                        {
                            dyExpCard = new DyExpCard();
                            dyExpCard.count = int.Parse(rewards[1]) * 3;
                            dyExpCard.st_id = int.Parse(rewards[0]) - 100;
                            LocalDataService.InsertDyExpCar(dyExpCard);
                        }
                        else
                        {
                            dyExpCard.count += int.Parse(rewards[1]) * 2;
                            LocalDataService.UpdateDyExpCard(dyExpCard);
                        }
                    }
                }
                // The coin entry sits in the slot after the last filled reward, the same slot
                // chosen in LevelSettelment.
                if (lastRewardSlot < 10)
                    this["rewardnum" + (lastRewardSlot + 1)].Set("x" + stMap.coin * 3);
                // Hides the gain button once the tripled reward has been applied.
                this["btn_gaintp"].target.gameObject.SetActive(false);
        });
    }
}
