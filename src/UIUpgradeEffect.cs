/*
 * Upgrade-success effect placed at z -1000 under a parent. It loads the sprite
 * Effects/Effect_<name>Success, sizes it pixel-perfect, and destroys itself after 1.25 seconds or
 * as soon as it is disabled.
 */
using System;
using UnityEngine;

public class UIUpgradeEffect : GameCtrlBase
{
	public static GameObject ShowUIUpgradeEffect(GameObject parent, string _effectName)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("Effects/Effect_EquipmentSuccess"));
		go.name = "UIUpgradeEffect";
		go.transform.localPosition = new Vector3(0f, 0f, -1000f);
		UIUpgradeEffect effect = go.GetComponent<UIUpgradeEffect>();
		effect.effectName = _effectName;
		effect.Init();
		return go;
	}

	protected override void Init()
	{
		this.InitUI();
		base.Init();
	}

	private void InitUI()
	{
		this["bg"].Set(Resources.Load<Sprite>("Effects/Effect_" + this.effectName + "Success"));
		this["bg"].target.GetComponent<UI2DSprite>().MakePixelPerfect();
		UnityEngine.Object.Destroy(base.gameObject, 1.25f);
	}

	/// <summary>
	/// Disabling, for example by deactivating a parent panel, destroys the effect at once instead
	/// of after the timer.
	/// </summary>
	private void OnDisable()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private string effectName;
}
