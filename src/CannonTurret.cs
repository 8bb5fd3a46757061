/*
 * Drives a destructible turret that fires at the player from one side. Build sets facing, bullet
 * speed and fire interval from level strings. Update runs a small Fire/Wait/Idle state machine
 * while the player is within range and in front. Fire picks an aim and triggers the matching
 * attack animation, and FireCallBack then creates a CannonBullet from the chosen muzzle.
 * TakeDamage lowers hp and, at zero, hides the turret parts, disables its colliders and plays an
 * explosion.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class CannonTurret : SceneObjectBase, ITakeDamage
{
    [SerializeField]
    private ActionState currentActionState;
    private enum ActionState
    {
        None,
        Idle,
        Fire,
        Wait,
    }
    [SerializeField]
    private BulletDirection currentBulletDirection; 
    private enum BulletDirection
    {
        Nothing,
        Normal,
        Up,
        Down
    }
    public float bulletSpeed;
    [SerializeField]
    private float fireTime = 0.5f;
    [SerializeField]
    private float fireStartTime;
    [SerializeField]
    private Animator turretAnimator;
    [SerializeField]
    private List<GameObject> shootPos;
    [SerializeField]
    private GameObject fireEffect;

    [SerializeField]
    private GameObject Turret;
    [SerializeField]
    private GameObject Shield;

    public override void Build(params string[] properties)
    {
        // Any first property other than "L" yields Right; the numbers are parsed with the
        // invariant culture, so "0.5" reads the same under every locale.
        curDirection = properties[0].Equals("L") ? SceneObject_Direction.Left : SceneObject_Direction.Right;
        bulletSpeed = float.Parse(properties[1], CultureInfo.InvariantCulture);
        fireTime = float.Parse(properties[2], CultureInfo.InvariantCulture);

        currentActionState = ActionState.Fire;
        currentBulletDirection = BulletDirection.Normal;

        transform.localEulerAngles = curDirection == SceneObject_Direction.Left ? Vector3.zero : Vector3.up * 180;
        // hpPos is given the opposite local yaw to the body on either facing.
        hpPos.transform.localEulerAngles = curDirection == SceneObject_Direction.Left ? Vector3.up * 180 : Vector3.zero;
    }

    protected override void Update()
    {
        if (data.hp == 0)
        {
            //炮塔死亡，不再发射炮弹
            return;
        }
        if (PlayerController.curPlayer != null)
        {
            // base.Update runs before distance is compared with the trigger distance.
            base.Update();
            if (distance <= data.triggerEnterDistance)
            {
                // A left-facing turret engages only when it is to the right of the player, and a
                // right-facing one only when it is to the left.
                if (((curDirection == SceneObject_Direction.Left && transform.position.x > PlayerController.curPlayer.transform.position.x)
            || (curDirection == SceneObject_Direction.Right && transform.position.x < PlayerController.curPlayer.transform.position.x)))
                {
                    switch (currentActionState)
                    {
                        case ActionState.Fire:
                            {
                                // Recording the fire time here starts the countdown checked in the
                                // Wait branch; with fireTime 0.5 a shot is triggered at most once
                                // every half second.
                                fireStartTime = Time.time;
                                Fire();
                                currentActionState = ActionState.Wait;
                            }
                            break;
                        case ActionState.Idle:
                        case ActionState.Wait:
                            {
                                // Idle and Wait hold until fireTime seconds have passed since the
                                // last Fire, then the next Update fires again.
                                if (Time.time - fireStartTime >= fireTime)
                                {
                                    currentActionState = ActionState.Fire;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Leaving the front arc or the range switches to Idle once, so the idle
                    // trigger is sent only on the change; on return, the Idle branch waits out the
                    // interval before firing.
                    if (currentActionState != ActionState.Idle)
                    {
                        currentActionState = ActionState.Idle;
                        turretAnimator.SetTrigger("idle");
                    }
                }
            }
            else
            {
                if (currentActionState != ActionState.Idle)
                {
                    currentActionState = ActionState.Idle;
                    turretAnimator.SetTrigger("idle");
                }
            }
        }
    }

    public void Fire()
    {
        // Both offsets are absolute, so the angle lies between 0 and 90 degrees: dx 2, dy 0.5
        // gives about 14 degrees and a level shot, while dx 1, dy 1 gives 45 degrees and an up or
        // down shot depending on the player's height.
        float angle = Mathf.Atan2(Mathf.Abs(PlayerController.curPlayer.transform.position.y - transform.position.y), Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x)) * Mathf.Rad2Deg;
        if (angle >= 0 && angle <= 30f)
        {
            currentBulletDirection = BulletDirection.Normal;
        }
        else if (angle > 30f && angle <= 90f)
        {
            currentBulletDirection = PlayerController.curPlayer.transform.position.y > transform.position.y ? BulletDirection.Up : BulletDirection.Down;
        }
        // The trigger name carries the enum value: Normal, Up and Down send attack1, attack2 and
        // attack3.
        turretAnimator.SetTrigger("attack" + (int)currentBulletDirection);
    }

    public void FireCallBack()
    {
        if (data.hp == 0)
        {
            return;
        }
        GameObject cannonBullet = Instantiate(Resources.Load<GameObject>("New/SceneObject/CannonBullet"));
        // Muzzles are indexed by direction minus one, so shootPos holds the Normal, Up and Down
        // points in that order; the direction used is the one Fire last set.
        cannonBullet.transform.position = shootPos[(int)currentBulletDirection - 1].transform.position;
        cannonBullet.transform.eulerAngles = Vector3.up * 90 * (int)curDirection;
        cannonBullet.GetComponent<CannonBullet>().Build(this);
    }

    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
    {
        if (data.hp == 0)
        {
            return;
        }
        int d = (int)damage;
        StartCoroutine(Hurt());
        FontCreate.Instance.ShowNumber(d, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        // The check uses the unrounded damage while the subtraction uses the truncated d; a hit
        // that would take hp to zero or below sets it to exactly zero.
        if (data.hp - damage <= 0)
        {
            if (data.hp != 0)
            {
                data.hp = 0;
            }
            else
            {
                data.hp -= d;
            }
        }
        else
        {
            data.hp -= d;
        }

        hpBar.UpdateHp((float)data.hp / data.maxHp);

        if (data.hp <= 0)
        {
            data.hp = 0;
            hpBar.gameObject.SetActive(false);
            Turret.SetActive(false);
            Shield.SetActive(false);
            fireEffect.SetActive(false);
            // Every BoxCollider on this object is disabled, so none of them still reacts to
            // contact.
            BoxCollider[] boxColliders = GetComponents<BoxCollider>();
            foreach (var item in boxColliders)
            {
                item.enabled = false;
            }//销毁炮台
            GameObject turretExplosionEffect = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("New/Effect/InGame/Effect_TurretExplosion"));
            turretExplosionEffect.transform.localPosition = Vector3.up * 0.66f;
            isDestroyed = true;
        }
    }
}
