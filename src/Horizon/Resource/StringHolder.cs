/*
 * Unity asset type that serializes an array of strings in its public field.
 */
using UnityEngine;

namespace Horizon.Resource {
	public class StringHolder : ScriptableObject {
		public string[] content;
	}
}
