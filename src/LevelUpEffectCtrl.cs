using System;
using UnityEngine;

public class LevelUpEffectCtrl : GameCtrlBase
{
	public static GameObject ShowLevelUpEffect(GameObject parent)
	{
		GameObject gameObject = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainGame/LevelUpEffect"));
		gameObject.name = "LevelUpEffect";
		gameObject.GetComponent<LevelUpEffectCtrl>().Init();
		return gameObject;
	}

	/// <summary>
	/// This effect lasts 0.75 s, shorter than the 1.25 s of the other popup effects.
	/// </summary>
	protected override void Init()
	{
		UnityEngine.Object.Destroy(base.gameObject, 0.75f);
		base.Init();
	}
}
