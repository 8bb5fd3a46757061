/*
 * Startup scene. It records the native resolution, keeps the screen awake and applies the saved
 * resolution setting, then after four seconds loads scene_ui.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour
{
	private IEnumerator Start()
	{
		Logo.currentResolutionWidth = Screen.currentResolution.width;
		Logo.currentResolutionHeight = Screen.currentResolution.height;
		// Each size is truncated and then raised by one: 1080 * 0.6 truncates to 648 and becomes
		// 649.
		this.mideumResolutionWidth = (int)(Screen.currentResolution.width * 0.7f) + 1;
		this.mideumResolutionHeight = (int)(Screen.currentResolution.height * 0.7f) + 1;
		this.lowResolutionWidth = (int)(Screen.currentResolution.width * 0.6f) + 1;
		this.lowResolutionHeight = (int)(Screen.currentResolution.height * 0.6f) + 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		string resolution = LocalDataService.GetPlayerInfo().resolution;
		if (resolution != null)
		{
			// Only "midium" (70%) and "low" (60%) change the resolution. Null or any other value
			// keeps the native size.
			if (!(resolution == "midium"))
			{
				if (resolution == "low")
				{
					Screen.SetResolution(this.lowResolutionWidth, this.lowResolutionHeight, true);
				}
			}
			else
			{
				Screen.SetResolution(this.mideumResolutionWidth, this.mideumResolutionHeight, true);
			}
		}
		yield return new WaitForSeconds(4f);
		GL.Clear(false, true, Color.black);
		SceneManager.LoadScene("scene_ui");
		yield break;
	}

	public GameObject right;

	public static int currentResolutionWidth;

	public static int currentResolutionHeight;

	private int mideumResolutionWidth;

	private int mideumResolutionHeight;

	private int lowResolutionWidth;

	private int lowResolutionHeight;
}
