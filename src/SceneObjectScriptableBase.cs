/*
 * Base component whose Build takes string parameters; TurretGroup calls it on spawned objects.
 */
using UnityEngine;

public class SceneObjectScriptableBase : MonoBehaviour
{
    public virtual void Build(params string[] properties)
    {

    }
}
