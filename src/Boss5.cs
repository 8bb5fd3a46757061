/*
 * Runs a boss that plays a tweened entrance after one second and then, each time its idle time
 * runs out, picks one of four attacks at random. Each attack coroutine faces the boss toward the
 * player, sets animator flags and a trigger, and spawns an area warning. After a fixed wait it
 * calls AttackCallBack to clear the flags and return to idle. The hit objects are spawned by the
 * public AttackNCallBack methods, which nothing in this class calls. Those methods read the
 * currentSide and laserPosition chosen during wind-up. skill2 is kept so OnDie can return it to
 * the pool.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Boss5 : BossAIBase
{
    /// <summary>
    /// The side values are -1 and 1 so they can be cast to int as a sign, as Attack3CallBack does
    /// for its x scale.
    /// </summary>
    public enum Boss_Side_Enum
    {
        Nothing = 0,
        Boss_Side_Left = -1,
        Boss_Side_Right = 1
    }

    public enum Laser_Position_Enum
    {
        Nothing = 0,
        Laser_Position_Left = 1,
        Laser_Position_Middle = 2,
        Laser_Position_Right = 3
    }

    [SerializeField]
    protected Boss_Side_Enum currentSide;
    [SerializeField]
    protected Laser_Position_Enum laserPosition;
    [SerializeField]
    private TweenPosition boss5Tp;

    public List<Transform> skill1pos;
    public List<Transform> skillWarning1pos;
    private Transform skill2;
    public Transform skill2pos;
    public Transform skillWarning3pos;
    public List<Transform> skill4pos;

    /// <summary>
    /// End point of the entrance tween, set as boss5Tp.to in OnInit.
    /// </summary>
    private Vector3 storyTPPos = new Vector3(96.52f, -11.94f, 4.61f);

    /// <summary>
    /// Stays false until ShowUpCallBack runs, so Update makes no attack choice during the entrance.
    /// </summary>
    private bool isReady;

    protected override void OnInit()
    {
        // These numbers match the cases in RandomAttackType. Repeating a number would make that
        // attack more likely, and a number with no case picks nothing on that frame.
        attackTypeList = new List<int> { 1, 2, 3, 4 };
        StartCoroutine(ShowUp());
        currentSide = Boss_Side_Enum.Boss_Side_Left;
        // The tween runs from the spawn position to storyTPPos; ShowUp plays it after a one-second
        // delay.
        boss5Tp.from = transform.position;
        boss5Tp.to = storyTPPos;
    }

    void Update()
    {
        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause)
            return;

        if (bossAIData.isDead)
            return;

        if (!isReady)
            return;

        stateInfo = bossControll.MAnimator.GetCurrentAnimatorStateInfo(0);

        RandomAttackType();
    }

    IEnumerator ShowUp()
    {
        yield return new WaitForSeconds(1);
        bossControll.MAnimator.SetTrigger("showup");
        boss5Tp.PlayForward();
    }

    /// <summary>
    /// Ends the entrance and starts the idle timer from now, so the first attack comes only after a
    /// full idleTime.
    /// </summary>
    public void ShowUpCallBack()
    {
        isReady = true;
        idleStartTime = Time.time;
    }

    public void ShowUpCallBack1()
    {
        LevelManager.Instance.enemySpawnPool.Spawn("Boss5ShowUp1").position = transform.position;
    }

    public void ShowUpCallBack2()
    {
        LevelManager.Instance.enemySpawnPool.Spawn("Boss5ShowUp2").position = transform.position;
    }

    protected override IEnumerator Attack1Yield()
    {
        MirrorBoss();
        currentAction = Boss_Action_Enum.Attack1;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, true);

        Transform warning = LevelManager.Instance.enemySpawnPool.Spawn("BossSkillAreaWarning");
        // A player more than 2 units to either side gets the side laser (trigger suffix _1 for
        // left, _3 for right); within 2 units gets the middle one. For example, with the boss at
        // x=0 and the player at x=-3, the laser is Left and the warning goes to
        // skillWarning1pos[0].
        if (Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x) > 2)
        {
            laserPosition = PlayerController.curPlayer.transform.position.x < transform.position.x ? Laser_Position_Enum.Laser_Position_Left : Laser_Position_Enum.Laser_Position_Right;
            bossControll.MAnimator.SetTrigger(bossControll.ani_Attack1 + (PlayerController.curPlayer.transform.position.x < transform.position.x ? "_1" : "_3"));
            warning.position = skillWarning1pos[laserPosition == Laser_Position_Enum.Laser_Position_Left ? 0 : 2].position;
        }
        else
        {
            laserPosition = Laser_Position_Enum.Laser_Position_Middle;
            bossControll.MAnimator.SetTrigger(bossControll.ani_Attack1 + "_2");
            warning.position = skillWarning1pos[1].position;
        }
        warning.localScale = new Vector3(1, 4, 1);

        // The coroutine returns to idle after a fixed 1.5 s; the beams themselves come from
        // Attack1CallBack.
        yield return new WaitForSeconds(1.5f);
        AttackCallBack();
    }

    /// <summary>
    /// Spawns two beams that follow skill1pos 0 and 1 each frame, then tilts them by the
    /// laserPosition chosen in Attack1Yield. If laserPosition is Nothing, no case matches and their
    /// rotation is left as it was.
    /// </summary>
    public void Attack1CallBack()
    {
        Transform beam1 = LevelManager.Instance.enemySpawnPool.Spawn("Boss5Skill1");
        beam1.GetComponent<Boss5Skill1>().Build(this, 0);

        Transform beam2 = LevelManager.Instance.enemySpawnPool.Spawn("Boss5Skill1");
        beam2.GetComponent<Boss5Skill1>().Build(this, 1);

        switch (laserPosition)
        {
            case Laser_Position_Enum.Laser_Position_Left:
                beam1.transform.localEulerAngles = Vector3.forward * 75;
                beam2.transform.localEulerAngles = Vector3.forward * 57;
                break;
            case Laser_Position_Enum.Laser_Position_Middle:
                beam1.transform.localEulerAngles = Vector3.forward * 100;
                beam2.transform.localEulerAngles = Vector3.forward * 78;
                break;
            case Laser_Position_Enum.Laser_Position_Right:
                beam1.transform.localEulerAngles = new Vector3(0, 11, 120);
                beam2.transform.localEulerAngles = new Vector3(0, 52, 105);
                break;
        }
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, false);
    }

    protected override IEnumerator Attack2Yield()
    {
        currentAction = Boss_Action_Enum.Attack2;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack2, true);
        yield return new WaitForSeconds(2);
        AttackCallBack();
    }
    
    public void Attack2CallBack()
    {
        // Spawns the skill2 object at boss position minus (14, -6.5, -1), which is x-14, y+6.5,
        // z+1, and slides it over 1 s to x-6.3 at the same height. With the boss at the origin it
        // goes from (-14, 6.5, 1) to (-6.3, 6.5, 1).
        skill2 = LevelManager.Instance.enemySpawnPool.Spawn("Boss5Skill2");
        // While it is under the pool, the slide doesn't move with the boss; the finish handler
        // reparents it to skill2pos only after the tween ends.
        skill2.parent = LevelManager.Instance.enemySpawnPool.transform;
        // Begin gets or adds a one-second TweenPosition. The finish handler destroys it, so the
        // next use starts with a fresh tween.
        TweenPosition tp = UITweener.Begin<TweenPosition>(skill2.gameObject, 1f);
        skill2.position = transform.position - new Vector3(14f, -6.5f, -1f);
        tp.from = skill2.position;
        tp.to = transform.position - new Vector3(6.3f, -6.5f, -1f);
        tp.AddOnFinished(new EventDelegate(delegate { skill2.parent = skill2pos; Destroy(tp); }));
    }

    protected override IEnumerator Attack3Yield()
    {
        MirrorBoss();
        currentAction = Boss_Action_Enum.Attack3;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, true);
        // The trigger suffix is _1 when the side is Left and _2 when it is Right; MirrorBoss has
        // just set that side.
        bossControll.MAnimator.SetTrigger(bossControll.ani_Attack3 + (currentSide == Boss_Side_Enum.Boss_Side_Left ? "_1" : "_2"));

        Transform warning = LevelManager.Instance.enemySpawnPool.Spawn("BossSkillAreaWarning");
        warning.position = skillWarning3pos.position;
        warning.localScale = new Vector3(6.75f, 2.3f, 1);

        yield return new WaitForSeconds(3);
        AttackCallBack();
    }

    public void Attack3CallBack()
    {
        Transform skill3 = LevelManager.Instance.enemySpawnPool.Spawn("Boss5Skill3");
        skill3.position = transform.position;
        // Casting the side gives -1 or 1, so the x scale is 1 when the player is to the left and
        // -1 when the player is to the right.
        skill3.transform.localScale = new Vector3(-(int)currentSide, 1, 1);
    }

    protected override IEnumerator Attack4Yield()
    {
        MirrorBoss();
        currentAction = Boss_Action_Enum.Attack4;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack4, true);
        bossControll.MAnimator.SetTrigger(bossControll.ani_Attack4 + (currentSide == Boss_Side_Enum.Boss_Side_Left ? "_1" : "_2"));

        Transform warning = LevelManager.Instance.enemySpawnPool.Spawn("BossSkillAreaWarning");
        // The warning and Attack4CallBack use the same skill4pos slot, 0 for left and 1 for right.
        // The hit lands where warned as long as currentSide is unchanged, and only MirrorBoss
        // changes it.
        warning.position = skill4pos[currentSide == Boss_Side_Enum.Boss_Side_Left ? 0 : 1].position;
        warning.localScale = new Vector3(2.65f, 2.3f, 1);

        yield return new WaitForSeconds(2);
        AttackCallBack();
    }

    public void Attack4CallBack()
    {
        Transform skill4 = LevelManager.Instance.enemySpawnPool.Spawn("Boss5Skill4");
        skill4.position = skill4pos[currentSide == Boss_Side_Enum.Boss_Side_Left ? 0 : 1].position;
    }

    /// <summary>
    /// Clears every attack flag and the move speed and restarts the idle timer, so RandomAttackType
    /// waits a full idleTime before the next pick.
    /// </summary>
    public void AttackCallBack()
    {
        idleStartTime = Time.time;
        currentAction = Boss_Action_Enum.Idle;
        bossControll.MAnimator.SetBool(bossControll.ani_Attack1, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack2, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack3, false);
        bossControll.MAnimator.SetBool(bossControll.ani_Attack4, false);
        bossControll.MAnimator.SetFloat(bossControll.ani_MoveSpeed, 0f);
        TurnAround();
    }

    void RandomAttackType()
    {
        // Each attack coroutine sets currentAction away from Idle before its first yield, so only
        // one attack starts per idle period.
        if (currentAction == Boss_Action_Enum.Idle && Time.time - idleStartTime >= idleTime)
        {
            // Integer Random.Range excludes the upper bound, so the index spans 0 to Count-1.
            switch (attackTypeList[Random.Range(0, attackTypeList.Count)])
            {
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
                default:
                    break;
            }
        }
    }

    void MirrorBoss()
    {
        // A player at exactly the boss's x counts as being on the right.
        currentSide = PlayerController.curPlayer.transform.position.x >= transform.position.x ? Boss_Side_Enum.Boss_Side_Right : Boss_Side_Enum.Boss_Side_Left;
    }

    /// <summary>
    /// skill2 may still be a child of skill2pos, so it is moved back under the pool before Despawn.
    /// Setting it to null makes a second OnDie skip this step.
    /// </summary>
    protected override void OnDie()
    {
        if (skill2 != null)
        {
            skill2.parent = LevelManager.Instance.enemySpawnPool.transform;
            LevelManager.Instance.enemySpawnPool.Despawn(skill2);
            skill2 = null;
        }
        base.OnDie();
    }
}
