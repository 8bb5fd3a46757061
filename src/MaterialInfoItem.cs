using System.Collections;
using UnityEngine;

/// <summary>
/// One part slot of the compose panel: the part, how many are owned, and its roll in a compose.
/// </summary>
public class MaterialInfoItem : GameCtrlBase
{
    public StMaterial stMaterial;
    public DyMaterial dyMaterial;

    public static MaterialInfoItem ShowMaterial(GameObject parent, int index)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/MaterialInfoItem"));
        go.name = "MaterialInfoItem" + index;
        MaterialInfoItem item = go.GetComponent<MaterialInfoItem>();
        item.Init();
        return item;
    }

    public void UpdateUI(StMaterial _stMaterial, DyMaterial _dyMaterial)
    {
        stMaterial = _stMaterial;
        dyMaterial = _dyMaterial;
        this["icon"].Set("WeaponPart_" + stMaterial.id);
        this["iconcolor"].Set(Color.white);
        this["name"].Set(stMaterial.name);
        this["namecolor"].Set(UIManager.QualityColorList[stMaterial.quality - 1]);
        ShowNum();
    }

    void ShowNum()
    {
        this["num"].Set(dyMaterial == null ? 0 : dyMaterial.num);
    }

    /// <summary>
    /// Shows the part used up and whether its roll succeeded.
    /// </summary>
    public IEnumerator ComposeAnimation(bool success)
    {
        ShowNum();
        this["success"].target.gameObject.SetActive(success);
        this["fail"].target.gameObject.SetActive(!success);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Greys the part out once none is left.
    /// </summary>
    public void Disable()
    {
        this["iconcolor"].Set(Color.grey);
    }

    public void Clear()
    {
        this["success"].target.gameObject.SetActive(false);
        this["fail"].target.gameObject.SetActive(false);
    }
}
