/*
 * Level-up effect that spells the level with digit sprites in a grid and destroys itself 1.25
 * seconds after Init.
 */
using System;
using UnityEngine;

public class UILevelUpEffect : GameCtrlBase
{
	public static GameObject ShowUILevelUpEffect(GameObject parent, int _level)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("Effects/Effect_LevelUp"));
		go.name = "UILevelUpEffect";
		UILevelUpEffect effect = go.GetComponent<UILevelUpEffect>();
		effect.level = _level;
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
		// Each child of levelGrid takes one digit in order. Level 12 with four children sets
		// 3hit_1 and 3hit_2 and hides the other two, then Reposition closes the gap.
		int length = this.level.ToString().Length;
		for (int i = 0; i < this["levelGrid"].target.transform.childCount; i++)
		{
			if (i < length)
			{
				this["levelGrid"].target.transform.GetChild(i).GetComponent<UISprite>().spriteName = "3hit_" + this.level.ToString().Substring(i, 1);
			}
			else
			{
				this["levelGrid"].target.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
		this["levelGrid"].target.GetComponent<UIGrid>().Reposition();
	}

	private int level;
}
