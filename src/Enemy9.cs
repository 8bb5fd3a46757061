/*
 * Runs one ground enemy through a state machine held in enemyAI, and Build picks its starting
 * behaviour from enemySpeicalAIType. Type 1 patrols. Type 2 jumps back to its spawn point and then
 * waits. Types 3 to 6 hang kinematic on a pooled Rope. Update returns early outside a running,
 * unpaused game or once the enemy is dead, then acts on the current state. Animation callbacks
 * move the enemy on by starting TweenPosition moves and calling SetNormalState. Follow writes
 * jumpForce and lastTopTransform, which JumpCallBack later reads and clears.
 */
using UnityEngine;
using DigitalOpus.MB.Core;

public class Enemy9 : EnemyGroundAI
{
    /// <summary>
    /// 是否为特殊种类二得出生阶段
    /// </summary>
    private bool specialType2Spawn;
    /// <summary>
    /// Offsets added to the enemy's position to place the rope: index 0 for type 3, index 1 for
    /// types 4 and 5, index 2 for type 6. At least three entries are needed when type 6 is used.
    /// </summary>
    [SerializeField]
    private Transform[] ropePos;

    /// <summary>
    /// 上绳子的敌人是朝左还是右走绳子
    /// </summary>
    private bool ropeDownDirectionIsRight;
    /// <summary>
    /// Platform above that lost the 40% roll in Follow. It is skipped until JumpCallBack resets
    /// this to null.
    /// </summary>
    private Transform lastTopTransform;

    /// <summary>
    /// Countdown for the wait state, and only the wait branch of Update decrements it. Follow sets
    /// it to 0.1 before a jump, and JumpFinishCallBack sets it to 0.15 after the type-2 jump.
    /// </summary>
    float waitToJumpTime = 0.5f;

    public override void Build()
    {
        base.Build();

        m_Target = PlayerController.curPlayer.gameObject;
        // Reset on every build; a leftover true would make JumpCallBack tween a later ordinary
        // jump to spawnPoint.
        specialType2Spawn = false;

        switch (enemySpeicalAIType)
        {
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1:
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2:
                // Type 2 starts with isSpawn set and its hp bar hidden, in the special state,
                // which Update leaves idle. It turns to 180 degrees and jumps, and the jump
                // callbacks carry it back to spawnPoint and then into the wait state.
                isSpawn = true;

                this.m_EnemyAIData.hpBar.gameObject.SetActive(false);

                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
                this.specialType2Spawn = true;

                this.transform.eulerAngles = Vector3.up * 180;
                this.Jump();
                break;
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4:
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5:
            case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType6:
                isSpawn = true;
                this.m_EnemyAIData.hpBar.gameObject.SetActive(false);
                enemyAI = Enemy_GROUND_AI.enemy_ground_speical;

                // Rope climbers are kinematic and gravity-free so they stay where the rope holds
                // them; the finish handler of Spawn's tween turns physics back on.
                MDirection = Enemy_Direction.enemy_dir_left;
                MRigidbody.useGravity = false;
                MRigidbody.isKinematic = true;

                //生成攀绳子
                var ropeT = LevelManager.Instance.enemySpawnPool.Spawn("Rope");
                switch (enemySpeicalAIType)
                {
                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3:
                        this.transform.eulerAngles = Vector3.up * -90;
                        ropeT.transform.position = this.transform.position + this.ropePos[0].localPosition;
                        ropeT.GetComponent<Rope>().Build(Rope.RopeDownType.RopeDownType1, this);
                        break;

                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType4:
                        // Faces +90 when the spawn point lies to the right, otherwise -90. The
                        // same test picks the rope type and ropeDownDirectionIsRight: for example,
                        // spawn x 5 against enemy x 2 gives 90, RopeDownType2 and true.
                        this.transform.eulerAngles = spawnPoint.position.x > this.transform.position.x ? Vector3.up * 90 : Vector3.up * -90;
                        ropeT.transform.position = this.transform.position + this.ropePos[1].localPosition;
                        ropeT.GetComponent<Rope>().Build(spawnPoint.position.x > this.transform.position.x ? Rope.RopeDownType.RopeDownType2 : Rope.RopeDownType.RopeDownType3, this);
                        this.ropeDownDirectionIsRight = spawnPoint.position.x > this.transform.position.x;
                        break;

                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5:
                        // Same side test as type 4, choosing RopeDownType4 or RopeDownType5;
                        // ShowUpBeginCallBack skips its sideways slide for this type.
                        this.transform.eulerAngles = spawnPoint.position.x > this.transform.position.x ? Vector3.up * 90 : Vector3.up * -90;
                        ropeT.transform.position = this.transform.position + this.ropePos[1].localPosition;
                        ropeT.GetComponent<Rope>().Build(spawnPoint.position.x > this.transform.position.x ? Rope.RopeDownType.RopeDownType4 : Rope.RopeDownType.RopeDownType5, this);
                        this.ropeDownDirectionIsRight = spawnPoint.position.x > this.transform.position.x;
                        break;

                    case Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType6:
                        this.transform.eulerAngles = Vector3.up * 180;
                        ropeT.transform.position = this.transform.position + this.ropePos[2].localPosition;
                        ropeT.GetComponent<Rope>().Build(Rope.RopeDownType.RopeDownType6, this);
                        break;
                }
                break;
        }
    }

    protected override void Update()
    {
        // Nothing runs here, base.Update included, before the game begins or after it ends, so
        // skipFindTargetTime and waitToJumpTime also freeze while paused, reviving or waiting.
        if (!LevelManager.gameIsBegin || LevelManager.gameIsOver)
        {
            return;
        }

        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause || LevelManager.Instance.GameState == Game_State_Enum.S_Revice || LevelManager.Instance.GameState == Game_State_Enum.S_Waiting)
        {
            return;
        }

        if (m_EnemyAIData.isDead)
        {
            return;
        }

        base.Update();

        // Normal patrols every frame and searches for the player only after skipFindTargetTime has
        // run down to zero.
        if (enemyAI == Enemy_GROUND_AI.enemy_ground_normal)
        {
            Patrol();

            if (skipFindTargetTime > 0f)
            {
                skipFindTargetTime -= Time.deltaTime;
                return;
            }

            FindTarget();
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_target)
        {
            FindTarget();

            // While skipTargetState is set the state is left as it is; otherwise a missing target
            // or a dead player drops back to normal.
            if (!skipTargetState)
            {
                if (m_Target == null || PlayerController.curPlayer.isDead)
                {
                    SetNormalState();
                    return;
                }
                Follow();
            }
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_attack)
        {
            FindTarget();

            if (!skipTargetState)
            {
                if (m_Target == null || PlayerController.curPlayer.isDead)
                {
                    SetNormalState();
                    return;
                }
                Attack();
            }
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_idle)
        {
            // Idle wakes into normal only once a target exists and the player is alive.
            FindTarget();
            if (m_Target != null && !PlayerController.curPlayer.isDead)
            {
                enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
            }
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_speical)
        {

        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_spawn)
        {
            // Spawn switches straight to the special state, so it runs for a single frame per
            // entry into the spawn state.
            Spawn();
        }
        else if (enemyAI == Enemy_GROUND_AI.enemy_ground_wait)
        {
            // Ends the type-2 entrance: once 0.15 s have passed the enemy faces the target, shows
            // its hp bar and patrols. The countdown only runs while positive, so the finishing
            // block runs once.
            if (waitToJumpTime > 0f)
            {
                waitToJumpTime -= Time.deltaTime;
                if (waitToJumpTime <= 0f)
                {
                    isSpawn = false;
                    this.CheckDirection();
                    this.RotateLookAtTarget();
                    this.m_EnemyAIData.hpBar.gameObject.SetActive(true);
                    SetNormalState();
                }
            }
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        this.CheckRayToAbove();
    }

    protected override void Follow()
    {
        // Both the overall distance and the horizontal distance must be within AttackDistance
        // before the enemy attacks.
        if (m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance && m_EnemyAIData.distanceX <= m_EnemyAIData.Data.AttackDistance)
        {
            SetAttackState();
            return;
        }

        // The direction enum, cast to int, scales the movement speed passed to HorizonalForce.
        HorizonalForce(m_EnemyAIData.Data.MovementSpeed * (int)(MDirection));

        if (MDirection == Enemy_Direction.enemy_dir_left && m_ColliderLeft && leftSceneObject.GetComponent<BoxCollider>() || MDirection == Enemy_Direction.enemy_dir_right && m_ColliderRight && rightSceneObject.GetComponent<BoxCollider>())
        {
            // Height to clear the blocking box is obstacle y plus collider bounds height minus own
            // y; for example, an obstacle at 1 with box height 2 and the enemy at 0.5 gives 2.5.
            jumpForce = (MDirection == Enemy_Direction.enemy_dir_left ? leftSceneObject.position.y + leftSceneObject.GetComponent<BoxCollider>().bounds.size.y - transform.position.y : rightSceneObject.position.y + rightSceneObject.GetComponent<BoxCollider>().bounds.size.y - transform.position.y);
            waitToJumpTime = 0.1f;
            enemyAI = Enemy_GROUND_AI.enemy_ground_jump;
            return;
        }

        // A platform above is jumped onto 40% of the time. On a miss it is remembered, so that
        // platform is not rolled again until the next jump clears lastTopTransform.
        if (m_ColliderAbove && tempTop.Contains("budingtou") && lastTopTransform != tempTopTransform)
        {
            if (Random.Range(1, 11) <= 4)//40%
            {
                // Height uses the collider's local size scaled by lossyScale.y; for example, a top
                // at y 3 with size 0.5 and scale 2, and the enemy at 1, gives 3.
                jumpForce = tempTopTransform.position.y + tempTopTransform.GetComponent<BoxCollider>().size.y * tempTopTransform.lossyScale.y - transform.position.y;
                waitToJumpTime = 0.1f;
                enemyAI = Enemy_GROUND_AI.enemy_ground_jump;
            }
            else
            {
                lastTopTransform = tempTopTransform;
            }
        }
    }

    protected override void Attack()
    {
        // Fires once per entry: it spawns the bullet at the enemy and switches to special at once,
        // so Update won't repeat it. AttackFinishCallBack returns to normal.
        this.CheckDirection();
        this.RotateLookAtTarget();

        GameAudioManager.PlayBGM(m_EnemyAIData.m_AttackAudio);
        MAnimator.SetTrigger(ani_Attack1);
        LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Bullet).transform.position = this.transform.position;
        this.enemyAI = Enemy_GROUND_AI.enemy_ground_speical;
    }

    public override void AttackFinishCallBack()
    {
        SetNormalState();
    }

    public override void AttackCallBack()
    {
        // Damage lands at the animation event only if the player is still within AttackDistance
        // and not invincible. The explosion is scattered up to 0.1 around the player's center.
        if (m_Target != null && m_EnemyAIData.distance <= m_EnemyAIData.Data.AttackDistance)
        {
            if (!PlayerController.curPlayer.invincible)
            {
                PlayerController.curPlayer.TakeDamage(m_EnemyAIData.Data.AttackDamage, DAMAGE_TYPE_ENUM.damage_type_normal);
                LevelManager.Instance.enemySpawnPool.Spawn(m_EnemyAIData.m_Explosion).position = PlayerController.curPlayer.center.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0);
            }
        }
    }

    protected override void Spawn()
    {
        // Set to special first so Update calls Spawn only once. The 1.5 s tween moves the enemy to
        // spawnPoint, and its finish handler restores physics and removes the tween component.
        this.enemyAI = Enemy_GROUND_AI.enemy_ground_speical;

        MAnimator.SetTrigger(enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3 ? ani_Showup1 : ani_Showup2);
        TweenPosition tp = UITweener.Begin<TweenPosition>(this.gameObject, 1.5f, 0);
        tp.from = transform.position;
        tp.to = spawnPoint.transform.position;
        tp.onFinished.Add(new EventDelegate(() =>
            {
                MAnimator.SetTrigger(ani_ShowupDone);
                this.MRigidbody.useGravity = true;
                this.MRigidbody.isKinematic = false;
                Destroy(tp);
            }));
    }

    public override void ShowUpBeginCallBack()
    {
        // Types 5 and 8 get no sideways move. Others slide 2 units in 0.6 s by
        // ropeDownDirectionIsRight, which Build sets only for types 4 and 5.
        if (enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType5 && enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType8)
        {
            TweenPosition tp = UITweener.Begin<TweenPosition>(this.gameObject, 0.6f, 0);
            tp.from = transform.position;
            tp.to = ropeDownDirectionIsRight ? transform.position + Vector3.right * 2f : transform.position - Vector3.right * 2f;
            tp.onFinished.Add(new EventDelegate(() =>
                {
                    Destroy(tp);
                }));
        }
    }

    public override void ShowUpFinishCallBack()
    {
        // Ends the rope entrance by clearing isSpawn, showing the hp bar, facing the target and
        // returning to normal.
        isSpawn = false;
        this.m_EnemyAIData.hpBar.gameObject.SetActive(true);
        this.CheckDirection();
        this.RotateLookAtTarget();
        SetNormalState();
    }

    public override void JumpCallBack()
    {
        TweenPosition tp;

        //如果特殊种类二，跳回初始点
        if(this.specialType2Spawn)
        {
            tp = UITweener.Begin<TweenPosition>(this.gameObject, 0.75f, 0);
            tp.from = transform.position;
            tp.to = spawnPoint.transform.position;
        }
        else
        {
            // An ordinary jump moves 0.75 in the facing direction and jumpForce plus 0.1 upward
            // over 0.325 s.
            tp = UITweener.Begin<TweenPosition>(this.gameObject, 0.325f, 0);
            tp.from = transform.position;
            tp.to = transform.position + new Vector3(MDirection == Enemy_Direction.enemy_dir_left ? -0.75f : 0.75f, jumpForce + 0.1f, 0);
        }

        tp.onFinished.Add(new EventDelegate(() =>
            {
                Destroy(tp);
            }));

        // Clearing lastTopTransform lets any platform above be rolled again after a jump.
        lastTopTransform = null;
    }

    public override void JumpFinishCallBack()
    {
        if (this.specialType2Spawn)
        {
            // Cleared here so that only the first jump returns to the spawn point.
            this.specialType2Spawn = false;

            //停止 0.15秒
            this.waitToJumpTime = 0.15f;
            this.enemyAI = Enemy_GROUND_AI.enemy_ground_wait;
        }
        else
        {
            SetNormalState();
        }
    }

    protected override void SetNormalState()
    {
        enemyAI = Enemy_GROUND_AI.enemy_ground_normal;
    }
}
