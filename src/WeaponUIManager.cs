/*
 * Drives a weapon screen with two equip slots and an upgrade sub-panel that spends experience
 * cards. OpenWeaponPanel instantiates the panel prefab and calls Init, which caches two cameras,
 * wires four scroll bars to their views, builds the weapon grids from every saved gun, fills the
 * two slots from the role's primary and assistant gun ids, and shows category 1. Weapon items call
 * SelectWeapon, which compares selectedWeapon against both slots; EquipWeapon then writes the
 * choice into a slot and saves both ids back to the role. Upgrade adds a card's exp, rolls levels
 * over, saves the gun and refreshes the slot stats and the grid item, and Update repeats it while
 * the button is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponUIManager : GameCtrlBase {
    /// <summary>
    /// Weapon items grouped by gun category, where stGun.gun 1..6 maps to index 0..5. An item is
    /// added to its category only after its equip checks run, and the upgrade code searches only
    /// the category of the weapon being upgraded.
    /// </summary>
    private List<List<WeaponItem>> weaponItemList = new List<List<WeaponItem>>() { new List<WeaponItem>(), new List<WeaponItem>(),
        new List<WeaponItem>(), new List<WeaponItem>(), new List<WeaponItem>(), new List<WeaponItem>() };
    private int curWeaponType = 0;
    /// <summary>
    /// Two slots: index 0 is the primary gun and index 1 the assistant gun. A null entry means the
    /// slot is empty, and the UI labels use the 1-based slot number.
    /// </summary>
    public List<WeaponItem> equipedWeaponList = new List<WeaponItem>() { null, null };
    /// <summary>
    /// Model instances parented under the weapon1 and weapon2 nodes, one per slot. A model is
    /// destroyed before its slot is given a new one.
    /// </summary>
    public List<GameObject> equipedWeaponModelList = new List<GameObject>() { null, null };
    public WeaponItem selectedWeapon = null;
    private DyRole dyRole;

    /// <summary>
    /// Static gun rows, kept in parallel with dyGunList and weaponItemList and grouped by the same
    /// category index.
    /// </summary>
    private List<List<StGun>> stGunList = new List<List<StGun>>() { new List<StGun>(), new List<StGun>(), new List<StGun>(),
        new List<StGun>(), new List<StGun>(), new List<StGun>() };

    private List<List<DyGun>> dyGunList = new List<List<DyGun>>() { new List<DyGun>(), new List<DyGun>(), new List<DyGun>(),
        new List<DyGun>(), new List<DyGun>(), new List<DyGun>() };

    /// <summary>
    /// Saved gun ids of the two slots. EquipWeapon copies both entries into dyRole together, so a
    /// change to one slot rewrites both ids.
    /// </summary>
    private List<int> equipedGunId = new List<int>() { 0, 0 };
    private UIScrollView[] scrollViews;
    private UIScrollBar[] scrollBars;
    private Camera camera3d1;
    private Camera camera3d2;

    /// <summary>
    /// Instantiates the panel prefab under the UI root, renames it and calls Init before returning
    /// it. Callers therefore receive a panel whose lists and slots are already filled.
    /// </summary>
    public static GameCtrlBase OpenWeaponPanel() {
        GameObject go = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/WeaponPanel"));
        go.name = "WeaponPanel";
        WeaponUIManager ctrl = go.GetComponent<WeaponUIManager>();
        ctrl.Init();
        return ctrl;
    }

    #region Tools

    /// <summary>
    /// The cameras are cached before InitUI so that OnDestroy can reach them. base.Init runs only
    /// after the whole UI is built.
    /// </summary>
    protected override void Init() {
        camera3d1 = this["camera1"].target.GetComponent<Camera>();
        camera3d2 = this["camera2"].target.GetComponent<Camera>();
        InitUI();
        base.Init();
    }

    /// <summary>
    /// The four scroll bars are reset to position 0 and hooked to their views so that dragging a
    /// bar scrolls its list. Order matters below: ShowWeaponList must fill equipedWeaponList before
    /// ShowEquipedWeaponDetail reads it. Because curWeaponType starts at 0, SelectWeaponType("1")
    /// only activates and has nothing to hide.
    /// </summary>
    private void InitUI() {
        scrollViews = new UIScrollView[4];
        scrollBars = new UIScrollBar[4];
        for (int i = 0; i < scrollViews.Length; i++) {
            scrollViews[i] = this["weaponScrollView" + (i + 1)].target.GetComponent<UIScrollView>();
            scrollBars[i] = this["weaponScrollBar" + (i + 1)].target.GetComponent<UIScrollBar>();
            scrollBars[i].Set(0, true);
            EventDelegate.Add(scrollBars[i].onChange, scrollViews[i].OnScrollBar);
        }
        ShowWeaponList();
        ShowEquipedWeaponDetail();
        SelectWeaponType("1");
    }

    /// <summary>
    /// Opens the list tween first, then loads the role with static id 1 and every saved gun. Each
    /// gun is routed to its category by stGun.gun; for example, a gun with gun == 3 goes to index 2
    /// and into weaponGrid3.
    /// </summary>
    private void ShowWeaponList() {
        ShowWeaponUI();
        dyRole = LocalDataService.GetDyRoleByStId(1);
        DyGun[] dyGuns = LocalDataService.GetAllDyGuns();
        for (int i = 0; i < dyGuns.Length; i++) {
            StGun stGun = LocalDataService.GetStGunById(dyGuns[i].stgun_id);
            stGunList[stGun.gun - 1].Add(stGun);
            dyGunList[stGun.gun - 1].Add(dyGuns[i]);
            WeaponItem weaponItem = WeaponItem.ShowWeapon(this["weaponGrid" + stGun.gun].target.gameObject, this, stGun, dyGuns[i], SelectWeapon);
            // If one gun id matched both primarygun_id and assistantgun_id, both blocks would run
            // and the same item would fill both slots.
            if (weaponItem.dyGun.id == dyRole.primarygun_id) {
                equipedWeaponList[0] = weaponItem;
                equipedGunId[0] = weaponItem.dyGun.id;
                equipedWeaponModelList[0] = NGUITools.AddChild(this["weapon1"].target.gameObject, Resources.Load<GameObject>("UIPrefabs/Weapon/Weapon" + weaponItem.dyGun.stgun_id));
                this["weapon1upgradebtn"].target.gameObject.SetActive(true);
                weaponItem["bag1"].target.gameObject.SetActive(true);
            }
            if (weaponItem.dyGun.id == dyRole.assistantgun_id) {
                equipedWeaponList[1] = weaponItem;
                equipedGunId[1] = weaponItem.dyGun.id;
                equipedWeaponModelList[1] = NGUITools.AddChild(this["weapon2"].target.gameObject, Resources.Load<GameObject>("UIPrefabs/Weapon/Weapon" + weaponItem.dyGun.stgun_id));
                this["weapon2upgradebtn"].target.gameObject.SetActive(true);
                weaponItem["bag2"].target.gameObject.SetActive(true);
            }
            weaponItemList[stGun.gun - 1].Add(weaponItem);
        }
    }

    /// <summary>
    /// The index arrives as a string from the UI and is parsed with int.Parse, so any non-numeric
    /// text throws. Reselecting the current category returns early. Otherwise the old tab's select
    /// marker and panel are hidden before the new ones are shown.
    /// </summary>
    public void SelectWeaponType(string index) {
        if (curWeaponType == int.Parse(index)) return;
        if (curWeaponType != 0) {
            this["select" + curWeaponType].target.gameObject.SetActive(false);
            this["weaponPanel" + curWeaponType].target.gameObject.SetActive(false);
        }
        curWeaponType = int.Parse(index);
        this["select" + curWeaponType].target.gameObject.SetActive(true);
        this["weaponPanel" + curWeaponType].target.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows each slot's stats as the base stat plus (level - 1) times a quality factor: 6 for
    /// quality 4, 4 for quality 3 and 2 for any other quality. For example, attackdamage 50 at
    /// level 5 with quality 3 shows 50 + 4*4 = 66, and a level 1 gun shows its base values.
    /// </summary>
    private void ShowEquipedWeaponDetail() {
        for (int i = 1; i <= equipedWeaponList.Count; i++) {
            if (equipedWeaponList[i - 1] != null) {
                int factor = equipedWeaponList[i - 1].stGun.quality == 4 ? 6 : equipedWeaponList[i - 1].stGun.quality == 3 ? 4 : 2;
                this["weapon" + i + "atk"].Set(equipedWeaponList[i - 1].stGun.attackdamage + (equipedWeaponList[i - 1].dyGun.level - 1) * factor);
                this["weapon" + i + "hit"].Set(equipedWeaponList[i - 1].stGun.hitrating + (equipedWeaponList[i - 1].dyGun.level - 1) * factor);
                this["weapon" + i + "cri"].Set(equipedWeaponList[i - 1].stGun.criticalstrike + (equipedWeaponList[i - 1].dyGun.level - 1) * factor);
                this["weapon" + i + "leth"].Set(equipedWeaponList[i - 1].stGun.lethality + (equipedWeaponList[i - 1].dyGun.level - 1) * factor);
                // Attack speed is the only stat shown without level scaling.
                this["weapon" + i + "atkspeed"].Set(equipedWeaponList[i - 1].stGun.attackspeed);
                this["weapon" + i + "bullet"].Set(equipedWeaponList[i - 1].stGun.bulletcount + (equipedWeaponList[i - 1].dyGun.level - 1) * factor);
                this["weapon" + i + "reload"].Set(equipedWeaponList[i - 1].stGun.reloadtime + (equipedWeaponList[i - 1].dyGun.level - 1) * factor);
                this["weapon" + i + "stability"].Set(equipedWeaponList[i - 1].stGun.stability + (equipedWeaponList[i - 1].dyGun.level - 1) * factor);
                this["weapon" + i + "level"].Set(equipedWeaponList[i - 1].dyGun.level + "级");
                this["weapon" + i + "icon"].Set("weapon" + equipedWeaponList[i - 1].stGun.id);
                this["weapon" + i + "name"].Set(equipedWeaponList[i - 1].stGun.name);
                this["weapon" + i + "type"].Set(equipedWeaponList[i - 1].stGun.gunType);
                this["weapon" + i + "quality"].Set(equipedWeaponList[i - 1].stGun.qualityType);
                this["weapon" + i + "qualitycolor"].Set(UIManager.QualityColorList[equipedWeaponList[i - 1].stGun.quality]);
                this["weapon" + i + "qualityicon"].Set("weaponrank_" + equipedWeaponList[i - 1].stGun.quality);
                this["weapon" + i + "btnlabel"].Set("替换");
            } else {
                this["weapon" + i + "btnlabel"].Set("装备");
            }
        }
    }

    /// <summary>
    /// Writes the per-stat difference between the selected weapon and each equipped weapon into
    /// that slot's delta labels. Both sides use the same level-scaling formula as the slot display.
    /// </summary>
    private void ShowSelectedWeaponDeltaDetail() {
        // With nothing selected, every delta label in both slots is blanked.
        if (selectedWeapon == null) {
            for (int i = 1; i <= equipedWeaponList.Count; i++) {
                this["weapon" + i + "atkdelta"].Set("");
                this["weapon" + i + "hitdelta"].Set("");
                this["weapon" + i + "cridelta"].Set("");
                this["weapon" + i + "lethdelta"].Set("");
                this["weapon" + i + "atkspeeddelta"].Set("");
                this["weapon" + i + "bulletdelta"].Set("");
                this["weapon" + i + "reloaddelta"].Set("");
                this["weapon" + i + "stabilitydelta"].Set("");
            }
            return;
        }
        for (int i = 1; i <= equipedWeaponList.Count; i++) {
            // A slot that already holds the selected weapon shows no deltas, because the
            // comparison would be zero. Slots are compared by reference, not by gun id.
            if (equipedWeaponList[i - 1] == selectedWeapon) {
                this["weapon" + i + "atkdelta"].Set("");
                this["weapon" + i + "hitdelta"].Set("");
                this["weapon" + i + "cridelta"].Set("");
                this["weapon" + i + "lethdelta"].Set("");
                this["weapon" + i + "atkspeeddelta"].Set("");
                this["weapon" + i + "bulletdelta"].Set("");
                this["weapon" + i + "reloaddelta"].Set("");
                this["weapon" + i + "stabilitydelta"].Set("");
            } else {
                // An empty slot is skipped, so its delta labels keep whatever they showed before.
                if (equipedWeaponList[i - 1] != null) {
                    int selectedFactor = selectedWeapon.stGun.quality == 4 ? 6 : selectedWeapon.stGun.quality == 3 ? 4 : 2;
                    int equipedFactor = equipedWeaponList[i - 1].stGun.quality == 4 ? 6 : equipedWeaponList[i - 1].stGun.quality == 3 ? 4 : 2;
                    // Example: a selected gun with quality 4, level 3 and attack 40 gives 40 + 2*6
                    // = 52, and an equipped gun with quality 2, level 5 and attack 45 gives 45 +
                    // 4*2 = 53. The delta is -1, which is wrapped in the loss colour tag as
                    // "(-1)".
                    float atkDelta = selectedWeapon.stGun.attackdamage + (selectedWeapon.dyGun.level - 1) * selectedFactor
                        - (equipedWeaponList[i - 1].stGun.attackdamage + (equipedWeaponList[i - 1].dyGun.level - 1) * equipedFactor);
                    // A zero delta prints nothing. A positive delta gets a plus sign inside the
                    // first colour tag; a negative one uses the second tag and keeps its own minus
                    // sign.
                    this["weapon" + i + "atkdelta"].Set(atkDelta == 0 ? "" : atkDelta > 0 ? "[00FF72](+" + atkDelta + ")[-]" : "[FF0072](" + atkDelta + ")[-]");
                    float hitDelta = selectedWeapon.stGun.hitrating + (selectedWeapon.dyGun.level - 1) * selectedFactor
                        - (equipedWeaponList[i - 1].stGun.hitrating + (equipedWeaponList[i - 1].dyGun.level - 1) * equipedFactor);
                    this["weapon" + i + "hitdelta"].Set(hitDelta == 0 ? "" : hitDelta > 0 ? "[00FF72](+" + hitDelta + ")[-]" : "[FF0072](" + hitDelta + ")[-]");
                    float criDelta = selectedWeapon.stGun.criticalstrike + (selectedWeapon.dyGun.level - 1) * selectedFactor
                        - (equipedWeaponList[i - 1].stGun.criticalstrike + (equipedWeaponList[i - 1].dyGun.level - 1) * equipedFactor);
                    this["weapon" + i + "cridelta"].Set(criDelta == 0 ? "" : criDelta > 0 ? "[00FF72](+" + criDelta + ")[-]" : "[FF0072](" + criDelta + ")[-]");
                    float lethDelta = selectedWeapon.stGun.lethality + (selectedWeapon.dyGun.level - 1) * selectedFactor
                        - (equipedWeaponList[i - 1].stGun.lethality + (equipedWeaponList[i - 1].dyGun.level - 1) * equipedFactor);
                    this["weapon" + i + "lethdelta"].Set(lethDelta == 0 ? "" : lethDelta > 0 ? "[00FF72](+" + lethDelta + ")[-]" : "[FF0072](" + lethDelta + ")[-]");
                    float stabilityDelta = selectedWeapon.stGun.stability + (selectedWeapon.dyGun.level - 1) * selectedFactor
                        - (equipedWeaponList[i - 1].stGun.stability + (equipedWeaponList[i - 1].dyGun.level - 1) * equipedFactor);
                    this["weapon" + i + "stabilitydelta"].Set(stabilityDelta == 0 ? "" : stabilityDelta > 0 ? "[00FF72](+" + stabilityDelta + ")[-]" : "[FF0072](" + stabilityDelta + ")[-]");
                    // Attack speed is compared without level scaling, matching how it is
                    // displayed.
                    float atkSpeedDelta = selectedWeapon.stGun.attackspeed - equipedWeaponList[i - 1].stGun.attackspeed;
                    this["weapon" + i + "atkspeeddelta"].Set(atkSpeedDelta == 0 ? "" : atkSpeedDelta > 0 ? "[00FF72](+" + atkSpeedDelta + ")[-]" : "[FF0072](" + atkSpeedDelta + ")[-]");
                    float bulletDelta = selectedWeapon.stGun.bulletcount + (selectedWeapon.dyGun.level - 1) * selectedFactor
                        - (equipedWeaponList[i - 1].stGun.bulletcount + (equipedWeaponList[i - 1].dyGun.level - 1) * equipedFactor);
                    this["weapon" + i + "bulletdelta"].Set(bulletDelta == 0 ? "" : bulletDelta > 0 ? "[00FF72](+" + bulletDelta + ")[-]" : "[FF0072](" + bulletDelta + ")[-]");
                    float reloadDelta = selectedWeapon.stGun.reloadtime + (selectedWeapon.dyGun.level - 1) * selectedFactor
                        - (equipedWeaponList[i - 1].stGun.reloadtime + (equipedWeaponList[i - 1].dyGun.level - 1) * equipedFactor);
                    this["weapon" + i + "reloaddelta"].Set(reloadDelta == 0 ? "" : reloadDelta > 0 ? "[00FF72](+" + reloadDelta + ")[-]" : "[FF0072](" + reloadDelta + ")[-]");
                }
            }
        }
    }

    /// <summary>
    /// After an upgrade, only the slot whose item is curUpgradeWeapon (by reference) gets its stats
    /// and level refreshed. The icon, name and quality labels are not touched here.
    /// </summary>
    private void UpdateEquipedWeaponDetail() {
        for (int i = 1; i <= equipedWeaponList.Count; i++) {
            if (equipedWeaponList[i - 1] == curUpgradeWeapon) {
                int factor = curUpgradeWeapon.stGun.quality == 4 ? 6 : curUpgradeWeapon.stGun.quality == 3 ? 4 : 2;
                this["weapon" + i + "atk"].Set(curUpgradeWeapon.stGun.attackdamage + (curUpgradeWeapon.dyGun.level - 1) * factor);
                this["weapon" + i + "hit"].Set(curUpgradeWeapon.stGun.hitrating + (curUpgradeWeapon.dyGun.level - 1) * factor);
                this["weapon" + i + "cri"].Set(curUpgradeWeapon.stGun.criticalstrike + (curUpgradeWeapon.dyGun.level - 1) * factor);
                this["weapon" + i + "leth"].Set(curUpgradeWeapon.stGun.lethality + (curUpgradeWeapon.dyGun.level - 1) * factor);
                this["weapon" + i + "atkspeed"].Set(curUpgradeWeapon.stGun.attackspeed);
                this["weapon" + i + "bullet"].Set(curUpgradeWeapon.stGun.bulletcount + (curUpgradeWeapon.dyGun.level - 1) * factor);
                this["weapon" + i + "reload"].Set(curUpgradeWeapon.stGun.reloadtime + (curUpgradeWeapon.dyGun.level - 1) * factor);
                this["weapon" + i + "stability"].Set(curUpgradeWeapon.stGun.stability + (curUpgradeWeapon.dyGun.level - 1) * factor);
                this["weapon" + i + "level"].Set(curUpgradeWeapon.dyGun.level + "级");
            }
        }
    }
    /// <summary>
    /// Destroys and rebuilds every experience card item each time the upgrade panel opens. Each
    /// card is passed SelectExpCard as its callback.
    /// </summary>
    private void ShowExpCardList() {
        NGUITools.DestroyChildren(this["expgrid"].target.transform);
        DyExpCard[] dyExpCards = LocalDataService.GetAllDyExpCards();
        for (int i = 0; i < dyExpCards.Length; i++) {
            StExpCard stExpCard = LocalDataService.GetStExpCardById(dyExpCards[i].st_id);
            ExpCardItem.ShowExpCardItem(this["expgrid"].target.gameObject, this, stExpCard, dyExpCards[i], SelectExpCard);
        }
        this["expgrid"].Set(true);
    }
    /// <summary>
    /// Appends one gun at runtime into the same category slot in all three parallel lists and
    /// creates its grid item, with the same category rule as ShowWeaponList.
    /// </summary>
    private void UpdateWeaponUI(StGun stGun, DyGun dyGun) {
        stGunList[stGun.gun - 1].Add(stGun);
        dyGunList[stGun.gun - 1].Add(dyGun);
        weaponItemList[stGun.gun - 1].Add(WeaponItem.ShowWeapon(this["weaponGrid" + stGun.gun].target.gameObject, this, stGun, dyGun, SelectWeapon));
        this["weaponGrid" + stGun.gun].Set(true);
    }

    /// <summary>
    /// Shows a slot's equip button only when that slot does not already hold selectedWeapon, then
    /// refreshes the comparison deltas using the same selection.
    /// </summary>
    private void SelectWeapon() {
        for (int i = 0; i < equipedWeaponList.Count; i++) {
            this["weapon" + (i + 1) + "btn"].target.gameObject.SetActive(equipedWeaponList[i] != selectedWeapon);
        }
        ShowSelectedWeaponDeltaDetail();
    }

    /// <summary>
    /// The index is "1" or "2" for the target slot. Any other number maps otherSlot to 1, and
    /// tempslot - 1 is then used as a list index.
    /// </summary>
    public void EquipWeapon(string index) {
        if (!selectedWeapon) {
            return;
        }
        int tempslot = int.Parse(index);
        int otherSlot = tempslot == 1 ? 2 : 1;
        // Refuses to put the same weapon in both slots. Re-equipping a weapon into the slot it
        // already occupies is not blocked, and it simply redraws that slot.
        if (equipedWeaponList[otherSlot - 1] == selectedWeapon) {
            MessageBoxCtrl.ShowUp("当前武器已装备!", null);
            return;
        }
        GameAudioManager.PlayBGM("ui_equip");
        // Same quality factor and level scaling as ShowEquipedWeaponDetail.
        int factor = selectedWeapon.stGun.quality == 4 ? 6 : selectedWeapon.stGun.quality == 3 ? 4 : 2;
        this["weapon" + tempslot + "atk"].Set(selectedWeapon.stGun.attackdamage + (selectedWeapon.dyGun.level - 1) * factor);
        this["weapon" + tempslot + "hit"].Set(selectedWeapon.stGun.hitrating + (selectedWeapon.dyGun.level - 1) * factor);
        this["weapon" + tempslot + "cri"].Set(selectedWeapon.stGun.criticalstrike + (selectedWeapon.dyGun.level - 1) * factor);
        this["weapon" + tempslot + "leth"].Set(selectedWeapon.stGun.lethality + (selectedWeapon.dyGun.level - 1) * factor);
        this["weapon" + tempslot + "atkspeed"].Set(selectedWeapon.stGun.attackspeed);
        this["weapon" + tempslot + "bullet"].Set(selectedWeapon.stGun.bulletcount + (selectedWeapon.dyGun.level - 1) * factor);
        this["weapon" + tempslot + "reload"].Set(selectedWeapon.stGun.reloadtime + (selectedWeapon.dyGun.level - 1) * factor);
        this["weapon" + tempslot + "stability"].Set(selectedWeapon.stGun.stability + (selectedWeapon.dyGun.level - 1) * factor);
        this["weapon" + tempslot + "level"].Set(selectedWeapon.dyGun.level + "级");
        this["weapon" + tempslot + "icon"].Set("weapon" + selectedWeapon.stGun.id);
        this["weapon" + tempslot + "name"].Set(selectedWeapon.stGun.name);
        this["weapon" + tempslot + "type"].Set(selectedWeapon.stGun.gunType);
        this["weapon" + tempslot + "quality"].Set(selectedWeapon.stGun.qualityType);
        this["weapon" + tempslot + "qualitycolor"].Set(UIManager.QualityColorList[selectedWeapon.stGun.quality]);
        this["weapon" + tempslot + "qualityicon"].Set("weaponrank_" + selectedWeapon.stGun.quality);
        this["weapon" + tempslot + "btn"].target.gameObject.SetActive(false);
        this["weapon" + tempslot + "upgradebtn"].target.gameObject.SetActive(true);
        // The bag marker of the weapon being replaced is hidden before the new weapon's marker for
        // this slot is shown.
        if (equipedWeaponList[tempslot - 1] != null) {
            equipedWeaponList[tempslot - 1]["bag" + tempslot].target.gameObject.SetActive(false);
        }
        equipedWeaponList[tempslot - 1] = selectedWeapon;
        equipedWeaponList[tempslot - 1]["bag" + tempslot].target.gameObject.SetActive(true);
        equipedGunId[tempslot - 1] = selectedWeapon.dyGun.id;
        // The old model is destroyed before a new one is instantiated from the prefab named after
        // the gun's static id, which keeps exactly one model per slot.
        if (equipedWeaponModelList[tempslot - 1] != null) {
            GameObject.Destroy(equipedWeaponModelList[tempslot - 1].gameObject);
        }
        equipedWeaponModelList[tempslot - 1] = NGUITools.AddChild(this["weapon"+tempslot].target.gameObject, Resources.Load<GameObject>("UIPrefabs/Weapon/Weapon"+selectedWeapon.dyGun.stgun_id));
        // Both slot ids are written back to the role and saved together, whichever slot changed.
        dyRole.primarygun_id = equipedGunId[0];
        dyRole.assistantgun_id = equipedGunId[1];
        LocalDataService.UpdateDyRole(dyRole);
    }

    /// <summary>
    /// Restarts the list's slide-in tween from its beginning and moves the upgrade sub-panel to x =
    /// 1000.
    /// </summary>
    public void ShowWeaponUI() {
        weaponListIsOpen = true;
        weaponListTP.ResetToBeginning();
        weaponListTP.PlayForward();
        upgradeSubPanelTP.transform.localPosition = Vector3Int.right * 1000;
    }

    /// <summary>
    /// True while the weapon list is the visible sub-panel; ShowUpgradeUI uses it to decide whether
    /// to swap panels or skip a redundant reopen.
    /// </summary>
    bool weaponListIsOpen = false;
    public TweenPosition weaponListTP;
    public TweenPosition upgradeSubPanelTP;

    public WeaponItem curUpgradeWeapon;
    public ExpCardItem selectedExpCard;

    /// <summary>
    /// When the list is open, it is moved to x = 1000 and the upgrade panel always opens. When the
    /// upgrade panel is already showing, choosing the slot whose weapon is already being upgraded
    /// returns early.
    /// </summary>
    public void ShowUpgradeUI(string index) {
        if (weaponListIsOpen) {
            weaponListIsOpen = false;
            weaponListTP.transform.localPosition = Vector3Int.right * 1000;
        } else {
            if (curUpgradeWeapon == equipedWeaponList[int.Parse(index) - 1]) {
                return;
            }
        }
        // Cards are rebuilt and the tween replayed before curUpgradeWeapon is switched, so the
        // fields below describe the newly chosen slot.
        ShowExpCardList();
        upgradeSubPanelTP.ResetToBeginning();
        upgradeSubPanelTP.PlayForward();
        curUpgradeWeapon = equipedWeaponList[int.Parse(index) - 1];
        // The upgrade icon reuses the main texture of the chosen slot's rt UITexture instead of
        // loading a separate icon.
        this["weapon3icon"].Set(this["weapon" + int.Parse(index) + "rt"].target.GetComponent<UITexture>().mainTexture);
        this["weapon3name"].Set(curUpgradeWeapon.stGun.name);
        this["weapon3type"].Set(curUpgradeWeapon.stGun.gunType);
        this["weapon3level"].Set(curUpgradeWeapon.dyGun.level + "级");
        // Maps current exp over the exp needed for the next level onto 0..340, truncated by the
        // int cast. For example, 50 of 200 gives 85.
        this["weapon3exp"].Set((int)((float)curUpgradeWeapon.dyGun.exp / MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index) * 340));
        this["weapon3explabel"].Set(curUpgradeWeapon.dyGun.exp + "/" + MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index));
        this["weapon3quality"].Set(curUpgradeWeapon.stGun.qualityType);
        this["weapon3qualitycolor"].Set(UIManager.QualityColorList[curUpgradeWeapon.stGun.quality]);
        this["weapon3qualityicon"].Set("weaponrank_" + curUpgradeWeapon.stGun.quality);
        // The button background is white only when a card is selected and the player's coin covers
        // its price; otherwise it is grey.
        this["upgradeBtnbg"].Set(selectedExpCard != null && UIManager.playerInfo.coin >= selectedExpCard.stExpCard.price ? Color.white : Color.grey);
    }

    /// <summary>
    /// Callback from exp card items: shows the selected card's price and recomputes the button
    /// colour against the current coin.
    /// </summary>
    private void SelectExpCard() {
        this["upgradeprice"].Set(selectedExpCard.stExpCard.price);
        this["upgradeBtnbg"].Set(selectedExpCard != null && UIManager.playerInfo.coin >= selectedExpCard.stExpCard.price ? Color.white : Color.grey);
    }

    /// <summary>
    /// Each failed check clears upgradePress, so a held button stops repeating once a message
    /// appears. The cooldown check comes last and returns silently, without clearing the hold.
    /// </summary>
    public void Upgrade() {
        if (selectedExpCard == null) {
            upgradePress = false;
            MessageBoxCtrl.ShowUp("请选择经验卡!", null);
            return;
        }
        if (selectedExpCard.dyExpCard.count <= 0) {
            upgradePress = false;
            MessageBoxCtrl.ShowUp("经验卡已用完!", null);
            return;
        }
        if (UIManager.playerInfo.coin < selectedExpCard.stExpCard.price) {
            upgradePress = false;
            MessageBoxCtrl.ShowUp("金币不足!", null);
            return;
        }
        if (!canUpgrade) {
            return;
        }
        // Starting the cooldown here lets Update re-enable canUpgrade after upgradeCdTime. This
        // throttles held presses to one upgrade per 0.1 seconds.
        upgradeStartTime = Time.time;
        canUpgrade = false;
        // Coin is deducted and saved before exp is applied, and the common panel's money display
        // is refreshed at once.
        UIManager.playerInfo.coin -= selectedExpCard.stExpCard.price;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        UIManager.currentCommonPanel.UpdateMoney();
        curUpgradeWeapon.dyGun.exp += selectedExpCard.stExpCard.exp;
        // Rolls over as many levels as the exp covers. For example, with 120 exp plus a 300 exp
        // card and thresholds of 200 for level 2 and 250 for level 3, the gun ends at level 2 with
        // 220 exp. The loop can only finish if each threshold is greater than zero.
        if (curUpgradeWeapon.dyGun.exp >= MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index)) {
            while (curUpgradeWeapon.dyGun.exp >= MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index)) {
                curUpgradeWeapon.dyGun.exp -= MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index);
                curUpgradeWeapon.dyGun.level++;
            }
            UpdateEquipedWeaponDetail();
            NGUITools.AddChild(gameObject, Resources.Load<GameObject>(PathTool.GetPathByResType(Resource_Type_Enum.E_UIEffect, "Effect_UpgradeSuccess")));
        }
        LocalDataService.UpdateDyGun(curUpgradeWeapon.dyGun);
        this["weapon3level"].Set(curUpgradeWeapon.dyGun.level + "级");
        this["weapon3exp"].Set((int)((float)curUpgradeWeapon.dyGun.exp / MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index) * 340));
        this["weapon3explabel"].Set(curUpgradeWeapon.dyGun.exp + "/" + MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index));
        // The grid item is found by gun id within the upgraded gun's category and handed the same
        // dyGun, so the list view shows the new level.
        WeaponItem weaponItem = weaponItemList[curUpgradeWeapon.stGun.gun - 1].Find(x => x.dyGun.id == curUpgradeWeapon.dyGun.id);
        weaponItem.dyGun = curUpgradeWeapon.dyGun;
        weaponItem.UpdateUI();
        selectedExpCard.OnUpgrade();
        // The colour is recomputed because both the coin balance and the card's state may have
        // changed.
        this["upgradeBtnbg"].Set(selectedExpCard != null && UIManager.playerInfo.coin >= selectedExpCard.stExpCard.price ? Color.white : Color.grey);
    }

    /// <summary>
    /// upgradePress is set while the upgrade button is held; Update calls Upgrade every frame while
    /// it is set, and canUpgrade gates those calls.
    /// </summary>
    private bool upgradePress = false;
    private float upgradeStartTime;
    private bool canUpgrade = true;
    private float upgradeCdTime = 0.1f;
    public GameObject[] weaponBulletBtn;

    /// <summary>
    /// Runs the same three checks as Upgrade, but only to show a message. The hold starts only when
    /// all of them pass, and the first upgrade then happens in Update.
    /// </summary>
    public void UpgradePress() {
        if (selectedExpCard == null) {
            MessageBoxCtrl.ShowUp("请选择经验卡!", null);
            return;
        }
        if (selectedExpCard.dyExpCard.count <= 0) {
            MessageBoxCtrl.ShowUp("经验卡已用完!", null);
            return;
        }
        if (UIManager.playerInfo.coin < selectedExpCard.stExpCard.price) {
            MessageBoxCtrl.ShowUp("金币不足!", null);
            return;
        }
        upgradePress = true;
    }

    public void UpgradeRelease() {
        upgradePress = false;
    }

    /// <summary>
    /// Plays an ad through AndroidInterface, which receives OnUpgradeByAd as its callback.
    /// </summary>
    public void UpgradeByAd() {
        AndroidInterface.PlayAd(OnUpgradeByAd);
    }
    /// <summary>
    /// Grants a fixed 200 exp with no card or coin cost, then follows the same level-rollover, save
    /// and refresh path as Upgrade.
    /// </summary>
    private void OnUpgradeByAd() {
        curUpgradeWeapon.dyGun.exp += 200;
        if (curUpgradeWeapon.dyGun.exp >= MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index)) {
            while (curUpgradeWeapon.dyGun.exp >= MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index)) {
                curUpgradeWeapon.dyGun.exp -= MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index);
                curUpgradeWeapon.dyGun.level++;
            }
            UpdateEquipedWeaponDetail();
            NGUITools.AddChild(gameObject, Resources.Load<GameObject>(PathTool.GetPathByResType(Resource_Type_Enum.E_UIEffect, "Effect_UpgradeSuccess")));
        }
        LocalDataService.UpdateDyGun(curUpgradeWeapon.dyGun);
        this["weapon3level"].Set(curUpgradeWeapon.dyGun.level + "级");
        this["weapon3exp"].Set((int)((float)curUpgradeWeapon.dyGun.exp / MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index) * 340));
        this["weapon3explabel"].Set(curUpgradeWeapon.dyGun.exp + "/" + MyTools.GetWeaponExpByLevelAndIndex(curUpgradeWeapon.dyGun.level + 1, curUpgradeWeapon.stGun.index));
        WeaponItem weaponItem = weaponItemList[curUpgradeWeapon.stGun.gun - 1].Find(x => x.dyGun.id == curUpgradeWeapon.dyGun.id);
        weaponItem.dyGun = curUpgradeWeapon.dyGun;
        weaponItem.UpdateUI();
    }

    /// <summary>
    /// upgradeStartTime stays 0 until the first upgrade, so canUpgrade keeps its initial true.
    /// After that, every 0.1 seconds the timer restarts and canUpgrade is set to true again.
    /// </summary>
    private void Update() {
        if (upgradeStartTime != 0 && Time.time - upgradeStartTime >= upgradeCdTime) {
            upgradeStartTime = Time.time;
            canUpgrade = true;
        }
        if (upgradePress) {
            Upgrade();
        }
    }

    #endregion

    /// <summary>
    /// Clears both cameras' target textures and disables them when the panel is destroyed.
    /// </summary>
    private void OnDestroy() {
        camera3d1.targetTexture = null;
        camera3d1.enabled = false;
        camera3d2.targetTexture = null;
        camera3d2.enabled = false;
    }
}
