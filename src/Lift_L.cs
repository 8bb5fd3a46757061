/*
 * Starts a platform moving back and forth along a multi-node path whose stored nodes are offsets
 * from the parent, using the time in properties[0]. Update toggles the collider from the player's
 * height, as the other lifts do.
 */
using System.Collections;
using UnityEngine;
using System.Globalization;
public class Lift_L : SceneObjectScriptableBase 
{
    [SerializeField]
    private iTweenPath tweenPath;
    [SerializeField]
    private GameObject platform;
    [SerializeField]
    private BoxCollider curCollider;

    public override void Build(params string[] properties)
    {
        // Incrementing the shared count before naming keeps this path's registered name apart from
        // the other lifts' names.
        LevelManager.Instance.sceneManager.LiftCount++;
        tweenPath.pathName = "LiftPath" + LevelManager.Instance.sceneManager.LiftCount;
        iTweenPath.paths.Add(tweenPath.pathName.ToLower(),tweenPath);
        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("easeType", iTween.EaseType.easeInOutQuad);
        tweenArgs.Add("time", float.Parse(properties[0], CultureInfo.InvariantCulture));
        tweenArgs.Add("loopType", "pingPong");
        // Nodes are overwritten in place with parent-offset positions, so the offsets are applied
        // on each Build call, and every node's z becomes 0.
        for (int i = 0; i < tweenPath.nodes.Count; i++)
        {
            tweenPath.nodes[i] = new Vector3(tweenPath.nodes[i].x + transform.parent.position.x,tweenPath.nodes[i].y + transform.parent.position.y,0);
        }
        tweenArgs.Add("path", tweenPath.nodes.ToArray());
        iTween.MoveTo(platform,tweenArgs);
    }
    private void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            if (platform.transform.position.y >= PlayerController.curPlayer.transform.position.y)
            {
                curCollider.enabled = false;
            }
            // The collider is disabled only while the player is more than 0.35 below the platform:
            // with the platform at y 2, a player at 1.7 enables it.
            if (PlayerController.curPlayer.transform.position.y >= platform.transform.position.y - 0.35f)
            {
                curCollider.enabled = true;
            }
        }
    }
}
