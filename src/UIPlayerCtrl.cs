/*
 * Spawns a menu character model by a two-digit id, so id 3 loads prefab_character_ui_03. It moves
 * all the model's children to the named layer and shows the weapon equipped on role record 1.
 */
using UnityEngine;

public class UIPlayerCtrl : MonoBehaviour
{
    int curWeaponIndex;
    string layer;
    public Animator animator;
    public Transform weapons;
    StGun primarygun;

    public static UIPlayerCtrl ShowUIPlayer(GameObject parent, int id, string _layer)
    {
        UIPlayerCtrl uiPlayerCtrl = NGUITools.AddChild(parent, Resources.Load<GameObject>("New/Player/" + "prefab_character_ui_" + id.ToString("00"))).GetComponent<UIPlayerCtrl>();
        uiPlayerCtrl.layer = _layer;
        uiPlayerCtrl.Init();
        return uiPlayerCtrl;
    }

    protected void Init()
    {
        ShowWeapon();
        NGUITools.SetChildLayer(this.transform, LayerMask.NameToLayer(layer));
    }

    public void ShowWeapon()
    {
        DyRole dyRole = LocalDataService.GetDyRoleByStId(1);
        // Uses the primary gun when its id is positive, and the assistant gun otherwise.
        if (dyRole.primarygun_id > 0)
        {
            primarygun = LocalDataService.GetStGunById(LocalDataService.GetDyGunById(dyRole.primarygun_id).stgun_id);
            weapons.GetChild(curWeaponIndex).gameObject.SetActive(false);
            // Children of weapons are ordered by static gun id, so gun 11 shows child 10. The
            // child shown before is hidden first, and on the first call that is child 0.
            curWeaponIndex = primarygun.id - 1;
            weapons.GetChild(curWeaponIndex).gameObject.SetActive(true);
        }
        else
        {
            primarygun = LocalDataService.GetStGunById(LocalDataService.GetDyGunById(dyRole.assistantgun_id).stgun_id);
            weapons.GetChild(curWeaponIndex).gameObject.SetActive(false);
            curWeaponIndex = primarygun.id - 1;
            weapons.GetChild(curWeaponIndex).gameObject.SetActive(true);
        }
    }
}
