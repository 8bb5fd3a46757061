/*
 * Registers an arena fight with the level manager and holds its air wall until the listed enemies
 * are dead. Build makes the air wall the scene's right bound. KillEnemy removes each killed enemy,
 * and when the list empties it plays a wall-destroy effect, advances the level's force battle
 * index, restores the default right air wall, shows the go prompt and hides this wall. Init also
 * spawns spawn-trigger prefabs under sibling objects named for them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class ForceBattleTrigger : MonoBehaviour
{
    #region Fields
    public Transform airWall;
    public List<Transform> enemies = new List<Transform>();
    public int index;
    #endregion

    #region MonoBehaviour
    private void Start()
    {
        // Stores itself by index, so index must lie within the level manager's forceBattleTriggers
        // array; a repeated index overwrites the earlier entry.
        LevelManager.Instance.forceBattleTriggers[index] = this;
    }
    #endregion

    #region Event
    public void Build()
    {
        LevelManager.Instance.sceneManager.rightBound = airWall;
    }

    private void Init()
    {
        LevelManager.Instance.forceBattleTriggers[index] = this;

        LevelManager.Instance.sceneManager.rightBound = airWall;

        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).name.Equals("EnemySpawn"))
            {
                var temp = NGUITools.AddChild(transform.parent.GetChild(i).gameObject,
                    Resources.Load<GameObject>("New/SceneObject/EnemySpawn"));
                // Each spawn trigger is built with the last index of forceBattleTriggers.
                temp.GetComponent<EnemySpawnTrigger>().Build(LevelManager.Instance.forceBattleTriggers.Length - 1);
                temp.name = "EnemySpawn(Clone)";
            }
            else if (transform.parent.GetChild(i).name.Equals("PowerfulEnemySpawn"))
            {
                var temp = NGUITools.AddChild(transform.parent.GetChild(i).gameObject,
                    Resources.Load<GameObject>("New/SceneObject/PowerfulEnemySpawn"));
                temp.GetComponent<PowerfulEnemySpawnTrigger>().Build(LevelManager.Instance.forceBattleTriggers.Length - 1);
                temp.name = "PowerfulEnemySpawn(Clone)";
            }
            else if (transform.parent.GetChild(i).name.StartsWith("EnemyLoopSpawn"))
            {
                // Names follow EnemyLoopSpawn-interval-count, so EnemyLoopSpawn-1.5-3 gives an
                // invariant-culture float 1.5 and an int 3.
                var args = transform.parent.GetChild(i).name.Split('-');
                var temp = NGUITools.AddChild(transform.parent.GetChild(i).gameObject,
                    Resources.Load<GameObject>("New/SceneObject/EnemyLoopSpawn"));
                temp.GetComponent<EnemyLoopSpawnTrigger>().Build(LevelManager.Instance.forceBattleTriggers.Length - 1, float.Parse(args[1], CultureInfo.InvariantCulture), int.Parse(args[2]));
                temp.name = "EnemyLoopSpawn(Clone)";
            }
        }
    }

    public void KillEnemy(Transform _enemy)
    {
        // Enemies not in the list, or already removed, are ignored, so a repeated kill report
        // cannot advance the index twice.
        if (enemies.Contains(_enemy))
        {
            enemies.Remove(_enemy);
            if (enemies.Count == 0)
            {
                var go = Instantiate(Resources.Load<GameObject>("New/Effect/InGame/Effect_AirWallDestroy"));
                go.transform.position = airWall.position;
                LevelManager.Instance.forceBattleTriggerIndex++;

                LevelManager.Instance.sceneManager.rightBound = LevelManager.Instance.sceneManager.rightAirWall;
                MainGameUIManager.Instance.ShowGOGOGO();
                // The wall is hidden rather than destroyed, after its position has been used for
                // the effect.
                airWall.gameObject.SetActive(false);
                
            }
        }
    }    
    #endregion
}
