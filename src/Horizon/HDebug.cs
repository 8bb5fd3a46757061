/*
 * Passes messages unchanged to Unity's Debug log as info or errors.
 */
using UnityEngine;

namespace Horizon
{
	public static class HDebug
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}

		public static void LogError(string message)
		{
			Debug.LogError(message);
		}
	}
}
