/*
 * Drives a boss that waits 2.5 seconds in Idle, then runs one of four attack coroutines picked at
 * random from attackTypeList. Attacks 1, 3 and 4 first turn toward the player with a rotation
 * tween whenever TurnAroundForwardPlayer reports a change. Each attack sets an animator flag, and
 * the public AttackNCallBack methods, which nothing in this class calls, spawn the projectiles.
 * AttackCallBack returns the boss to Idle. Attack 4 also tweens the boss to the player's x and
 * sets skill4Move, which LateUpdate turns into a vertical hop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss8 : BossAIBase
{
    [Header("攻擊點")]
    public Transform[] shootPos1;
    /// <summary>
    /// This counts the shots of the current Attack1; it is reset to 0 when the attack starts. Shots
    /// 1 to 3 leave from shootPos1[0] and later shots from shootPos1[1].
    /// </summary>
    private int shootIndex1;

    public Transform shootPos3;
    public Transform shootCharge3;
    /// <summary>
    /// The charge effect spawned in Attack3Yield; it is kept so that Attack3CallBack can despawn it
    /// when the beam fires.
    /// </summary>
    private Transform skill3;

    [Header("Tween")]
    public TweenPosition bossTp;

    private bool skill4Move;
    /// <summary>
    /// The hop for Attack 4 has three parts: a 0.5 second delay, then 0.75 seconds of vertical
    /// offset shaped by skill4Curve, then a snap back to tempPosY.
    /// </summary>
    private float waitSkill4MoveTime = .5f;

    private float skill4MoveTime;
    private float tempPosY;
    private float posY;
    public AnimationCurve skill4Curve;

    /// <summary>
    /// A marker at the player's position from Attack4Yield; Attack4CallBack removes it.
    /// </summary>
    private Transform warning;

    [Header("Tween")]
    public TweenRotation bossTr;

    protected override void OnInit()
    {
        attackTypeList = new List<int>() { 1, 2, 3 ,4 };
        bossAIData.OnTarget();
    }

    void Update()
    {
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

        switch (currentAction)
        {
            case Boss_Action_Enum.Idle:
                if (Time.time - idleStartTime >= 2.5f)
                {
                    RandomAttackType();
                }
                break;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update of the frame, so the hop offset goes on top of whatever
    /// the position tween set that frame.
    /// </summary>
    void LateUpdate()
    {
        if (skill4Move)
        {
            if (waitSkill4MoveTime > 0)
            {
                waitSkill4MoveTime -= Time.deltaTime;
                return;
            }

            if(skill4MoveTime < .75f)
            {
                skill4MoveTime += Time.deltaTime;
                // posY is an offset added this frame, not a target height. Example: with a curve
                // value of 0.4, y rises by 1.0 this frame.
                posY = 2.5f * skill4Curve.Evaluate(skill4MoveTime / .75f);
                transform.position += Vector3.up * posY;

                if (skill4MoveTime >= .75f)
                {
                    skill4Move = false;
                    // Snaps back to the height recorded when Attack4 began, so any remaining
                    // offset is discarded.
                    transform.position = new Vector3(transform.position.x, tempPosY, transform.position.z);
                }
            }
        }
    }

    protected override IEnumerator Attack1Yield()
    {
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0f);
        yield return new WaitForSeconds(0.5f);

        if (TurnAroundForwardPlayer())
        {
            // The tween runs from the negated int value of currentDirection to the current one,
            // times 90 degrees, so the boss turns to face its new side.
            bossTr.from = Vector3.up * 90f * (-(int)currentDirection);
            bossTr.to = Vector3.up * 90f * ((int)currentDirection);
            bossTr.ResetToBeginning();
            bossTr.PlayForward();
            yield return new WaitForSeconds(.25f);
        }

        currentAction = Boss_Action_Enum.Attack1;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, true);
        shootIndex1 = 0;

        // During this 2.8 second window the flag stays set and Attack1CallBack can fire; after it,
        // AttackCallBack clears the flag.
        yield return new WaitForSeconds(2.8f);
        AttackCallBack();
    }

    public void Attack1CallBack()
    {
        shootIndex1 += 1;
        // The shot takes x and y from the chosen fire point and z from the player. The -90 degree
        // Y rotation sets the frame that Boss8Skill1's local Translate moves in.
        Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill1", new Vector3(shootPos1[(shootIndex1 <= 3) ? 0 : 1].position.x, shootPos1[(shootIndex1 <= 3) ? 0 : 1].position.y, PlayerController.curPlayer.transform.position.z), Quaternion.Euler(Vector3.up * -90f));
        bullet.GetComponent<Boss8Skill1>().Build(currentDirection);
    }

    protected override IEnumerator Attack2Yield()
    {
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0f);
        yield return new WaitForSeconds(0.5f);

        currentAction = Boss_Action_Enum.Attack2;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack2, true);
        yield return new WaitForSeconds(1.25f);
        AttackCallBack();
    }

    public void Attack2CallBack()
    {
        // Spawned at the boss with no Build call; Boss8Skill2 only deals reduced contact damage.
        LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill2", transform.position, Quaternion.identity);
    }

    protected override IEnumerator Attack3Yield()
    {
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0f);
        yield return new WaitForSeconds(0.5f);

        if (TurnAroundForwardPlayer())
        {
            bossTr.from = Vector3.up * 90f * (-(int)currentDirection);
            bossTr.to = Vector3.up * 90f * ((int)currentDirection);
            bossTr.ResetToBeginning();
            bossTr.PlayForward();
            yield return new WaitForSeconds(.25f);
        }

        currentAction = Boss_Action_Enum.Attack3;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, true);

        skill3 = LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill3Charge", shootCharge3.position, Quaternion.identity);
        MyTools.AddChild_ClearAll(skill3, shootCharge3, true);

        yield return new WaitForSeconds(2.5f);

        AttackCallBack();
    }

    public void Attack3CallBack()
    {
        if(skill3)
            LevelManager.Instance.enemySpawnPool.Despawn(skill3);
        // Identity rotation when facing left, and 180 degrees about Z otherwise, mirrors the beam
        // to the boss's side.
        Transform bullet = LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill3", shootPos3.position, Quaternion.Euler(currentDirection == Boss_Direction_Enum.Boss_Direction_Left ? Vector3.zero : Vector3.forward * 180f));
        // Passing shootPos3 makes the beam follow the muzzle every frame until it despawns.
        bullet.GetComponent<Boss8Skill3>().Build(shootPos3);
    }

    protected override IEnumerator Attack4Yield()
    {
        currentAction = Boss_Action_Enum.Wait;
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0f);
        // The target is captured before the windup, so the leap goes to where the player stood
        // then.
        Vector3 target = PlayerController.curPlayer.transform.position;

        warning = LevelManager.Instance.enemySpawnPool.Spawn("BossSkillWarning", target, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);

        if (TurnAroundForwardPlayer())
        {
            bossTr.from = Vector3.up * 90f * (-(int)currentDirection);
            bossTr.to = Vector3.up * 90f * ((int)currentDirection);
            bossTr.ResetToBeginning();
            bossTr.PlayForward();
            yield return new WaitForSeconds(.25f);
        }

        currentAction = Boss_Action_Enum.Attack4;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack4, true);

        bossTp.from = transform.position;
        bossTp.to = new Vector3(target.x, transform.position.y, transform.position.z);
        bossTp.ResetToBeginning();
        bossTp.PlayForward();

        // Every hop field is reset before skill4Move is set, so LateUpdate starts the hop from the
        // beginning.
        waitSkill4MoveTime = .5f;
        skill4MoveTime = 0;
        skill4Move = true;
        // The height the hop snaps back to when it ends.
        tempPosY = transform.position.y;
        yield return new WaitForSeconds(2f);

        AttackCallBack();
    }

    /// <summary>
    /// Removes the target marker if it still exists, then spawns the landing blast at the boss's
    /// current position.
    /// </summary>
    public void Attack4CallBack()
    {
        if (warning)
        {
            LevelManager.Instance.enemySpawnPool.Despawn(warning);
        }
        LevelManager.Instance.enemySpawnPool.Spawn("Boss8Skill4", transform.position, Quaternion.identity);
    }

    /// <summary>
    /// 將狀態回到IDEL
    /// </summary>
    public void AttackCallBack()
    {
        // A dead boss keeps its state, so Idle never resumes.
        if (bossAIData.isDead)
            return;

        idleStartTime = Time.time;
        currentAction = Boss_Action_Enum.Idle;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack2, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack4, false);
    }

    private void RandomAttackType()
    {
        // Each entry is equally likely. An unmatched value starts nothing and leaves idleStartTime
        // as it is, so Update rolls again on the next frame.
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
            case 4:
                StartCoroutine(Attack4Yield());
                break;
        }
    }
}
