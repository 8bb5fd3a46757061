/*
 * UI tutorial panel. OpenGuidePanel adds the prefab under a parent, stores the 1-based step index
 * and the click and close callbacks, then calls Init. Init shows that step's object and closes
 * steps 2, 8, 15 and 29 after three seconds. GuideClickEvent runs onClick and then closes, which
 * fires onClose once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIGuideManager : GameCtrlBase
{
	public static GameObject OpenGuidePanel(GameObject parent, int _index, Action _onClick, Action _onClose)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Guide/UIGuideManager"));
		go.name = "GuidePanel";
		UIGuideManager guide = go.GetComponent<UIGuideManager>();
		guide.index = _index;
		guide.onClick = _onClick;
		guide.onClose = _onClose;
		guide.Init();
		return go;
	}

	protected override void Init()
	{
		this.guides[this.index - 1].SetActive(true);
		switch (this.index)
		{
		case 2:
		case 8:
		case 15:
		case 29:
			base.StartCoroutine(this.CloseDelay(3f));
			break;
		}
		// In the Logo scene the saved step becomes 1 whatever the index is. In UI and Shooting2D
		// it becomes index, set through the shared UIManager.playerInfo. Other scenes save
		// nothing.
		if (SceneManager.GetActiveScene().name.Equals("Logo"))
		{
			PlayerInfo playerInfo = LocalDataService.GetPlayerInfo();
			playerInfo.uiguidestep = 1;
			LocalDataService.UpdatePlayerInfo(playerInfo);
		}
		else if (SceneManager.GetActiveScene().name.Equals("UI"))
		{
			UIManager.playerInfo.uiguidestep = this.index;
			LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
		}
		else if (SceneManager.GetActiveScene().name.Equals("Shooting2D"))
		{
			UIManager.playerInfo.uiguidestep = this.index;
			LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
		}
		base.Init();
	}

	public void GuideClickEvent()
	{
		this.onClick();
		this.Close();
	}

	public override void Close()
	{
		base.Close();
	}

	public IEnumerator CloseDelay(float time)
	{
		yield return new WaitForSeconds(time);
		this.Close();
		yield break;
	}

	[SerializeField]
	private List<GameObject> guides;

	private int index;

	private Action onClick;
}
