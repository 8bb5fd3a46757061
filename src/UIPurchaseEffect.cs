using System;
using UnityEngine;

public class UIPurchaseEffect : GameCtrlBase
{
	public static GameObject ShowUIPurchaseEffect(UIPurchaseEffect.ItemType _itemType, int _id)
	{
		// The parent is found by name, so an object named PopupUIParent must exist.
		GameObject gameObject = NGUITools.AddChild(GameObject.Find("PopupUIParent"), Resources.Load<GameObject>("New/Effect/UI/Effect_PurchaseSuccess"));
		gameObject.name = "UIPurchaseEffect";
		UIPurchaseEffect effect = gameObject.GetComponent<UIPurchaseEffect>();
		effect.itemType = _itemType;
		effect.id = _id;
		effect.Init();
		return gameObject;
	}

	protected override void Init()
	{
		this.InitUI();
		UnityEngine.Object.Destroy(base.gameObject, 1.25f);
		base.Init();
	}

	private void InitUI()
	{
		string str = string.Empty;
		switch (this.itemType)
		{
		case UIPurchaseEffect.ItemType.material:
			str = "WeaponPart_" + this.id;
			break;
		case UIPurchaseEffect.ItemType.money:
			// For money, ids up to 4, negatives included, give diamond. Ids 5 and 6 give coin, and
			// anything above gives sp.
			if (this.id <= 4)
			{
				str = "diamond";
			}
			else if (this.id >= 5 && this.id <= 6)
			{
				str = "coin";
			}
			else
			{
				str = "sp";
			}
			break;
		case UIPurchaseEffect.ItemType.head:
			str = "head" + this.id;
			break;
		}
		this["icon"].Set(str);
		// Only the sp icon gets the fixed height of 166.
		if (str.Equals("sp"))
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
