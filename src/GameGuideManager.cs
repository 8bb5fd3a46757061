/*
 * In-game tutorial panel. OpenGuidePanel adds the prefab under the level UI root, sets the step
 * index and calls Init, which shows that step's object and idles the player. Step 3 sets the
 * static isGuiding flag, which GuideEvent3 and Close clear. Close also drops the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameGuideManager : GameCtrlBase
{
	public static GameObject OpenGuidePanel(int _index)
	{
		GameObject go = NGUITools.AddChild(LevelManager.uiroot, Resources.Load<GameObject>("UIPrefabs/Guide/GameGuideManager"));
		go.name = "GuidePanel";
		GameGuideManager guide = go.GetComponent<GameGuideManager>();
		guide.index = _index;
		guide.Init();
		return go;
	}

	protected override void Init()
	{
		GameGuideManager.instance = this;
		// index is 1-based, so 0 or a value above guides.Count throws.
		this.guides[this.index - 1].SetActive(true);
		if (this.index == 3)
		{
			GameGuideManager.isGuiding = true;
		}
		PlayerController.curPlayer.Idle();
		base.Init();
	}

	public void GuideEvent2()
	{
		PlayerController.curPlayer.InputAttack();
		this.Close();
	}

	public void GuideEvent3()
	{
		GameGuideManager.isGuiding = false;
	}

	public override void Close()
	{
		GameGuideManager.instance = null;
		GameGuideManager.isGuiding = false;
		base.Close();
	}

	public IEnumerator CloseDelay(float time)
	{
		yield return new WaitForSeconds(time);
		this.Close();
		yield break;
	}

	public static GameGuideManager instance;

	public static bool isGuiding;

	[SerializeField]
	private List<GameObject> guides;

	private int index;
}
