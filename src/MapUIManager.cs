using System;
using UnityEngine;

/// <summary>
/// The map tab: a chapter's eight maps with their stars and locks, a difficulty, the chapter's
/// reward, and starting the chosen map.
/// </summary>
public class MapUIManager : GameCtrlBase
{
    int curChapter = 0;
    /// <summary>
    /// 1 to 8 within the chapter; 0 means no map is chosen.
    /// </summary>
    int curMapIndex = 0;
    int curDifficulty = 0;
    DyMap[] dyMaps;
    bool chapterRewardEarned = false;

    public static GameCtrlBase OpenMapPanel()
    {
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/MapPanel"));
        go.name = "MapPanel";
        MapUIManager ui = go.GetComponent<MapUIManager>();
        ui.Init();
        return ui;
    }

    protected override void Init()
    {
        // Opens on the last unlocked map, in its chapter; a map unlocked past the last one opens the last.
        int lastMapId = Mathf.Min(LocalDataService.GetLastDyMap().id, LocalDataService.GetAllStMaps().Length);
        SelectChapter(LocalDataService.GetStMapById(lastMapId).chapterId.ToString());
        SelectMap(((lastMapId - 1) % 8 + 1).ToString());
        SelectDifficulty("1");
        base.Init();
    }

    /// <summary>
    /// A map is unlocked once it has a dy_map row; the row holds its best stars.
    /// </summary>
    DyMap GetDyMap(int index)
    {
        return Array.Find(dyMaps, x => x.id == (curChapter - 1) * 8 + index);
    }

    public void SelectChapter(string index)
    {
        if (curMapIndex != 0)
        {
            this["map" + curMapIndex + "select"].target.gameObject.SetActive(false);
            curMapIndex = 0;
            this["mapname"].Set("");
            this["target"].Set("");
        }
        curChapter = int.Parse(index);
        dyMaps = LocalDataService.GetDyMapsByChapterId(curChapter);
        this["chapter"].Set(LocalDataService.GetStMapById((curChapter - 1) * 8 + 1).chapterName_cn);

        chapterRewardEarned = true;
        for (int i = 1; i <= 8; i++)
        {
            DyMap dyMap = GetDyMap(i);
            this["map" + i + "lock"].target.gameObject.SetActive(dyMap == null);
            Transform stars = this["map" + i + "stars"].target.transform;
            for (int j = 0; j < stars.childCount; j++)
            {
                stars.GetChild(j).gameObject.SetActive(dyMap != null && j < dyMap.star);
            }
            // The chapter's reward is earned with three stars on every map.
            if (dyMap == null || dyMap.star < 3) chapterRewardEarned = false;
        }
        ShowChapterReward();
    }

    void ShowChapterReward()
    {
        bool gain = LocalDataService.GetDyChapterRewardById(curChapter).gain;
        this["reward"].target.gameObject.SetActive(chapterRewardEarned && !gain);
        this["rewardgained"].target.gameObject.SetActive(gain);
    }

    public void SelectMap(string index)
    {
        if (GetDyMap(int.Parse(index)) == null)
        {
            MessageBoxCtrl.ShowUp("关卡未解锁!");
            return;
        }
        if (curMapIndex != 0)
        {
            this["map" + curMapIndex + "select"].target.gameObject.SetActive(false);
        }
        curMapIndex = int.Parse(index);
        this["map" + curMapIndex + "select"].target.gameObject.SetActive(true);
        StMap stMap = LocalDataService.GetStMapById((curChapter - 1) * 8 + curMapIndex);
        this["mapname"].Set(curChapter + "-" + curMapIndex);
        this["target"].Set(stMap.target_cn);
    }

    /// <summary>
    /// 1 to 3 for E_Normal, E_Hard and E_Hell.
    /// </summary>
    public void SelectDifficulty(string index)
    {
        if (curDifficulty != 0)
        {
            this["difficulty" + curDifficulty + "select"].target.gameObject.SetActive(false);
        }
        curDifficulty = int.Parse(index);
        this["difficulty" + curDifficulty + "select"].target.gameObject.SetActive(true);
    }

    /// <summary>
    /// Grants the chapter's reward once: st_chapterreward lists types, ids and counts side by side.
    /// </summary>
    public void GainChapterReward()
    {
        DyChapterReward dyChapterReward = LocalDataService.GetDyChapterRewardById(curChapter);
        if (!chapterRewardEarned || dyChapterReward.gain) return;
        StChapterReward stChapterReward = LocalDataService.GetStChapterRewardById(curChapter);
        string[] types = stChapterReward.rewardtype.Split(',');
        string[] ids = stChapterReward.rewardid.Split(',');
        string[] counts = stChapterReward.rewardcount.Split(',');
        for (int i = 0; i < types.Length; i++)
        {
            int id = int.Parse(ids[i]);
            int count = int.Parse(counts[i]);
            switch (types[i])
            {
                case "material":
                    DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(id);
                    if (dyMaterial == null)
                    {
                        LocalDataService.InsertDyMaterial(new DyMaterial { st_id = id, num = count });
                    }
                    else
                    {
                        dyMaterial.num += count;
                        LocalDataService.UpdateDyMaterial(dyMaterial);
                    }
                    break;
                case "expcard":
                    DyExpCard dyExpCard = LocalDataService.GetDyExpCardByStId(id);
                    if (dyExpCard == null)
                    {
                        LocalDataService.InsertDyExpCar(new DyExpCard { st_id = id, count = count });
                    }
                    else
                    {
                        dyExpCard.count += count;
                        LocalDataService.UpdateDyExpCard(dyExpCard);
                    }
                    break;
                case "coin":
                    UIManager.playerInfo.coin += count;
                    break;
            }
        }
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        dyChapterReward.gain = true;
        LocalDataService.UpdateDyChapterReward(dyChapterReward);
        UIManager.currentCommonPanel.UpdateMoney();
        ShowChapterReward();
    }

    /// <summary>
    /// LevelManager reads the mode, difficulty and map from gameData; PlayerController needs the
    /// scene name scene_map_&lt;id&gt;.
    /// </summary>
    public void StartGame()
    {
        if (curMapIndex == 0) return;
        int mapId = (curChapter - 1) * 8 + curMapIndex;
        UIManager.gameData.GameMode = PLAY_MODE_ENUM.play_mode_endless;
        UIManager.gameData.Difficulty = (Difficulty_Type_Enum)(curDifficulty - 1);
        UIManager.gameData.CurrentLevel = mapId;
        Loading.NextScene = "scene_map_" + mapId;
        Loading.EnterLoadingScene();
    }
}
