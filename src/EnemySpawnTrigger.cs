/*
 * On player entry, spawns one pooled enemy for each sibling template under the parent, spaced
 * spawnCDTime apart, and adds them to a force battle trigger when index is not -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnTrigger : SceneObjectScriptableBase
{
    [SerializeField]
    private BoxCollider trigger;
    [SerializeField]
    private float spawnCDTime = 0.1f;

    public int index;

    public void Build(int _index)
    {
        index = _index;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            StartCoroutine(SpawnEnemy());
            trigger.enabled = false;
        }
    }

    private IEnumerator SpawnEnemy()
    {      
        if (index != -1)
        {
            // The force battle trigger is built before any enemy is added to its list.
            LevelManager.Instance.forceBattleTriggers[index].Build();
        }

        // Only the first childCount - 1 children are read, so the last child by index is never
        // spawned from.
        int enemyCount = transform.parent.childCount - 1;
        for (int i = 0; i < enemyCount;)
        {
            // i is not advanced here, so the same index is rechecked each frame until the child
            // there no longer has Clone in its name.
            if (transform.parent.GetChild(i).name.Contains("Clone"))
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            string[] nameParts = transform.parent.GetChild(i).name.Split('_');
            Transform enemy = LevelManager.Instance.enemySpawnPool.Spawn(nameParts[0]);
            enemy.position = transform.parent.GetChild(i).position;

            EnemyControll enemyControll = enemy.GetComponent<EnemyControll>();

            if (int.Parse(nameParts[1]) == (int)Enemy_Speical_AI.SkyJump)
            {
                enemyControll.SetSpawnPoint(transform.parent.GetChild(i).GetChild(0));
            }
            enemyControll.Init((Enemy_Speical_AI)int.Parse(nameParts[1]), (Enemy_Speical_AI_Type)int.Parse(nameParts[2]));

            if (index != -1)
            {
                LevelManager.Instance.forceBattleTriggers[index].enemies.Add(enemy);
            }
            yield return new WaitForSeconds(spawnCDTime);
            i++;
        }
    }
}
