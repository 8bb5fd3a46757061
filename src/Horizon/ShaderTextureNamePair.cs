using UnityEngine;

namespace Horizon
{
    /// <summary>
    /// One texture assignment: the bundle texture textureName goes into shader property
    /// propertyName of the material at materialIndex.
    /// </summary>
    [System.Serializable]
    public class ShaderTextureNamePair
    {
        /// <summary>
        /// 材质索引
        /// </summary>
        public int materialIndex;
        /// <summary>
        /// 属性名字
        /// </summary>
        public string propertyName;
        /// <summary>
        /// 资源名字
        /// </summary>
        public string textureName;
        /// <summary>
        /// 编辑器路径
        /// </summary>
        public string textureEditorPath;
    }
}
