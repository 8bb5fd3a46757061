/*
 * Arms a one-shot boss encounter: when the player enters the box, it switches to the boss music,
 * swaps the stage air walls for the arena walls, moves the camera, and creates the boss once the
 * camera animation calls back. Four seconds later a coroutine spawns each escort placed under the
 * sibling Enemies node, one per second, and records it in enemyList. Build must run first, since
 * phase and direction feed CreateBoss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossSpawnTrigger : SceneObjectScriptableBase
{
    [SerializeField]
    private BoxCollider trigger;
    private int phase;
    private Boss_Direction_Enum direction;

    public override void Build(params string[] properties)
    {
        // properties[0] is the boss phase as an integer; properties[1] maps "L" to left, "R" to
        // right and any other string to none.
        phase = int.Parse(properties[0]);
        direction = properties[1].Equals("L") ? Boss_Direction_Enum.Boss_Direction_Left : properties[1].Equals("R") ? Boss_Direction_Enum.Boss_Direction_Right : Boss_Direction_Enum.none;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            SpawnBoss();
            StartCoroutine(SpawnEnemy());
            // Disabling the collider means the encounter starts only once.
            trigger.enabled = false;
        }
    }

    public void SpawnBoss()
    {
        GameAudioManager.bgm = GameAudioManager.PlayLoopBGM("bgm_boss");
        LevelManager.Instance.sceneManager.leftAirWall.gameObject.SetActive(false);
        LevelManager.Instance.sceneManager.rightAirWall.gameObject.SetActive(false);


        // GetComponentsInChildren also returns bossRoot itself and every nested child, and each is
        // matched by its exact name.
        Transform[] transforms = LevelManager.Instance.sceneManager.bossRoot.GetComponentsInChildren<Transform>();
        //Boss生成坐标
        Vector3 bossPos = Vector3.zero;
        foreach (var item in transforms)
        {
            switch (item.name)
            {
                case "BossPos":
                    bossPos = item.position;
                    break;
                case "LeftBossAirWall":
                case "RightBossAirWall":
                    NGUITools.AddChild(item.gameObject, Resources.Load<GameObject>("New/SceneObject/AirWall"));
                    break;
                case "TopAirWall":
                    NGUITools.AddChild(item.gameObject, Resources.Load<GameObject>("New/SceneObject/TopAirWall"));
                    break;

                case "CameraPos":
                    // The delegate captures the bossPos variable, not its current value, so
                    // CreateBoss uses whatever the loop has stored by the time the camera
                    // animation invokes it.
                    PlayerController.curPlayer.CameraMoveToBossPosAnim(delegate
                    {
                        LevelManager.Instance.CreateBoss((Boss_Type_Enum)LevelManager.Instance.stMap.bossID, (Boss_Phase_Enum)phase, direction, bossPos);
                        MainGameUIManager.Instance.UpdateBossHp();
                    });
                    break;
            }

        }
    }

    public IEnumerator SpawnEnemy()
    {
        yield return new WaitForSeconds(4);

        Transform enemyRoot = transform.parent.Find("Enemies");
        if (enemyRoot)
        {
            for (int i = 0; i < enemyRoot.childCount; i++)
            {
                // Child names hold underscore-separated fields: for a child named A_3_1, A is the
                // pool key, 3 the special AI and 1 the AI type.
                Transform enemy = LevelManager.Instance.enemySpawnPool.Spawn(enemyRoot.GetChild(i).name.Split('_')[0]);
                enemy.position = enemyRoot.GetChild(i).position;

                if (int.Parse((enemyRoot.GetChild(i).name.Split('_')[1])) == (int)Enemy_Speical_AI.SkyJump)
                {
                    enemy.GetComponent<EnemyControll>().SetSpawnPoint(enemyRoot.GetChild(i).GetChild(0));
                }
                enemy.GetComponent<EnemyControll>().Init((Enemy_Speical_AI)int.Parse(enemyRoot.GetChild(i).name.Split('_')[1]), (Enemy_Speical_AI_Type)int.Parse(enemyRoot.GetChild(i).name.Split('_')[2]));

                EnemyGroundAI enemyGroundAI = enemy.GetComponent<EnemyGroundAI>();
                if (enemyGroundAI)
                {
                    // Escorts get ten times their horizontal warning distance, so 5 becomes 50.
                    enemyGroundAI.m_EnemyAIData.Data.WarningDistanceX *= 10;
                }
                EnemyAirAI enemyAirAI = enemy.GetComponent<EnemyAirAI>();
                if (enemyAirAI)
                {
                    enemyAirAI.m_EnemyAIData.Data.WarningDistanceX *= 10;
                }

                enemyList.Add(enemy);
                yield return new WaitForSeconds(1);
            }
        }
    }

    [SerializeField]
    private List<Transform> enemyList = new List<Transform>();
}
