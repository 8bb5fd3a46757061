/*
 * Builds and drives a character selection panel. The static opener instantiates the panel prefab
 * under the UI root and runs Init, which loads the role table, caches six highlight tweens and the
 * 3D camera, and spawns six preview players. SelectCharacter then swaps which preview is in view
 * and which highlight is on, and ShowCharacterDetail fills the panel entries from the matching
 * role. Character numbers are 1-based, while players, tweenScales and stRoles are read at number
 * minus one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterUIManager : GameCtrlBase 
{
    public static GameCtrlBase OpenCharacterPanel()
    {
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/CharacterPanel"));
        go.name = "CharacterPanel";  
        CharacterUIManager panel = go.GetComponent<CharacterUIManager>();
        panel.Init();

        return panel;
    }

    private List<UIPlayerCtrl> players = new List<UIPlayerCtrl>();       
    public TweenScale hexTs;
    private List<TweenScale> tweenScales = new List<TweenScale>();
    /// <summary>
    /// 1-based number of the shown character. Its default of 0 means none is shown yet, so the
    /// first SelectCharacter call, made from InitUI with "1", skips hiding a previous one.
    /// </summary>
    private int curCharacterIndex;
    private StRole[] stRoles;

    Camera camera3d;
    protected override void Init()
    {
        stRoles = LocalDataService.GetAllStRoles();
        // Added in this order so that tweenScales[n-1] belongs to entry "select"+n.
        tweenScales.Add(this["select1"].target.GetComponent<TweenScale>());
        tweenScales.Add(this["select2"].target.GetComponent<TweenScale>());
        tweenScales.Add(this["select3"].target.GetComponent<TweenScale>());
        tweenScales.Add(this["select4"].target.GetComponent<TweenScale>());
        tweenScales.Add(this["select5"].target.GetComponent<TweenScale>());
        tweenScales.Add(this["select6"].target.GetComponent<TweenScale>());
        camera3d = this["camera"].target.GetComponent<Camera>();

        this.InitUI();

        base.Init();
    }

    void InitUI() 
    {
        for (int i = 1; i <= 6; i++ )
        {
            players.Add(UIPlayerCtrl.ShowUIPlayer(this["character"].target.gameObject, i, "3DUI"));
            // Parks each preview ten units below its parent. Only the selected preview is moved to
            // the origin.
            players[i-1].transform.localPosition = Vector3.up * -10f;
            UIManager.uiPlayerCtrls.Add(players[i-1]);
        }

        SelectCharacter("1");
        

    }

    // 角色选择
    public void SelectCharacter(string index)
    {
        // Runs before the comparison, so the click sound plays even when the same character is
        // picked again.
        GameAudioManager.PlayBGM("ui_click");
        // int.Parse throws on text that is not a whole number. Example: going from 2 to "4" parks
        // players[1], hides select2, centres players[3], shows select4 and restarts
        // tweenScales[3].
        if (curCharacterIndex != int.Parse(index))
        {
            if (curCharacterIndex != 0)
            {
                players[curCharacterIndex - 1].transform.localPosition = Vector3.up * -10f;
                this["select" + curCharacterIndex].target.gameObject.SetActive(false);
            }
            curCharacterIndex = int.Parse(index);

            players[curCharacterIndex - 1].transform.localPosition = Vector3.zero;
            this["select" + curCharacterIndex].target.gameObject.SetActive(true);

            tweenScales[curCharacterIndex-1].ResetToBeginning();
            tweenScales[curCharacterIndex-1].PlayForward();

            ShowCharacterDetail();
        }
    }
    // 显示角色详情
    private void ShowCharacterDetail()
    {
        this["name"].Set("character_name" + curCharacterIndex);
        this["quality"].Set("weaponrank_" + stRoles[curCharacterIndex - 1].quality);        
        this["hex"].Set(Resources.Load<Texture>("UIPrefabs/character_hex_" + curCharacterIndex));
        this["info"].Set(stRoles[curCharacterIndex-1].info);
        this["talent"].Set(stRoles[curCharacterIndex-1].talent);
        this["property"].Set("character_hex_" + curCharacterIndex);
        this["skill1icon"].Set("tex_skillicon_" + curCharacterIndex);
        this["skill1name"].Set(stRoles[curCharacterIndex-1].skill1name);

        hexTs.ResetToBeginning();
        hexTs.PlayForward();

    }

    void OnDestroy()
    {
        // Detaches the camera from its render texture and turns it off as the panel is destroyed.
        camera3d.targetTexture = null;
        camera3d.enabled = false;
    }
}
