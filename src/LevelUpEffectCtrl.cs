/*
 * Adds the level-up effect prefab under a parent, and Init schedules it to destroy itself 0.75
 * seconds later.
 */
using System;
using UnityEngine;

public class LevelUpEffectCtrl : GameCtrlBase
{
	public static GameObject ShowLevelUpEffect(GameObject parent)
	{
		GameObject effect = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainGame/LevelUpEffect"));
		effect.name = "LevelUpEffect";
		effect.GetComponent<LevelUpEffectCtrl>().Init();
		return effect;
	}

	protected override void Init()
	{
		UnityEngine.Object.Destroy(base.gameObject, 0.75f);
		base.Init();
	}
}
