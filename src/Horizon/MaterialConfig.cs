/*
 * Serializable record of one material property: slot index, property name and type, plus one field
 * for each kind of value.
 */
using UnityEngine;

namespace Horizon
{
    [System.Serializable]
    public class MaterialConfig
    {
        public ShaderPropertyType type;
        public int materialIndex;
        public string propertyName;

        public string stringValue;
        public float floatValue;
        public Vector4 vecValue;
        public Color colorValue;
        public string textureEditorPath;
    }
}
