/*
 * Spawns a powerful enemy and its reinforcements from marker children of this object's parent.
 * When the player enters the trigger, the name of child 0, split on '_', supplies the pool key,
 * the special AI and the AI type for the main enemy, and the trigger is then disabled. The
 * children between the first and the last are grouped by the fourth name part, an hp rate.
 * SpawnEnemyChild releases every group whose key is at least the given rate, spawning one enemy
 * per spawnCDTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerfulEnemySpawnTrigger : SceneObjectScriptableBase
{
    [SerializeField] private float spawnCDTime = 0.1f;
    [SerializeField] private BoxCollider trigger;

    /// <summary>
    /// Reinforcement markers keyed by hp rate. A group is emptied once it has been spawned, so it
    /// is released only once.
    /// </summary>
    private Dictionary<int, List<Transform>> enemyChilds = new Dictionary<int, List<Transform>>();
    /// <summary>
    /// A value of -1 means spawned enemies are not added to any force battle trigger; any other
    /// value indexes LevelManager.forceBattleTriggers.
    /// </summary>
    [SerializeField] private int index = -1;

    public void Build(int _index)
    {
        index = _index;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            SpawnPowerfulEnemy();
            // Disabling the collider stops later entries from spawning again.
            trigger.enabled = false;
        }
    }

    private void SpawnPowerfulEnemy()
    {
        string[] nameParts = transform.parent.GetChild(0).name.Split('_'); 
        Transform powerfulEnemy = LevelManager.Instance.enemySpawnPool.Spawn(nameParts[0]);
        powerfulEnemy.position = transform.parent.GetChild(0).position;
        EnemyControll powerfulEnemyControll = powerfulEnemy.GetComponent<EnemyControll>();
        if (int.Parse(nameParts[1]) == (int)Enemy_Speical_AI.SkyJump)
        {
            // SkyJump enemies use the marker's first child as their spawn point.
            powerfulEnemyControll.SetSpawnPoint(transform.parent.GetChild(0).GetChild(0));
        }

        powerfulEnemyControll.Init((Enemy_Speical_AI)int.Parse(nameParts[1]), (Enemy_Speical_AI_Type)int.Parse(nameParts[2]));
        powerfulEnemyControll.isPowerfulEnemy = true;
        // The enemy keeps a reference back to this trigger.
        powerfulEnemyControll.powerfulEnemySpawnTrigger = this;
        if (index != -1)
        {
            LevelManager.Instance.forceBattleTriggers[index].enemies.Add(powerfulEnemy);
        }
        
        // The loop starts at 1 and stops before the last child, so it skips the main marker and
        // the final child.
        for (int i = 1; i < transform.parent.childCount - 1; i++)
        {
            // Names here need at least four '_' parts; for example, a name ending in _70 goes into
            // group 70.
            int hpRate = int.Parse(transform.parent.GetChild(i).name.Split('_')[3]);
            if (!enemyChilds.ContainsKey(hpRate))
            {
                enemyChilds[hpRate] = new List<Transform>();
            }

            enemyChilds[hpRate].Add(transform.parent.GetChild(i));
        }
    }

    /// <summary>
    /// Gathers every unspawned group whose key is at least hprate and clears it. With groups 70 and
    /// 30, a call with 50 releases only group 70, and a later call with 20 releases group 30. This
    /// must be started as a coroutine.
    /// </summary>
    public IEnumerator SpawnEnemyChild(float hprate)
    {
        List<Transform> enemies = new List<Transform>();
        foreach (var item in enemyChilds)
        {
            if (item.Key >= hprate && item.Value.Count != 0)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    enemies.Add(item.Value[i]);
                }

                item.Value.Clear();
            }
        }

        for (int i = 0; i < enemies.Count; i++)
        {
            string[] childNameParts = enemies[i].name.Split('_');
            Transform powerfulEnemyChild = LevelManager.Instance.enemySpawnPool.Spawn(childNameParts[0]);
            powerfulEnemyChild.position = enemies[i].position;
            EnemyControll powerfulEnemyChildControll = powerfulEnemyChild.GetComponent<EnemyControll>();
            if (int.Parse(childNameParts[1]) == (int)Enemy_Speical_AI.SkyJump)
            {
                powerfulEnemyChildControll.SetSpawnPoint(enemies[i].GetChild(0));
            }

            powerfulEnemyChildControll.Init((Enemy_Speical_AI)int.Parse(childNameParts[1]), (Enemy_Speical_AI_Type)int.Parse(childNameParts[2]));
            if (index != -1)
            {
                LevelManager.Instance.forceBattleTriggers[index].enemies.Add(powerfulEnemyChild);
            }
            // Waits spawnCDTime, 0.1 s by default, between spawns.
            yield return new WaitForSeconds(spawnCDTime);
        }
    }
}
