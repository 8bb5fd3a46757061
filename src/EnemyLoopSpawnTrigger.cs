/*
 * Keeps a rotating supply of enemies coming from the templates beside it. Build collects sibling
 * templates whose names start with Enemy, plus one PowerfulEnemy. On player entry the first
 * template is spawned, a delayed powerful enemy is scheduled and the trigger disables itself. Each
 * spawned enemy is linked back here; when its reported rate is at or below hprate, the public
 * SpawnEnemy overload detaches it and spawns the next template, until enemycount spawns have been
 * made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class EnemyLoopSpawnTrigger : SceneObjectScriptableBase
{
    [SerializeField]
    private BoxCollider trigger;
    [SerializeField]
    private int index = -1;

    [SerializeField]
    private float hprate = -1;

    [SerializeField]
    private int enemycount = -1;
    [SerializeField]
    private List<Transform> enemyList = new List<Transform>();
    private Transform powerfulEnemy;
    private int enemyIndex = 0;

    public override void Build(params string[] properties)
    {
        // The string form leaves index at -1, so no force battle trigger receives these enemies.
        Build(-1, float.Parse(properties[0], CultureInfo.InvariantCulture), int.Parse(properties[1]));
    }

    public void Build(int _index, float hprate, int enemycount)
    {
        index = _index;
        this.hprate = hprate;
        this.enemycount = enemycount;

        for (int i = 0; i < transform.parent.childCount; i++)
        {
            // PowerfulEnemy names do not start with Enemy, so that template stays out of the
            // rotation; this trigger is excluded in case its own name matches.
            if (transform.parent.GetChild(i).name.StartsWith("Enemy") && transform.parent.GetChild(i) != transform)
            {
                enemyList.Add(transform.parent.GetChild(i));
            }
            if (transform.parent.GetChild(i).name.StartsWith("PowerfulEnemy"))
            {
                powerfulEnemy = transform.parent.GetChild(i);
            }
        }

    }
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            SpawnEnemy();
            StartCoroutine(SpawnPowerfulEnemy());
            trigger.enabled = false;
        }
    }

    private IEnumerator SpawnPowerfulEnemy()
    {
        if (powerfulEnemy)
        {
            string[] nameParts = powerfulEnemy.name.Split('_');
            yield return new WaitForSeconds(float.Parse(nameParts[3], CultureInfo.InvariantCulture));
            // For a template named PowerfulX_1_0_2.5, Substring(8) drops the eight letters of
            // Powerful to give the pool key X, followed by special AI 1, AI type 0 and a delay of
            // 2.5 seconds.
            Transform enemy = LevelManager.Instance.enemySpawnPool.Spawn(nameParts[0].Substring(8));
            enemy.position = powerfulEnemy.position;
            EnemyControll enemyControll = enemy.GetComponent<EnemyControll>();

            if (int.Parse(nameParts[1]) == (int)Enemy_Speical_AI.SkyJump)
            {
                enemyControll.SetSpawnPoint(powerfulEnemy.GetChild(0));
            }
            enemyControll.Init((Enemy_Speical_AI)int.Parse(nameParts[1]), (Enemy_Speical_AI_Type)int.Parse(nameParts[2]));

            if (index != -1)
            {
                LevelManager.Instance.forceBattleTriggers[index].enemies.Add(enemy);
            }
        }
    }

    private void SpawnEnemy()
    {
        string[] nameParts = enemyList[enemyIndex].name.Split('_');
        Transform enemy = LevelManager.Instance.enemySpawnPool.Spawn(nameParts[0]);
        enemy.position = enemyList[enemyIndex].position;
        EnemyControll enemyControll = enemy.GetComponent<EnemyControll>();
        if (int.Parse(nameParts[1]) == (int)Enemy_Speical_AI.SkyJump)
        {
            enemyControll.SetSpawnPoint(enemyList[enemyIndex].GetChild(0));
        }
        enemyControll.Init((Enemy_Speical_AI)int.Parse(nameParts[1]), (Enemy_Speical_AI_Type)int.Parse(nameParts[2]));
        enemyControll.isLoopEnemy = true;
        enemyControll.enemyLoopSpawnTrigger = this;

        if (index != -1)
        {
            LevelManager.Instance.forceBattleTriggers[index].enemies.Add(enemy);
        }

        // Templates are used round robin: with three templates and enemycount 5, spawns come from
        // 0, 1, 2, 0, 1.
        enemyIndex++;
        if (enemyIndex >= enemyList.Count)
        {
            enemyIndex = 0;
        }
        // The first spawn counts toward enemycount as well.
        enemycount--;
    }

    public void SpawnEnemy(float hprate, EnemyControll lastEc)
    {
        if (enemycount <= 0)
        {
            return;
        }
        // Replacement happens only once the reported rate is at or below the threshold: with
        // hprate 0.5, a report of 0.6 returns and 0.4 spawns.
        if (hprate > this.hprate)
        {
            return;
        }

        // The link moves to the new enemy, so lastEc no longer refers to this trigger.
        lastEc.isLoopEnemy = false;
        lastEc.enemyLoopSpawnTrigger = null;

        string[] nameParts = enemyList[enemyIndex].name.Split('_');
        Transform enemy = LevelManager.Instance.enemySpawnPool.Spawn(nameParts[0]);
        enemy.position = enemyList[enemyIndex].position;
        EnemyControll enemyControll = enemy.GetComponent<EnemyControll>();

        if (int.Parse(nameParts[1]) == (int)Enemy_Speical_AI.SkyJump)
        {
            enemyControll.SetSpawnPoint(enemyList[enemyIndex].GetChild(0));
        }
        enemyControll.Init((Enemy_Speical_AI)int.Parse(nameParts[1]), (Enemy_Speical_AI_Type)int.Parse(nameParts[2]));
        enemyControll.isLoopEnemy = true;
        enemyControll.enemyLoopSpawnTrigger = this;


        if (index != -1)
        {
            LevelManager.Instance.forceBattleTriggers[index].enemies.Add(enemy);
        }

        enemyIndex++;
        if (enemyIndex >= enemyList.Count)
        {
            enemyIndex = 0;
        }
        enemycount--;
    }

}
