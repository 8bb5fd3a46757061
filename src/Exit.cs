/*
 * Kept across scene loads, it quits through AndroidInterface when Escape, Return or Backspace goes
 * down.
 */
using System;
using UnityEngine;

public class Exit : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Backspace))
		{
			AndroidInterface.Quit();
		}
	}
}
