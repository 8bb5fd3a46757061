/*
 * Moves a boss in passes of 25 units along x with a position tween. Update calls Patrol whenever
 * the state is Idle; Patrol switches to Wait and starts the pass. The tween's finish handler turns
 * the boss round, reloads the missiles and sets Idle again. During a pass, once 2 to 2.5 s have
 * gone by, RandomAttackType picks with even odds either two small missiles or one large one. The
 * attack pauses the tween, resumes it, and leaves currentAction off Wait, so each pass holds at
 * most one attack.
 */
using System.Collections;
using UnityEngine;

public class Boss6 : BossAIBase
{
    public GameObject[] leftMissileArray;
    public GameObject[] rightMissileArray;
    public GameObject largeMissile;

    public Transform shootPos1_1;
    public Transform shootPos1_2;
    public Transform shootPos2;

    /// <summary>
    /// These track the next missile to hide on each side; both reset to 0 when a pass ends.
    /// </summary>
    private int leftSkill1Index;
    private int rightSkill1Index;

    public TweenRotation[] largeMissileTr;
    public TweenPosition bossTp;

    protected override void OnInit()
    {
        bossAIData.OnTarget();
    }

    void Update()
    {
        // Revive and waiting states also freeze the boss, not only pause.
        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause ||
            LevelManager.Instance.GameState == Game_State_Enum.S_Revice ||
            LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
        {
            return;
        }

        if (bossAIData.isDead)
            return;

        RandomAttackType();
        
        switch (currentAction)
        {
            case Boss_Action_Enum.Idle:
                Patrol();
                break;
        }
    }

    protected override void Patrol(float movementRate = 1)
    {
        currentAction = Boss_Action_Enum.Wait;
        // The finish handler is added only on the first Patrol, because the tween keeps its
        // handler list between passes.
        if (bossTp.onFinished.Count == 0)
        {
            bossTp.AddOnFinished(delegate
            {
                currentAction = Boss_Action_Enum.Idle;
                // Negating the direction's int value flips it, and the y rotation becomes 90 times
                // the new value.
                currentDirection = (Boss_Direction_Enum)(-(int)currentDirection);
                transform.localEulerAngles = Vector3.up * 90 * (int)currentDirection;
                leftSkill1Index = 0;
                rightSkill1Index = 0;
                // The loop uses leftMissileArray's length for both arrays, so rightMissileArray
                // must be at least as long.
                for (int i = 0; i < leftMissileArray.Length; i++)
                {
                    leftMissileArray[i].SetActive(true);
                    rightMissileArray[i].SetActive(true);
                }
                largeMissile.SetActive(true);
            });
        }

        bossTp.from = transform.position;
        // For example, a boss at x=0 whose direction value is 1 moves to x=25.
        bossTp.to = transform.position + (int)currentDirection * Vector3.right * 25f;
        bossTp.ResetToBeginning();
        bossTp.PlayForward();

        // Each pass draws a new 2 to 2.5 s delay before an attack may start, counted from the
        // start of the pass.
        idleTime = Random.Range(2f, 2.5f);
        idleStartTime = Time.time;
    }

    protected override IEnumerator Attack1Yield()
    {
        // Disabling the tween freezes the boss mid-pass; PlayForward later carries on the same
        // pass.
        bossTp.enabled = false;
        currentAction = Boss_Action_Enum.Attack1;
        Attack1CallBack();
        yield return new WaitForSeconds(1.25f);
        Attack1CallBack();
        yield return new WaitForSeconds(1.25f);
        bossTp.PlayForward();
    }

    private void Attack1CallBack()
    {
        // Facing left fires from shootPos1_2, otherwise from shootPos1_1, with y rotation of
        // direction times 90. The direction is passed on so the missile can decide whether to turn
        // round.
        LevelManager.Instance.enemySpawnPool.Spawn("Boss6Skill1", currentDirection == Boss_Direction_Enum.Boss_Direction_Left ? shootPos1_2.position : shootPos1_1.position,
        Quaternion.Euler(Vector3.up * (int)currentDirection * 90)).GetComponent<Boss6Skill1>().Build(currentDirection);
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Left)
        {
            // Each of the two shots hides the next missile on the firing side.
            leftMissileArray[leftSkill1Index].SetActive(false);
            leftSkill1Index += 1;
        }
        else
        {
            rightMissileArray[rightSkill1Index].SetActive(false);
            rightSkill1Index += 1;
        }
    }

    protected override IEnumerator Attack2Yield()
    {
        bossTp.enabled = false;
        currentAction = Boss_Action_Enum.Attack2;
        Attack2CallBack();
        yield return new WaitForSeconds(1.25f);
        bossTp.PlayForward();
    }

    private void Attack2CallBack()
    {
        LevelManager.Instance.enemySpawnPool.Spawn("Boss6Skill2", shootPos2.position,
        Quaternion.Euler(Vector3.up * (int)currentDirection * 90)).GetComponent<Boss6Skill2>().Build();
        largeMissile.SetActive(false);
        for (int i = 0; i < largeMissileTr.Length; i++)
        {
            largeMissileTr[i].ResetToBeginning();
            largeMissileTr[i].PlayForward();
        }
    }

    void RandomAttackType()
    {
        if (currentAction == Boss_Action_Enum.Wait && Time.time - idleStartTime >= idleTime)
        {
            // Random.Range(1, 101) gives 1 to 100, so values up to 50 choose attack 1: an even
            // split.
            var type = Random.Range(1, 101) <= 50 ? 1 : 2;
            switch (type)
            {
                case 1:
                    StartCoroutine(Attack1Yield());
                    break;
                case 2:
                    StartCoroutine(Attack2Yield());
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Death ends the level as a win at once: the boss camera mode is turned off, the rigidbody and
    /// collider are removed, and the player is told the game is finished.
    /// </summary>
    protected override void Dead()
    {
        LevelManager.Instance.sceneCamera.isBossTime = false;
        bossAIData.isDead = true;
        Destroy(GetComponent<Rigidbody>());
        bossControll.MCollider.enabled = false;
        LevelManager.gameIsOver = true;
        LevelManager.Instance.WaitTimeWin = 0.5f;
        LevelManager.Instance.GameState = Game_State_Enum.S_Win;
        PlayerController.curPlayer.GameFinish();
    }
}
