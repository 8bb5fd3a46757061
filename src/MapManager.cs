/*
 * Holds references to scene landmarks and builds level content from a hierarchy of placeholder
 * transforms. InitSceneObjects finds named roots and walls, points the bound fields at the air
 * walls, and runs a separate builder component. BuildScene walks the descendants, skips structural
 * nodes while recording the boss camera and an ending helicopter, then handles every other node:
 * it spawns enemies from the pool, adds scriptable scene objects with properties parsed from the
 * node name, or adds a prefab named after the node. Node names thus carry prefab names and
 * parameters, and each prefab becomes a child of its placeholder.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MapManager : MonoBehaviour
{
    public Transform startPoint;
    public GameObject movePoint;
    public GameObject helicopter;
    public Transform roadRoot;
    public Transform bossRoot;
    public BossSpawnTrigger bossSpawnTrigger;
    public Transform bossCameraPos;
    public TerminalTrigger escape;
    public GameObject endPoint;
    public Helicopter endingHelicopter;
    public FollowingWall leftAirWall;
    public Transform leftBound;
    public Transform rightAirWall;
    public Transform rightBound;
    public Transform enemySpawnTrigger;
    public MovingTerrain movingTerrain;
    public Transform verticalCameraPos;

    /// <summary>
    /// Each lift's Build increments this to name its registered iTween path; nothing here resets
    /// it.
    /// </summary>
    public int LiftCount;

    public void InitSceneObjects()
    {
       
        roadRoot = transform.Find("RoadRoot");
        bossRoot = transform.Find("BossRoot");
        startPoint = GameObject.Find("StartPoint").transform;
        movePoint = GameObject.Find("MovePoint");
        helicopter = GameObject.Find("Helicopter");
        endPoint = GameObject.Find("EndPoint");
        leftAirWall = GameObject.Find("LeftAirWall").GetComponent<FollowingWall>();
        // Both bounds start at the air walls; LeftBoundTrigger later swaps the left bound.
        leftBound = leftAirWall.transform;
        rightAirWall = GameObject.Find("RightAirWall").transform;
        rightBound = rightAirWall.transform;
        // BuildScene on the SceneBuilder component is called here; this class's BuildScene runs
        // from LevelManager.Start, once the enemy pool exists.
        GetComponent<SceneBuilder>().BuildScene();
    }

    [ContextMenu("BuildScene")]
    public void BuildScene()
    {
        // GetComponentsInChildren returns this transform too, plus active descendants only, since
        // inactive ones are skipped by default.
        foreach (var childTransform in GetComponentsInChildren<Transform>())
        {
            Debug.Log(childTransform.name);
            GameObject obj;
            // Short-circuit order matters: the root itself matches Equals(transform) before its
            // parent's name is read.
            if (childTransform.name.Contains("Root") || childTransform.name.Equals("StartPoint")
               || childTransform.Equals(transform) || childTransform.parent.name.Equals("CommonRoot")
               || childTransform.parent.name.Equals("BossRoot")
               || childTransform.parent.parent.name.Equals("TriggerRoot")
               || childTransform.parent.parent.name.Contains("BossSpawn")
               || childTransform.parent.parent.name.Equals("ForceBattleTrigger")
               || childTransform.parent.parent.name.Equals("ForceMovingBattlerTrigger")
               || childTransform.name.Equals("ForceMovingBattlerTrigger")
               || childTransform.name.Equals("TurretGroup")
               || childTransform.tag.Equals("SceneObject_Skip")
            )
            {
                if (!childTransform.name.StartsWith("Endless") && !childTransform.name.StartsWith("Scene") &&
                    childTransform.parent.name.Equals("BossRoot") && childTransform.name.Equals("CameraPos"))
                {
                    // A CameraPos node directly under BossRoot becomes the boss camera position.
                    bossCameraPos = childTransform;
                }
                else if (childTransform.name.Equals("EndPoint"))
                {
                    // The local variable shadows the helicopter field, so only endingHelicopter is
                    // set; the new object is spawned at the EndPoint position without a parent.
                    GameObject helicopter = Instantiate<GameObject>(Resources.Load<GameObject>("New/SceneObject/Helicopter"));
                    helicopter.transform.position = childTransform.transform.position;
                    endingHelicopter = helicopter.GetComponent<Helicopter>();
                }
                continue;
            }
            if (childTransform.parent.name.Equals("EnemyRoot"))
            {
                // Enemy names are read as prefab_ai_type: "X_2_1" spawns pool item "X", then AI 2
                // and type 1 are parsed from the later parts.
                obj = LevelManager.Instance.enemySpawnPool
                    .Spawn(childTransform.name.Contains("_") ? childTransform.name.Split('_')[0] : childTransform.name)
                    .gameObject;
                obj.transform.position = childTransform.position;
                if (int.Parse(childTransform.name.Split('_')[1]) == (int)Enemy_Speical_AI.SkyJump)
                {
                    // SkyJump enemies get the placeholder's first child as their spawn point, so
                    // such a node needs at least one child.
                    obj.GetComponent<EnemyControll>().SetSpawnPoint(childTransform.GetChild(0));
                }
                obj.GetComponent<EnemyControll>().Init((Enemy_Speical_AI)int.Parse(childTransform.name.Split('_')[1]),
                    (Enemy_Speical_AI_Type) int.Parse(childTransform.name.Split('_')[2]));
            }
            else if (childTransform.tag.Equals("SceneObjectScriptable"))
            {
                // Scriptable names are split on '-': "Lift_Horizontal-6-2.5" loads prefab
                // Lift_Horizontal and passes ["6","2.5"] to Build, because Remove drops the first
                // element.
                var properties = childTransform.name.Split('-');
                List<string> args = new List<string>(properties);
                args.Remove(properties[0]);
                obj = NGUITools.AddChild(childTransform.gameObject,
                    Resources.Load<GameObject>("New/SceneObject/" + properties[0]));
                SceneObjectBase curBase = obj.GetComponent<SceneObjectBase>();
                SceneObjectScriptableBase scriptableBase = obj.GetComponent<SceneObjectScriptableBase>();
                // A SceneObjectBase component takes priority; otherwise the prefab must carry
                // SceneObjectScriptableBase.
                if (curBase)
                {
                    curBase.Build(args.ToArray());
                }
                else
                {
                    scriptableBase.Build(args.ToArray());
                }
            }
            else if (childTransform.name.Contains("road") && childTransform.name.Contains("_"))
            {
                // A name such as "road_2" loads the prefab named by the text before the first
                // underscore.
                obj = NGUITools.AddChild(childTransform.gameObject,
                    Resources.Load<GameObject>("New/SceneObject/" + childTransform.name.Split('_')[0]));
            }
            else
            {
                obj = NGUITools.AddChild(childTransform.gameObject,
                    Resources.Load<GameObject>("New/SceneObject/" + childTransform.name));
            }

            // Only a node named exactly "road" passes its Wall tag on; suffixed road nodes keep
            // the prefab's tag.
            if (childTransform.name.Equals("road") && childTransform.tag.Equals("Wall"))
            {
                obj.tag = "Wall";
            }
            if (childTransform.name.Equals("Terminal"))
            {
                escape = obj.GetComponent<TerminalTrigger>();
            }

            if (childTransform.name.Equals("BossSpawn"))
            {
                bossSpawnTrigger = obj.GetComponent<BossSpawnTrigger>();
            }
            // Every created object gets "(Clone)" appended to its name.
            obj.name = obj.name + "(Clone)";
        }
    }
}
