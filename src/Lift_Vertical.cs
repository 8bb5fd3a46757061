/*
 * Builds a vertical lift. Build registers a uniquely numbered path, stretches the rail to the
 * length in properties[0], puts the platform at the bottom end, and starts an eased ping-pong up
 * and down over the time in properties[1]. Each node keeps its own stored x offset plus the
 * parent's x. Update toggles the platform collider from the player's height, as the other lifts
 * do.
 */
using System.Collections;
using UnityEngine;
using Action = System.Action;
using System.Globalization;

public class Lift_Vertical : SceneObjectScriptableBase
{
    [SerializeField]
    private iTweenPath tweenPath;
    [SerializeField]
    private GameObject platform;
    [SerializeField]
    private Transform Line;
    [SerializeField]
    private BoxCollider curCollider;

    public override void Build(params string[] properties)
    {
        LevelManager.Instance.sceneManager.LiftCount++;
        tweenPath.pathName = "LiftPath" + LevelManager.Instance.sceneManager.LiftCount;
        iTweenPath.paths.Add(tweenPath.pathName.ToLower(), tweenPath);
        Line.localScale = new Vector3(0.2f, 0.1f, float.Parse(properties[0], CultureInfo.InvariantCulture));
        // A rail 4 units long puts the bottom end at the parent's y minus 2 and the top end at
        // plus 2.
        float length = Line.GetComponent<MeshFilter>().mesh.bounds.size.z * Line.transform.lossyScale.z;
        // The starting position matches the node 0 value set below, so the tween begins where the
        // platform already is.
        platform.transform.position = new Vector3(tweenPath.nodes[0].x + transform.parent.position.x, transform.parent.position.y - length / 2, 0);
        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("easeType", iTween.EaseType.easeInOutQuad);
        tweenArgs.Add("time", float.Parse(properties[1], CultureInfo.InvariantCulture));
        tweenArgs.Add("loopType", "pingPong");
        tweenPath.nodes[0] = new Vector3(tweenPath.nodes[0].x + transform.parent.position.x, transform.parent.position.y - length/2, 0);
        // Node 1 uses its own stored x, so different x offsets on the two nodes make the path
        // slant instead of running straight up.
        tweenPath.nodes[1] = new Vector3(tweenPath.nodes[1].x + transform.parent.position.x, transform.parent.position.y + length/2, 0);
        tweenArgs.Add("path", tweenPath.nodes.ToArray());
        iTween.MoveTo(platform, tweenArgs);
    }

    private void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            if (platform.transform.position.y >= PlayerController.curPlayer.transform.position.y)
            {
                curCollider.enabled = false;
            }
            if (PlayerController.curPlayer.transform.position.y >= platform.transform.position.y - 0.35f)
            {
                // Last check wins: the collider is off only while the player is more than 0.35
                // below the platform.
                curCollider.enabled = true;
            }
        }
    }
}
