/*
 * Drives a boss that waits 1.5 seconds in Idle and then starts one of three attack coroutines,
 * picked at random from attackTypeList. Update does this only while the game is not paused,
 * reviving or waiting, and only while the boss is alive. currentAction is the shared state: each
 * coroutine sets Wait at once, so Update cannot start a second attack while one is running.
 * Attacks 1 and 3 only set an animator flag, and the public Attack1CallBack and Attack3CallBack,
 * which nothing in this class calls, spawn their pooled projectiles. Attack 2 scripts a dash with
 * position and rotation tweens and calls Attack2CallBack itself three times. Each coroutine ends
 * in AttackCallBack, which clears the flags and restarts the idle timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss7 : BossAIBase
{
    [Header("攻擊點")]
    public Transform shootPos1;
    /// <summary>
    /// Set once per volley from shootDrection1, so all five bullets share it; -1, 0 or 1 shifts the
    /// whole fan.
    /// </summary>
    private int direction1;
    public Transform shootPos2;
    private int direction2;
    /// <summary>
    /// The int overload of Random.Range excludes its max, so indexing with Random.Range(0, Length)
    /// can pick any entry.
    /// </summary>
    private int[] shootDrection1 = { -1, 0, 1 };
    private int[] shootDrection2 = { -1, 1 };

    /// <summary>
    /// Captured in OnInit; Attack2Yield tweens back to it at the end of the dash.
    /// </summary>
    private Vector3 originalPos;
    [Header("Tween")]
    public TweenPosition bossTp;
    public TweenRotation bossTr;

    protected override void OnInit()
    {
        attackTypeList = new List<int>() { 1, 2, 3 };
        bossAIData.OnTarget();

        // Must be recorded before any attack moves the boss, or the dash would return to a shifted
        // spot.
        originalPos = transform.position;
        // The 180 degree Y facing is where Attack 2's rotation tweens begin and end.
        transform.localEulerAngles = Vector3.up * 180f;
    }

    void Update()
    {
        // The idle timer keeps running while frozen here, so after a long pause an attack can
        // start on the first frame play resumes.
        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause
            ||
            LevelManager.Instance.GameState == Game_State_Enum.S_Revice
            ||
            LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)    //當遊戲暫停時
        {
            return;
        }

        if (bossAIData.isDead)
            return;

        stateInfo = bossControll.MAnimator.GetCurrentAnimatorStateInfo(0);
        // Only Idle is handled; Wait and AttackN belong to the running coroutine.
        switch (currentAction)
        {
            case Boss_Action_Enum.Idle:
                // Example: AttackCallBack at t=10 sets idleStartTime=10, so the first unpaused
                // frame at or after t=11.5 picks an attack.
                if (Time.time - idleStartTime >= 1.5f)
                {
                    RandomAttackType();
                }
                break;
        }
    }

    protected override IEnumerator Attack1Yield()
    {
        // Wait is set first, so Update stops rolling attacks during the 0.5 second windup.
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0f);
        yield return new WaitForSeconds(0.5f);

        currentAction = Boss_Action_Enum.Attack1;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, true);
        // A fixed 1 second window; AttackCallBack then clears the flag whatever state the
        // animation is in.
        yield return new WaitForSeconds(1f);
        AttackCallBack();
    }

    public void Attack1CallBack()
    {
        direction1 = shootDrection1[Random.Range(0, shootDrection1.Length)];

        for (int i = 0; i < 5; i++)
        {
            Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn("Boss7Skill1", shootPos1.position, Quaternion.identity);

            // Index 0..4 sets each bullet 15 degrees apart inside Boss7Skill1.Build.
            bullet.GetComponent<Boss7Skill1>().Build(i, direction1);
        }
    }

    protected override IEnumerator Attack2Yield()
    {
        currentAction = Boss_Action_Enum.Wait;

        yield return new WaitForSeconds(.5f);

        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 1f);
        currentAction = Boss_Action_Enum.Attack2;

        direction2 = shootDrection2[Random.Range(0, shootDrection2.Length)];
        direction2 = -1;

        bossTr.from = Vector3.up * 180f;
        // With direction2 = -1 this turns from 180 to 245 degrees, the angle the next rotation
        // tween starts from.
        bossTr.to = Vector3.up * (180f + (-65f) * direction2);
        bossTr.ResetToBeginning();
        bossTr.PlayForward();

        yield return new WaitForSeconds(.35f);

        bossTp.from = transform.position;
        // Moves 7 units sideways (x - 7 when direction2 is -1) and onto the player's current z, so
        // the sweep runs along the player's lane.
        bossTp.to = new Vector3(transform.position.x + (direction2 * 7f), transform.position.y, PlayerController.curPlayer.transform.position.z);
        bossTp.duration = .75f;
        bossTp.ResetToBeginning();
        bossTp.PlayForward();

        yield return new WaitForSeconds(.7f);


        bossTr.from = direction2 == -1 ? Vector3.up * 245f : Vector3.up * -245f;
        // With direction2 = -1 the target is +90 degrees.
        bossTr.to = Vector3.up * (-90f) * direction2;
        bossTr.ResetToBeginning();
        bossTr.PlayForward();

        yield return new WaitForSeconds(.2f);

        bossTp.from = transform.position;
        // Sweeps 14 units back the other way over 2.5 seconds, so it ends 7 units past the
        // starting x on the opposite side.
        bossTp.to = new Vector3(transform.position.x + (direction2 * -14f), transform.position.y, transform.position.z);
        bossTp.duration = 2.5f;
        bossTp.ResetToBeginning();
        bossTp.PlayForward();

        // The sweep budget is the 2.5 second tween plus 0.25. Each of the three random gaps is
        // subtracted, and the remainder is waited at the end. Example: gaps 0.6, 0.7 and 0.5 leave
        // 2.75 - 1.8 = 0.95. Even three gaps of 0.8 leave 0.35, so the final wait is never
        // negative.
        float totalTime = 2.5f + .25f;
        float t = Random.Range(0.5f,.8f);
        totalTime -= t;
        //WaitForSeconds 時間越大 間隔越大
        yield return new WaitForSeconds(t);

        Attack2CallBack();

        t = Random.Range(0.5f, .8f);
        totalTime -= t;
        yield return new WaitForSeconds(t);

        Attack2CallBack();

        t = Random.Range(0.5f, .8f);
        totalTime -= t;
        yield return new WaitForSeconds(t);

        Attack2CallBack();

        yield return new WaitForSeconds(totalTime);

        // With direction2 = -1 this turns from 90 to -65 degrees.
        bossTr.from = Vector3.up * (-90f) * direction2;
        bossTr.to = Vector3.up * (65f * direction2);
        bossTr.ResetToBeginning();
        bossTr.PlayForward();

        yield return new WaitForSeconds(.2f);

        bossTp.from = transform.position;
        // Returns to the position stored in OnInit, undoing both the sideways moves and the change
        // of z.
        bossTp.to = originalPos;
        bossTp.duration = .75f;
        bossTp.ResetToBeginning();
        bossTp.PlayForward();

        yield return new WaitForSeconds(.7f);

        bossTr.from = direction2 == -1 ? Vector3.up * (-65f) : Vector3.up * 65f;
        // With direction2 = -1 this goes from -65 to -180, which is the same facing as the 180 set
        // in OnInit.
        bossTr.to = Vector3.up * 180f * direction2;
        bossTr.ResetToBeginning();
        bossTr.PlayForward();

        yield return new WaitForSeconds(.5f);

        AttackCallBack();
    }

    public void Attack2CallBack()
    {
        // It spawns with identity rotation, so Boss7Skill2 moves along world -Y until it touches a
        // Wall.
        Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn("Boss7Skill2", shootPos2.position, Quaternion.identity);
        bullet.GetComponent<Boss7Skill2>().Build();
    }

    protected override IEnumerator Attack3Yield()
    {
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0f);
        yield return new WaitForSeconds(0.5f);

        currentAction = Boss_Action_Enum.Attack3;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, true);
        yield return new WaitForSeconds(1f);
        AttackCallBack();
    }

    public void Attack3CallBack()
    {
        // Boss7Skill3 moves itself to the player's terrain height and z, so only the x of
        // shootPos1 is kept.
        Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn("Boss7Skill3", shootPos1.position, Quaternion.identity);
        bullet.GetComponent<Boss7Skill3>().Build();
    }

    /// <summary>
    /// 將狀態回到IDEL
    /// </summary>
    public void AttackCallBack()
    {
        // Once the boss is dead its state is left as it is, so no new idle timer starts.
        if (bossAIData.isDead)
            return;
        idleStartTime = Time.time;
        currentAction = Boss_Action_Enum.Idle;
        // All three flags are cleared, not only the one the attack set.
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack2, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, false);
    }

    private void RandomAttackType()
    {
        // Each entry is equally likely. A value outside 1 to 3 starts nothing and leaves
        // idleStartTime as it is, so the next frame rolls again.
        switch (attackTypeList[Random.Range(0, attackTypeList.Count)])
        {
            default:
                break;
            case 1:
                StartCoroutine(Attack1Yield());
                break;
            case 2:
                StartCoroutine(Attack2Yield());
                break;
            case 3:
                StartCoroutine(Attack3Yield());
                break;
        }
    }
}
