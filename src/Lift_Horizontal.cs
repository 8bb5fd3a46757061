/*
 * Builds a horizontal lift. Build registers a uniquely numbered iTween path, stretches the rail to
 * the length in properties[0], places the platform at the rail's left end, and starts an eased
 * ping-pong move between both ends over the time in properties[1]. Update then enables or disables
 * the platform collider each frame from the player's height relative to the platform.
 */
using System.Collections;
using UnityEngine;
using System.Globalization;

public class Lift_Horizontal : SceneObjectScriptableBase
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
        // The shared LiftCount gives each lift a distinct path name such as "LiftPath3", stored
        // lower-cased in the static path table.
        LevelManager.Instance.sceneManager.LiftCount++;
        tweenPath.pathName = "LiftPath" + LevelManager.Instance.sceneManager.LiftCount;
        iTweenPath.paths.Add(tweenPath.pathName.ToLower(),tweenPath);
        Line.localScale = new Vector3(0.2f, 0.1f, float.Parse(properties[0], CultureInfo.InvariantCulture));
        // Length is the mesh's z size times the rail's world z scale; a 1-unit mesh with
        // properties[0] of "6" under unit-scale parents gives 6, so the ends sit 3 units either
        // side of the parent.
        float length = Line.GetComponent<MeshFilter>().mesh.bounds.size.z * Line.transform.lossyScale.z;
        platform.transform.position = new Vector3(-length/2 + transform.parent.position.x, transform.parent.position.y, 0);
        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("easeType", iTween.EaseType.easeInOutQuad);
        // Invariant-culture parsing makes "2.5" mean two and a half seconds in any locale.
        tweenArgs.Add("time", float.Parse(properties[1], CultureInfo.InvariantCulture));
        tweenArgs.Add("loopType", "pingPong");
        tweenPath.nodes[0] = new Vector3(-length / 2 + transform.parent.position.x, transform.parent.position.y, 0);
        tweenPath.nodes[1] = new Vector3(length / 2 + transform.parent.position.x, transform.parent.position.y, 0);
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
            // Both checks can hold at once and this one runs last: with the platform at y 2, a
            // player at 1.8 leaves the collider enabled, while a player at 1.5 leaves it disabled.
            if (PlayerController.curPlayer.transform.position.y >= platform.transform.position.y - 0.35f)
            {
                curCollider.enabled = true;
            }
        }
    }
}
