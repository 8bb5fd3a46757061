/*
 * Purchase-success popup under PopupUIParent. It picks an icon sprite name from the item type and
 * id, sets it on the icon reference, and destroys itself 1.25 seconds after Init.
 */
using System;
using UnityEngine;

public class UIPurchaseEffect : GameCtrlBase
{
	public static GameObject ShowUIPurchaseEffect(UIPurchaseEffect.ItemType _itemType, int _id)
	{
		GameObject go = NGUITools.AddChild(GameObject.Find("PopupUIParent"), Resources.Load<GameObject>("New/Effect/UI/Effect_PurchaseSuccess"));
		go.name = "UIPurchaseEffect";
		UIPurchaseEffect effect = go.GetComponent<UIPurchaseEffect>();
		effect.itemType = _itemType;
		effect.id = _id;
		effect.Init();
		return go;
	}

	protected override void Init()
	{
		this.InitUI();
		UnityEngine.Object.Destroy(base.gameObject, 1.25f);
		base.Init();
	}

	private void InitUI()
	{
		// An itemType outside the three cases leaves the name empty.
		string spriteName = string.Empty;
		switch (this.itemType)
		{
		case UIPurchaseEffect.ItemType.material:
			spriteName = "WeaponPart_" + this.id;
			break;
		case UIPurchaseEffect.ItemType.money:
			// Money ids of 4 or less, including zero and negatives, show diamond. Ids 5 and 6 show
			// coin, and 7 and up show sp.
			if (this.id <= 4)
			{
				spriteName = "diamond";
			}
			else if (this.id >= 5 && this.id <= 6)
			{
				spriteName = "coin";
			}
			else
			{
				spriteName = "sp";
			}
			break;
		case UIPurchaseEffect.ItemType.head:
			spriteName = "head" + this.id;
			break;
		}
		this["icon"].Set(spriteName);
		// sp is the only icon given a fixed height. The other icons keep the prefab's size.
		if (spriteName.Equals("sp"))
		{
			this["icon"].target.GetComponent<UISprite>().height = 166;
		}
	}

	private UIPurchaseEffect.ItemType itemType;

	private int id;

	public enum ItemType
	{
		material,
		money,
		head
	}
}
