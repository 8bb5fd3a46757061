/*
 * Runs a forced-scroll battle as sequential enemy waves, read from objects under the parent whose
 * names contain Wave. Start registers it with the level manager, indexes every wave's spawn
 * points, then starts SpawnEnemy after 2 s. Each SpawnEnemy pass spawns one wave from the pool
 * with cdTime between enemies. The next pass starts once the wave is fully spawned and every
 * required enemy is dead, and when no waves remain it declares victory and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class ForceMovingBattlerTrigger : MonoBehaviour
{
    [SerializeField]
    private List<Transform> waves = new List<Transform>();
    /// <summary>
    /// Filled at runtime in Init: enemies[i] holds the spawn-point children of waves[i] in child
    /// order.
    /// </summary>
    [SerializeField]
    private List<List<Transform>> enemies = new List<List<Transform>>();
    [SerializeField]
    private List<int> enemyCounts = new List<int>();
    public List<Transform> needKilledEnemyList = new List<Transform>();
    [SerializeField]
    private List<Transform> enemyList = new List<Transform>();

    private bool isForceBattle;
    private int index;
    /// <summary>
    /// Number of enemies still to spawn in the current wave; KillEnemy advances only when it is
    /// zero.
    /// </summary>
    private int count;

    private IEnumerator Start()
    {
        LevelManager.Instance.forceMovingBattlerTrigger = this;
        Init();
        yield return new WaitForSeconds(2f);
        BuildForceBattle();
    }
    private void Init()
    {
        // GetComponentsInChildren includes the parent and every descendant, so an object whose
        // name contains Wave becomes a wave at any depth.
        Transform[] transforms = transform.parent.GetComponentsInChildren<Transform>();
        waves = new List<Transform>();
        foreach(Transform t in transforms)
        {
            if(t.name.Contains("Wave"))
            {
                waves.Add(t);
            }
        }

        for (int i=0;i< waves.Count;i++)
        {
            enemies.Add(new List<Transform>());
            var needKilledCount = 0;
            for (int j=0;j< waves[i].childCount;j++)
            {
                enemies[i].Add(waves[i].GetChild(j));
                // Spawn names are split on underscore: field 0 is the pool key, field 1 the
                // special AI value and field 2 its type. A field 1 of 5 marks an enemy that need
                // not be killed, and a name without an underscore makes this throw.
                if(!waves[i].GetChild(j).name.Split('_')[1].Equals("5"))
                {
                    needKilledCount++;
                }
            }
            enemyCounts.Add(needKilledCount);
        }
        
        isForceBattle = false;
        index = 0;
    }
    private void BuildForceBattle()
    {
        isForceBattle = true;
        needKilledEnemyList = new List<Transform>();
        enemyList = new List<Transform>();
        StartCoroutine(SpawnEnemy());
    }

    private IEnumerator SpawnEnemy()
    {
        // 胜利了
        if (index >= waves.Count)
        {
            LevelManager.Instance.forceMovingBattlerTrigger = null;
            isForceBattle = false;
            Debug.Log("Victory");
            LevelManager.gameIsOver = true;
            LevelManager.Instance.WaitTimeWin = 0.1f;
            LevelManager.Instance.GameState = Game_State_Enum.S_Win;
            PlayerController.curPlayer.GameFinish();
            Destroy(gameObject);
            yield break;
        }

        yield return new WaitForSeconds(1.5f);

        // Wave names are split on hyphen and field 1 is the spawn interval, so a wave named
        // Wave-0.5 spawns one enemy every 0.5 s.
        var cdTime = float.Parse(waves[index].name.Split('-')[1], CultureInfo.InvariantCulture);
        count = waves[index].childCount;
        int tempCount = 0;
        enemyList = new List<Transform>();

        // Spawns childCount enemies in child order, waiting cdTime only between spawns and not
        // after the last.
        while (count > 0)
        {
            var enemy = LevelManager.Instance.enemySpawnPool.Spawn(enemies[index][tempCount].name.Split('_')[0]);
            enemy.position = enemies[index][tempCount].position;
            if (int.Parse(enemies[index][tempCount].name.Split('_')[1]) == (int)Enemy_Speical_AI.SkyJump)
            {
                enemy.GetComponent<EnemyControll>().SetSpawnPoint(enemies[index][tempCount].GetChild(0));
            }
                
            enemy.GetComponent<EnemyControll>().Init(
                (Enemy_Speical_AI)int.Parse(enemies[index][tempCount].name.Split('_')[1]),
                (Enemy_Speical_AI_Type)int.Parse(enemies[index][tempCount].name.Split('_')[2]));
            EnemyGroundAI enemyGroundAI = enemy.GetComponent<EnemyGroundAI>();
            if (enemyGroundAI)
            {
                enemyGroundAI.m_EnemyAIData.Data.WarningDistanceX *= 10;
            }
            EnemyAirAI enemyAirAI = enemy.GetComponent<EnemyAirAI>();
            if (enemyAirAI)
            {
                enemyAirAI.m_EnemyAIData.Data.WarningDistanceX *= 10;
            }
            // 判断boss
            if (!enemies[index][tempCount].name.Split('_')[1].Equals("5"))
            {
                needKilledEnemyList.Add(enemy);
            }                
            enemyList.Add(enemy);
            count--;
            tempCount++;
            if (count > 0) yield return new WaitForSeconds(cdTime);
        }

        // index advances only after the whole wave is out, and count is already zero at this
        // point.
        index++;
        // All the wave's required enemies may have died before its last spare one came.
        if (needKilledEnemyList.Count == 0)
        {
            StartCoroutine(SpawnEnemy());
        }
    }

    #region Public
    public void KillEnemy(Transform _enemy)
    {
        if (needKilledEnemyList.Contains(_enemy))
        {
            needKilledEnemyList.Remove(_enemy);
            // Requiring count to be zero stops kills made during spawning from starting the next
            // wave early; the check after the spawn loop covers the case where the last kill
            // happened first.
            if (count == 0 && needKilledEnemyList.Count == 0 && isForceBattle)
            {
                StartCoroutine(SpawnEnemy());
            }
        }
    }
    #endregion
}
