/*
 * Unity asset type that serializes a single string in its public field.
 */
using UnityEngine;

namespace Horizon.Resource {
    public class StringItemHolder : ScriptableObject {
        public string content;
    }
}
