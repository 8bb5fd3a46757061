/*
 * Passes each int and float get and set straight to Unity's PlayerPrefs unchanged; values reach
 * disk when Save calls PlayerPrefs.Save or when Unity saves them itself.
 */
using UnityEngine;

namespace Horizon
{
	/// <summary>
	/// The options' store, kept in PlayerPrefs.
	/// </summary>
	public static class SecurePrefs
	{
		public static int GetInt(string key, int def)
		{
			return PlayerPrefs.GetInt(key, def);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static float GetFloat(string key, float def)
		{
			return PlayerPrefs.GetFloat(key, def);
		}

		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
