using UnityEngine;

namespace Horizon
{
	public static class Util
	{
		/// <summary>
		/// Keeps the child's local position, rotation and scale under the new parent.
		/// </summary>
		public static void SetParent(Transform child, Transform parent)
		{
			child.SetParent(parent, false);
		}
	}
}
