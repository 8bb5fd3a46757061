/*
 * After delayTime it spawns prefabs under its children, moves to the second road's height, starts
 * forced movement and destroys itself destroyTime later. A child tagged SceneObjectScriptable
 * names the prefab by the text before its first '-', and the rest becomes string properties for
 * Build. Every other child loads a prefab named exactly like itself.
 */
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class TurretGroup : MonoBehaviour
{
    [SerializeField]
    private float delayTime;
    [SerializeField]
    private ForceMovingSceneObject forceMovingSceneObject;
    [SerializeField]
    private float destroyTime;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(delayTime);
        InitTurretGroupObjects();
        transform.position = new Vector3(transform.position.x, LevelManager.Instance.sceneManager.movingTerrain.GetSecondRoadPositionY(), transform.position.z);
        forceMovingSceneObject.enabled = true;
        yield return new WaitForSeconds(destroyTime);
        Destroy(this.gameObject);
    }

    public void InitTurretGroupObjects()
    {
        // The list includes this transform and all deeper descendants, hence the self-check below.
        // It is taken before spawning, so new prefabs are not visited.
        Transform[] trans = GetComponentsInChildren<Transform>();
        foreach (Transform temp in trans)
        {
            if (temp!=transform)
            {
                if (temp.tag.Equals("SceneObjectScriptable"))
                {
                    // For example, "SpreadTurret-L-3-3-1.5-0.25-2" loads SpreadTurret and builds
                    // it with L, 3, 3, 1.5, 0.25 and 2.
                    string[] properties = temp.name.Split('-');
                    List<string> tempProperties = new List<string>(properties);
                    tempProperties.Remove(properties[0]);
                    GameObject tempSceneObject=NGUITools.AddChild(temp.gameObject, Resources.Load<GameObject>("New/SceneObject/" + properties[0]));
                    SceneObjectBase tempObjectScript = tempSceneObject.GetComponent<SceneObjectBase>();
                    SceneObjectScriptableBase tempScriptableObject = tempSceneObject.GetComponent<SceneObjectScriptableBase>();
                    // SceneObjectBase is tried first, and the scriptable Build runs only when it
                    // is absent, so each such prefab needs one of the two components.
                    if (tempObjectScript)
                        tempObjectScript.Build(tempProperties.ToArray());
                    else
                        tempScriptableObject.Build(tempProperties.ToArray());
                }
                else
                {
                    NGUITools.AddChild(temp.gameObject, Resources.Load<GameObject>("New/SceneObject/" + temp.name));
                }
            }
        }
    }
}
