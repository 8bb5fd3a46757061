/*
 * Runs a seven-day sign-in panel and a gift bought with coins. OpenSignUpPanel instantiates the
 * prefab under the UI root and calls Init. Init marks each day as claimed or unclaimed from
 * playerInfo.signDay and opens sub-panel 1. SignUp grants a day's reward only when isSignUped is
 * false and the pressed day is the next one. It then advances signDay, sets isSignUped and saves
 * playerInfo. BuyGift spends 1000 coins for random amounts of six materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignUpUIManager : GameCtrlBase
{
    /// <summary>
    /// Index of the open sub-panel. It is 0 when none is open yet, so the first OpenSubPanel call
    /// has nothing to hide.
    /// </summary>
    int curSubPanelIndex;

    public static GameCtrlBase OpenSignUpPanel()
    {
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/SignUpPanel"));
        go.name = "SignUpPanel";
        SignUpUIManager signUpUIManager = go.GetComponent<SignUpUIManager>();
        signUpUIManager.Init();
        return signUpUIManager;
    }

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    void InitUI()
    {
        InitSignUp();
        OpenSubPanel("1");
    }

    void InitSignUp()
    {
        for (int i = 1; i <= 7; i++)
        {
            // Day i shows its unclaimed marker while signDay < i and its claimed marker otherwise.
            // With signDay 3, days 1 to 3 show as claimed and days 4 to 7 as open.
            this["day" + i + "gain"].target.gameObject.SetActive(UIManager.playerInfo.signDay < i);
            this["day" + i + "gained"].target.gameObject.SetActive(UIManager.playerInfo.signDay >= i);
        }
    }

    public void OpenSubPanel(string index)
    {
        // Choosing the panel that is already open does nothing. Otherwise the old panel is hidden
        // and its button reset before the new panel is shown and its button tinted.
        if (curSubPanelIndex != int.Parse(index))
        {
            if (curSubPanelIndex != 0)
            {
                this["subpanel" + curSubPanelIndex].target.gameObject.SetActive(false);
                this["btn" + curSubPanelIndex].Set(normalColor);
            }

            curSubPanelIndex = int.Parse(index);
            this["subpanel" + curSubPanelIndex].target.gameObject.SetActive(true);
            this["btn" + curSubPanelIndex].Set(selectedColor);
        }
    }

    public void SignUp(string index)
    {
        if (UIManager.playerInfo.isSignUped) return;
        // Only the next day can be claimed. With signDay 2, index "3" passes and "4" returns
        // without effect.
        if (UIManager.playerInfo.signDay != int.Parse(index) - 1) return;
        switch (int.Parse(index))
        {
            case 1:
                // Adds one experience card with static id 3. If the player has no record for it,
                // one is created with count 1.
                DyExpCard dyExpCard = LocalDataService.GetDyExpCardByStId(3);
                if (dyExpCard == null)
                {
                    dyExpCard = new DyExpCard();
                    dyExpCard.st_id = 3;
                    dyExpCard.count = 1;
                    LocalDataService.InsertDyExpCar(dyExpCard);
                }
                else
                {
                    dyExpCard.count++;
                    LocalDataService.UpdateDyExpCard(dyExpCard);
                }
                break;
            case 2:
                // Coin and diamond rewards change playerInfo in memory and refresh the money
                // display. UpdatePlayerInfo after the switch saves them.
                UIManager.playerInfo.coin += 500;
                UIManager.currentCommonPanel.UpdateMoney();
                break;
            case 3:
                UIManager.playerInfo.coin += 750;
                UIManager.currentCommonPanel.UpdateMoney();
                break;
            case 4:
                StGun stGun = LocalDataService.GetStGunById(11);
                DyBullet dyBullet = LocalDataService.GetDyBulletById(11);
                if (dyBullet == null)
                {
                    dyBullet = new DyBullet();
                    // The bullets granted are five times the bulletcount of static gun 11.
                    dyBullet.count = stGun.bulletcount * 5;
                    LocalDataService.InsertDyBullet(dyBullet);
                }
                else
                {
                    dyBullet.count += stGun.bulletcount * 5;
                    LocalDataService.UpdateDyBullet(dyBullet);
                }
                break;
            case 5:
                UIManager.playerInfo.coin += 1000;
                UIManager.currentCommonPanel.UpdateMoney();
                break;
            case 6:
                UIManager.playerInfo.diamond += 100;
                UIManager.currentCommonPanel.UpdateMoney();
                break;
            case 7:
                StGun st_G28 = LocalDataService.GetStGunById(11);
                // Inserts a new gun record for static gun 11 at level 1 with zero experience.
                LocalDataService.InsertDyGun(new DyGun
                {
                    stgun_id = st_G28.id,
                    level = 1,
                    exp = 0
                });
                break;
        }

        UIManager.playerInfo.signDay++;
        UIManager.playerInfo.isSignUped = true;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        // Redraws the day markers so the day just claimed switches to claimed.
        InitSignUp();
    }

    public void BuyGift()
    {
        if (UIManager.playerInfo.coin >= 1000)
        {
            UIManager.playerInfo.coin -= 1000;
            // Coins are deducted and saved before any material is granted.
            LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
            UIManager.currentCommonPanel.UpdateMoney();
            List<int> ids = new List<int> { 3, 6, 9, 12, 15, 99 };
            for (int i = 0; i < ids.Count; i++)
            {
                StMaterial stMaterial = LocalDataService.GetStMaterialById(ids[i]);
                DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(ids[i]);
                if (dyMaterial == null)
                {
                    dyMaterial = new DyMaterial();
                    dyMaterial.st_id = ids[i];
                    // Random.Range with int arguments excludes the maximum, so each material gains
                    // 1 to 5 units.
                    dyMaterial.num = Random.Range(1, 6);
                    LocalDataService.InsertDyMaterial(dyMaterial);
                }
                else
                {
                    dyMaterial.num += Random.Range(1, 6);
                    LocalDataService.UpdateDyMaterial(dyMaterial);
                }
            }
        }
        else
        {
            // Shows a not-enough-coins message and leaves the player's data unchanged.
            MessageBoxCtrl.ShowUp("金币不足!", null);
        }
    }

    Color selectedColor = new Color(135 / 255f, 219f / 255f, 32 / 255f);
    Color normalColor = new Color(218 / 255f, 205 / 255f, 173 / 255f);
}
