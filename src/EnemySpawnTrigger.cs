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

    /// <summary>
    /// index -1 means the trigger is not tied to a force battle.
    /// </summary>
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
            LevelManager.Instance.forceBattleTriggers[index].Build();
        }

        // Assumes this trigger is the last child, so only the siblings before it are enemy
        // markers.
        int enemyCount = transform.parent.childCount - 1;
        for (int i = 0; i < enemyCount;)
        {
            // Waits on "Clone" children without advancing i. A clone that stays at that index
            // stalls the loop.
            if (transform.parent.GetChild(i).name.Contains("Clone"))
            {
                yield return new WaitForEndOfFrame();
                continue;
            }
            string[] temp = transform.parent.GetChild(i).name.Split('_');
            Transform ee = LevelManager.Instance.enemySpawnPool.Spawn(temp[0]);
            ee.position = transform.parent.GetChild(i).position;

            EnemyControll ec = ee.GetComponent<EnemyControll>();

            if (int.Parse(temp[1]) == (int)Enemy_Speical_AI.SkyJump)
            {
                ec.SetSpawnPoint(transform.parent.GetChild(i).GetChild(0));
            }
            ec.Init((Enemy_Speical_AI)int.Parse(temp[1]), (Enemy_Speical_AI_Type)int.Parse(temp[2]));

            if (index != -1)
            {
                LevelManager.Instance.forceBattleTriggers[index].enemies.Add(ee);
            }
            yield return new WaitForSeconds(spawnCDTime);
            i++;
        }
    }
}
