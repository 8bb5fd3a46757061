/*
 * Scene singleton that spawns pooled damage-number labels and maps points from the main camera's
 * viewport into the UI camera's world space. Awake sets the instance and finds both cameras by
 * name, so it must run before any call.
 */
using UnityEngine;

public class FontCreate : MonoBehaviour
{
	private static FontCreate _instance;

	public static FontCreate Instance
	{
		get
		{
			return FontCreate._instance;
		}
	}

	private void Awake()
	{
		FontCreate._instance = this;
		this.m_MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		this.m_UICamera = GameObject.Find("UI Root").transform.Find("2DCamera").GetComponent<Camera>();
	}

	public void ShowNumber(int number, FONT_TYPE_ENUM fontType, GameObject target)
	{
		PlayerController.playerSpawnPool.Spawn("DamageLabel").gameObject.GetComponent<MeshText>().BuildDamageLabel(number, fontType, target);
	}

	/// <summary>
	/// Returns viewport coordinates in the 0 to 1 range, which ScreenToWorldPoint takes as its
	/// input.
	/// </summary>
	public Vector3 WorldToScreenPoint(Vector3 worldPoint)
	{
		return this.m_MainCamera.WorldToViewportPoint(worldPoint);
	}

	public Vector3 ScreenToWorldPoint(Vector3 point)
	{
		return this.m_UICamera.ViewportToWorldPoint(point);
	}

	private Camera m_MainCamera;

	private Camera m_UICamera;
}
