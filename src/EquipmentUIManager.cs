/*
 * Drives the equipment upgrade screen for the four slots of one role. Each slot's level, from 0 to
 * 15, is stored in the role's equipment1..equipment4 fields. ShowEquipments draws the four cards
 * with tier, stars and an upgrade reminder. ShowEquipmentDetail draws the chosen slot with its
 * properties and the materials and coins needed for the next level. Compose checks materials and
 * coins, then OnComposeSuccess spends them, raises the level, saves the role and player, plays
 * effects and redraws both views. The lists materials, stMaterialList and dyMaterialList are
 * filled by ShowEquipmentDetail and read in the same order by UpdateMaterialUI and
 * OnComposeSuccess.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentUIManager : GameCtrlBase
{
    /// <summary>
    /// The 1-based slot shown in the detail view. Slots 5 and 6 are refused in SelectEquipment.
    /// </summary>
    int curEquipIndex = 1;
    List<int> equipInfos = new List<int>();    

    int curCharacterIndex;

    DyRole curDyRole;
    /// <summary>
    /// Required counts of materials 91 to 100 for the next level, one entry per id in order. Zero
    /// means that material is not needed.
    /// </summary>
    List<int> materials = new List<int>();
    StUpgrade curStUpgrade;

    /// <summary>
    /// Holds only the needed materials, in the same order as the non-zero entries of materials.
    /// </summary>
    List<StMaterial> stMaterialList = new List<StMaterial>();
    /// <summary>
    /// Parallel to stMaterialList. An entry is null when the player holds none of that material.
    /// </summary>
    List<DyMaterial> dyMaterialList = new List<DyMaterial>();
    bool materialIsEnough = true;

    /// <summary>
    /// Star containers for the four cards, gathered on the first ShowEquipments call.
    /// </summary>
    List<Transform> stars = new List<Transform>();

    string[] temp;
    int index;

    TweenScale clearRootTs;
    /// <summary>
    /// Set after an upgrade. Update clears it once btnBlockTime seconds have passed since
    /// btnBlockStartTime.
    /// </summary>
    bool block = false;
    /// <summary>
    /// 0 means no block is running.
    /// </summary>
    float btnBlockStartTime = 0f;
    float btnBlockTime = 1f;

    Camera camera3d;

    public static GameCtrlBase OpenEquipmentPanel()
    {
        //加载资源
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/EquipmentPanel"));
        go.name = "EquipmentPanel";

        EquipmentUIManager ui = go.GetComponent<EquipmentUIManager>();

        //调用初始化方法
        ui.Init();

        //将自己返回
        return ui;
    }

    protected override void Init()
    {
        camera3d = this["camera"].target.GetComponent<Camera>();
        InitUI();
        base.Init();
    }

    public void InitUI()
    {
        // Always loads the role with static id 1, while the displayed 3D model comes from
        // playerInfo.character.
        curDyRole = LocalDataService.GetDyRoleByStId(1);
        curCharacterIndex = UIManager.playerInfo.character;
        UIPlayerCtrl.ShowUIPlayer(this["character"].target.gameObject,curCharacterIndex, "3DUI");
        ShowEquipments();
        ShowEquipmentDetail();
    }

    private void ShowEquipments()
    {
        equipInfos.Clear();
        // Level of each slot, e.g. a value of 7 is tier 2 with 2 stars.
        equipInfos = new List<int>() { curDyRole.equipment1, curDyRole.equipment2, curDyRole.equipment3, curDyRole.equipment4 };

        for (int i = 0; i < equipInfos.Count; i++)
        {
            // Fills on the first call only; later calls find four entries and reuse them.
            if (stars.Count != 4)
                stars.Add(this["equip" + (i + 1) + "stars"].target.transform);
            // Each slot owns three consecutive equipment ids, one per tier of five levels: levels
            // 0 and 1..5 are tier 1, 6..10 tier 2, 11..15 tier 3. For slot index 1 at level 7: 1*3
            // + (6/5 + 1) = 5.
            StEquipment stEquipment = LocalDataService.GetStEquipmentById(i * 3 + (equipInfos[i] == 0 ? 1 : ((equipInfos[i] - 1) / 5) + 1));
            this["equip" + (i + 1) + "name"].Set(stEquipment.name_cn);
            this["equip" + (i + 1) + "quality"].Set(stEquipment.qualityType);
            this["equip" + (i + 1) + "qualitycolor"].Set(UIManager.QualityColorList[stEquipment.quality - 1]);
            this["equip" + (i + 1) + "qualitybg"].Set(UIManager.QualityColorList[stEquipment.quality - 1]);
            this["equip" + (i + 1) + "icon"].Set("equipment" + stEquipment.id);

            for (int j = 0; j < stars[i].childCount; j++)
            {
                // Stars lit = (level - 1) % 5 + 1, so levels 5, 10 and 15 light five stars and
                // level 0 lights none.
                stars[i].GetChild(j).gameObject.SetActive(j < (equipInfos[i] == 0 ? 0 : ((equipInfos[i] - 1) % 5) + 1));
            }

            this["equip" + (i + 1) + "stars"].Set(true);

            bool isComposable = false;
            // The reminder is checked below the level cap of 15, as in the detail view.
            if (equipInfos[i] < 15)
            {
                // Looks up the next level's cost, using the slot number as the part.
                StUpgrade stUpgrade = LocalDataService.GetStUpgrade(i + 1, equipInfos[i] + 1);
                materials.Clear();
                materials.Add(stUpgrade.material91);
                materials.Add(stUpgrade.material92);
                materials.Add(stUpgrade.material93);
                materials.Add(stUpgrade.material94);
                materials.Add(stUpgrade.material95);
                materials.Add(stUpgrade.material96);
                materials.Add(stUpgrade.material97);
                materials.Add(stUpgrade.material98);
                materials.Add(stUpgrade.material99);
                materials.Add(stUpgrade.material100);

                // Reaches j == 9 only if no needed material is short. A short material breaks out
                // with the reminder off; otherwise the reminder shows when coins cover the price.
                for (int j = 0; j < 10; j++)
                {                    
                    if(materials[j] != 0)
                    {
                        DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(91 + j);
                        if (dyMaterial == null || dyMaterial.num < materials[j])
                        {
                            isComposable = false;
                            break;
                        }
                    }

                    if(j == 9)
                    {
                        if (UIManager.playerInfo.coin >= stUpgrade.price)
                            isComposable = true;
                    }
                }
            }

            this["equip" + (i + 1) + "reminder"].target.gameObject.SetActive(isComposable);
        }
    }

    private void ShowEquipmentDetail()
    {
        materialIsEnough = true;

        // Uses the same tier formula as ShowEquipments, applied to the detail slot.
        StEquipment stEquipment = LocalDataService.GetStEquipmentById((curEquipIndex - 1) * 3 + (equipInfos[curEquipIndex - 1] == 0 ? 1 : ((equipInfos[curEquipIndex - 1] - 1) / 5) + 1));
        this["name"].Set(stEquipment.name_cn);
        this["quality"].Set(stEquipment.qualityType);
        this["qualitycolor"].Set(UIManager.QualityColorList[stEquipment.quality - 1]);
        this["type"].Set(stEquipment.partType);
        this["icon"].Set("equipment" + stEquipment.id);
        this["bg"].Set(UIManager.QualityColorList[stEquipment.quality - 1]);

        // Level 0 shows the empty star instead of the star row.
        if (equipInfos[curEquipIndex - 1] == 0)
        {
            this["blackstar"].target.gameObject.SetActive(true);
            this["stars"].target.gameObject.SetActive(false);
        }
        else
        {
            this["blackstar"].target.gameObject.SetActive(false);
            this["stars"].target.gameObject.SetActive(true);
            for (int i = 0; i < this["stars"].target.transform.childCount; i++)
            {
                this["stars"].target.transform.GetChild(i).gameObject.SetActive(i < (equipInfos[curEquipIndex - 1] == 0 ? 0 : ((equipInfos[curEquipIndex - 1] - 1) % 5) + 1));
            }
        }


        // propertyType holds one or two comma-separated names. Their values come from MyTools for
        // this part and level and are read by the same index.
        string[] properties = stEquipment.propertyType.Split(',');
        float[] propertyValues = MyTools.CalcEquipmentProperty(stEquipment.part, equipInfos[curEquipIndex - 1]);
        this["property1name"].Set(properties[0]);
        this["property1value"].Set(propertyValues[0]);

        if (properties.Length > 1)
        {
            this["property2"].target.gameObject.SetActive(true);
            this["property2name"].Set(properties[1]);
            this["property2value"].Set(propertyValues[1]);
        }
        else
        {
            this["property2"].target.gameObject.SetActive(false);
        }

        // 15 is the top level. At 15 the upgrade area is hidden and the max marker is shown.
        if (equipInfos[curEquipIndex - 1] < 15)
        {
            this["upgrade"].target.gameObject.SetActive(true);
            this["max"].target.gameObject.SetActive(false);
            // Here the lookup uses stEquipment.part.
            curStUpgrade = LocalDataService.GetStUpgrade(stEquipment.part, equipInfos[curEquipIndex - 1] + 1);

            materials.Clear();
            stMaterialList.Clear();
            dyMaterialList.Clear();
            materials.Add(curStUpgrade.material91);
            materials.Add(curStUpgrade.material92);
            materials.Add(curStUpgrade.material93);
            materials.Add(curStUpgrade.material94);
            materials.Add(curStUpgrade.material95);
            materials.Add(curStUpgrade.material96);
            materials.Add(curStUpgrade.material97);
            materials.Add(curStUpgrade.material98);
            materials.Add(curStUpgrade.material99);
            materials.Add(curStUpgrade.material100);

            int materialCount = 0;
            // Needed materials fill rows 1, 2 and 3 in id order. For example, needs for 92 and 95
            // land in rows 1 and 2, and row 3 is hidden.
            for (int i = 0; i < 10; i++)
            {
                if(materials[i] != 0)
                {
                    materialCount++;
                    StMaterial stMaterial = LocalDataService.GetStMaterialById(91 + i);
                    DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(91 + i);

                    stMaterialList.Add(stMaterial);
                    dyMaterialList.Add(dyMaterial);

                    this["material" + materialCount + "icon"].Set("WeaponPart_" + stMaterial.id);
                    this["material" + materialCount + "name"].Set(stMaterial.name);
                    this["material" + materialCount + "quality"].Set(UIManager.QualityColorList[stMaterial.quality - 1]);
                    // A missing record shows 0 held. A count below the need gets one colour tag,
                    // and an enough count gets another.
                    if (dyMaterial == null)
                    {
                        this["material" + materialCount + "num"].Set("[FF1A17FF]0[-]/" + materials[i]);
                    }
                    else if (dyMaterial.num < materials[i])
                    {
                        this["material" + materialCount + "num"].Set("[FF1A17FF]" + dyMaterial.num + "[-]/" + materials[i]);
                    }
                    else
                    {
                        this["material" + materialCount + "num"].Set("[32FF16FF]" + dyMaterial.num + "[-]/" + materials[i]);
                    }
                    if (dyMaterial == null || dyMaterial.num < materials[i])
                    {
                        materialIsEnough = false;
                    }
                }
            }


            // True only when coins cover the price and every material is enough.
            bool canUpgrade = UIManager.playerInfo.coin >= curStUpgrade.price ? materialIsEnough : false;

            this["material1"].target.gameObject.SetActive(materialCount >= 1);
            this["material2"].target.gameObject.SetActive(materialCount >= 2);
            this["material3"].target.gameObject.SetActive(materialCount >= 3);
            this["materials"].Set(true);

            this["price"].Set(curStUpgrade.price);
            this["upgradeBtnbg"].Set(canUpgrade ? Color.white : Color.grey);

            
        }
        else
        {
            this["upgrade"].target.gameObject.SetActive(false);
            this["max"].target.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// index arrives as a string from the button. "5" and "6" show a not-yet-open message.
    /// </summary>
    public void SelectEquipment(string index)
    {
        GameAudioManager.PlayBGM("ui_click");
        if (index.Equals("5") || index.Equals("6"))
        {
            MessageBoxCtrl.ShowUp("暂未开放,敬请期待!");
            return;
        }

        if(curEquipIndex != int.Parse(index))
        {
            this["equip" + curEquipIndex + "select"].target.gameObject.SetActive(false);
            curEquipIndex = int.Parse(index);
            this["equip" + curEquipIndex + "select"].target.gameObject.SetActive(true);
            ShowEquipmentDetail();

        }
    }

    /// <summary>
    /// Callback after the gift popup. It re-reads each needed material's record, recounts
    /// materialIsEnough and recolours the upgrade button from materials alone.
    /// </summary>
    void UpdateMaterialUI()
    {
        materialIsEnough = true;
        int materialCount = 0;
        for (int i = 0; i < 10; i++)
        {
            if (materials[i] != 0)
            {
                materialCount++;
                StMaterial stMaterial = LocalDataService.GetStMaterialById(91 + i);
                DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(91 + i);

                this["material" + materialCount + "icon"].Set("WeaponPart_" + stMaterialList[materialCount - 1].id);
                this["material" + materialCount + "name"].Set(stMaterialList[materialCount - 1].name);
                this["material" + materialCount + "quality"].Set(UIManager.QualityColorList[stMaterialList[materialCount - 1].quality - 1]);
                // Replaces the stored record with the fresh one when the ids match, so
                // OnComposeSuccess later spends the updated object.
                if(stMaterialList[materialCount-1].id == stMaterial.id)
                {
                    dyMaterialList[materialCount - 1] = dyMaterial;
                }
                if (dyMaterialList[materialCount - 1] == null)
                {
                    this["material" + materialCount + "num"].Set("[FF1A17FF]0[-]/" + materials[i]);
                }
                else if (dyMaterialList[materialCount - 1].num < materials[i])
                {
                    this["material" + materialCount + "num"].Set("[FF1A17FF]" + dyMaterialList[materialCount - 1].num + "[-]/" + materials[i]);
                }
                else
                {
                    this["material" + materialCount + "num"].Set("[32FF16FF]" + dyMaterialList[materialCount - 1].num + "[-]/" + materials[i]);
                }
                if (dyMaterialList[materialCount-1] == null || dyMaterialList[materialCount - 1].num < materials[i])
                {
                    materialIsEnough = false;
                }
            }
        }

        this["upgradeBtnbg"].Set(materialIsEnough ? Color.white : Color.grey);
    }

    public void Compose()
    {
        GameAudioManager.PlayBGM("ui_click");
        // Missing materials open the gift popup before the block and coin checks run.
        if (!materialIsEnough)
        {
            Gift3Popup.OpenGift3Popup(UpdateMaterialUI);
            return;
        }

        // Ignores presses within the block window after an upgrade.
        if (block)
            return;

        if (UIManager.playerInfo.coin >= curStUpgrade.price)
        {
            OnComposeSuccess();
        }
        else
        {
            MessageBoxCtrl.ShowUp("金币不足!");
        }
    }

    void OnComposeSuccess()
    {
        GameAudioManager.PlayBGM("ui_equipmentupgrade");
        // materialCount walks dyMaterialList in step with the non-zero entries of materials. A
        // record that reaches zero is deleted; the others are updated.
        int materialCount = 0;
        for (int i = 0; i < 10; i++)
        {
            if(materials[i] != 0)
            {
                dyMaterialList[materialCount].num -= materials[i];
                if (dyMaterialList[materialCount].num == 0)
                {
                    LocalDataService.DeleteDyMaterial(dyMaterialList[materialCount]);
                }
                else
                {
                    LocalDataService.UpdateDyMaterial(dyMaterialList[materialCount]);
                }
                materialCount++;
            }
        }

        // Raises the chosen slot's level by one; the role is saved after.
        if (curEquipIndex == 1)
        {
            curDyRole.equipment1++;
        }
        else if (curEquipIndex == 2)
        {
            curDyRole.equipment2++;
        }
        else if(curEquipIndex == 3)
        {
            curDyRole.equipment3++;
        }
        else if (curEquipIndex == 4)
        {
            curDyRole.equipment4++;
        }

        LocalDataService.UpdateDyRole(curDyRole);

        // Coins are taken after the materials and role are saved.
        UIManager.playerInfo.coin -= curStUpgrade.price;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);

        NGUITools.AddChild(gameObject, Resources.Load<GameObject>(PathTool.GetPathByResType(Resource_Type_Enum.E_UIEffect, "Effect_UpgradeSuccess")));
        // The level-up effect plays on both the card's stars and the detail stars.
        NGUITools.AddChild(this["equip" + curEquipIndex + "stars"].target.gameObject, Resources.Load<GameObject>(PathTool.GetPathByResType(Resource_Type_Enum.E_UIEffect, "Effect_EquipmentLevelUp")));
        NGUITools.AddChild(this["stars"].target.gameObject, Resources.Load<GameObject>(PathTool.GetPathByResType(Resource_Type_Enum.E_UIEffect, "Effect_EquipmentLevelUp")));

        // Redrawing reads the new level, so the detail view moves to the next level's cost or to
        // the max marker.
        ShowEquipments();
        ShowEquipmentDetail();

        UIManager.currentCommonPanel.UpdateMoney();

        // Starts the one-second window read by Update and Compose.
        btnBlockStartTime = Time.time;
        block = true;
    }

    private void Update()
    {
        if(btnBlockStartTime != 0 && Time.time - btnBlockStartTime >= btnBlockTime)
        {
            btnBlockStartTime = 0;
            block = false;
        }
    }

    private void OnDestroy()
    {
        // Releases the 3D camera's render texture and stops the camera when the panel is
        // destroyed.
        camera3d.targetTexture = null;
        camera3d.enabled = false;
    }
}
