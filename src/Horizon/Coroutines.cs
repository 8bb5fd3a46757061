using System.Collections;
using UnityEngine;

namespace Horizon
{
	/// <summary>
	/// Runs coroutines for code that is not a MonoBehaviour, on one object kept across scenes.
	/// </summary>
	public class Coroutines : MonoBehaviour
	{
		private static Coroutines _runner;

		public static Coroutine Run(IEnumerator co)
		{
			if (_runner == null)
			{
				GameObject go = new GameObject("Coroutines");
				DontDestroyOnLoad(go);
				_runner = go.AddComponent<Coroutines>();
			}
			return _runner.StartCoroutine(co);
		}
	}
}
