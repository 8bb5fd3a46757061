using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The materials pack, paid through PurchaseManager: five of every gun part and armour material.
/// </summary>
public class Gift3Popup : GameCtrlBase
{
    const int purchaseId = 9;
    Action onGain;

    /// <summary>
    /// onGain runs only once the pack is paid, so the caller can redraw its materials.
    /// </summary>
    public static void OpenGift3Popup(Action _onGain)
    {
        GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UIPrefabs/Popup/Gift3Popup"));
        go.name = "Gift3Popup";
        Gift3Popup popup = go.GetComponent<Gift3Popup>();
        popup.onGain = _onGain;
        popup.Init();
    }

    public void Buy()
    {
        PurchaseManager.Purchase(purchaseId, OnPaid);
    }

    void OnPaid()
    {
        // The parts of every gun, then the armour materials 91 to 100.
        List<int> ids = new List<int>();
        foreach (StGun stGun in LocalDataService.GetAllStGuns())
        {
            foreach (string id in stGun.material.Split(','))
            {
                if (!ids.Contains(int.Parse(id))) ids.Add(int.Parse(id));
            }
        }
        for (int i = 91; i <= 100; i++)
        {
            ids.Add(i);
        }
        foreach (int id in ids)
        {
            DyMaterial dyMaterial = LocalDataService.GetDyMaterialByStId(id);
            if (dyMaterial == null)
            {
                LocalDataService.InsertDyMaterial(new DyMaterial { st_id = id, num = 5 });
            }
            else
            {
                dyMaterial.num += 5;
                LocalDataService.UpdateDyMaterial(dyMaterial);
            }
        }
        if (onGain != null) onGain();
        Close();
    }
}
