/*
 * Turret that fires fans of bullets at a nearby player and can be destroyed. Build reads its
 * direction, wave width, volley count, bullet speed and two delays from strings. While the player
 * is in range, Update cycles through Idle, Fire and CoolDown. TakeDamage lowers the shared
 * data.hp, and both methods treat zero as dead.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class SpreadTurret : SceneObjectBase,ITakeDamage
{
    private enum ActionState 
    {
        None,
        Idle,
        Fire,
        CoolDown,
    }

    [SerializeField]
    private ActionState currentActionState;
    [SerializeField]
    private float perBulletCDTime = 0.25f;
    [SerializeField]
    private float CDTime = 0.5f;
    [SerializeField]
    private int maxBulletCount = 3;
    private int bulletCount = 3;
    [SerializeField]
    private int perWaveBulletCount = 3;
    [SerializeField]
    private float bulletSpeed;
    [SerializeField]
    private float damageStartTime;
    [SerializeField]
    private float cdStartTime;
    [SerializeField]
    private Animator turretAnimator;
    [SerializeField]
    private GameObject Turret;
    [SerializeField]
    private GameObject Shield;
    [SerializeField]
    private List<GameObject> bulletsRoot;

    public override void Build(params string[] properties)
    {
        // Any value other than "L" means Right. The order is direction, wave width, volleys,
        // bullet tween length, gap between volleys, cooldown.
        curDirection=properties[0].Equals("L")? SceneObject_Direction.Left : SceneObject_Direction.Right;
        perWaveBulletCount = int.Parse(properties[1]);
        maxBulletCount = int.Parse(properties[2]);
        bulletSpeed = float.Parse(properties[3], CultureInfo.InvariantCulture);
        perBulletCDTime = float.Parse(properties[4], CultureInfo.InvariantCulture);
        CDTime = float.Parse(properties[5], CultureInfo.InvariantCulture);
        currentActionState = ActionState.Idle;
        // Left keeps the prefab rotation and Right turns it 180 degrees about y; the hp anchor
        // gets the opposite turn.
        transform.localEulerAngles = curDirection == SceneObject_Direction.Left ? Vector3.zero : Vector3.up * 180;
        hpPos.transform.localEulerAngles = curDirection == SceneObject_Direction.Left ? Vector3.up * 180 : Vector3.zero;
    }

    protected override void Update()
    {
        // Zero hp stops all firing; TakeDamage clamps hp to 0 on death.
        if (data.hp==0)
        {
            return;
        }
        if (PlayerController.curPlayer != null)
        {
            base.Update();
            // Out of range the state is only paused, so a salvo or cooldown picks up where it
            // stopped when the player returns.
            if (distance <= data.triggerEnterDistance)
            {
                switch (currentActionState)
                {
                    case ActionState.Idle:
                        // A damageStartTime of 0 makes the first Fire frame shoot at once.
                        currentActionState = ActionState.Fire;
                        damageStartTime = 0;
                        bulletCount = maxBulletCount;
                        break;
                    case ActionState.Fire:
                        if (damageStartTime == 0 || Time.time - damageStartTime >= perBulletCDTime)
                        {
                            damageStartTime = Time.time;
                            // A width of 3 skips the outer roots 0 and 4, and any other width uses
                            // all five, so bulletsRoot needs at least five entries.
                            for (int i = 0; i < 5; i++)
                            {
                                if (perWaveBulletCount != 3)
                                {
                                    turretAnimator.SetTrigger("attack");
                                    GameObject spreadBullet = NGUITools.AddChild(bulletsRoot[i], Resources.Load<GameObject>("New/SceneObject/SpreadBullet"));
                                    spreadBullet.GetComponent<SpreadBullet>().Build(GetComponent<SpreadTurret>(),bulletSpeed);
                                }
                                else
                                {
                                    if (i != 0 && i != 4)
                                    {
                                        turretAnimator.SetTrigger("attack");
                                        GameObject spreadBullet = NGUITools.AddChild(bulletsRoot[i], Resources.Load<GameObject>("New/SceneObject/SpreadBullet"));
                                        spreadBullet.GetComponent<SpreadBullet>().Build(GetComponent<SpreadTurret>(),bulletSpeed);
                                    }
                                }
                            }
                            // One pass is one volley: with 3 volleys and a 0.25 gap, shots go at
                            // 0, 0.25 and 0.5 seconds, then cooldown starts.
                            bulletCount--;
                            if (bulletCount==0)
                            {
                                currentActionState = ActionState.CoolDown;
                                cdStartTime = Time.time;
                            }
                        }
                        break;
                    case ActionState.CoolDown:
                        if(Time.time- cdStartTime >= CDTime)
                        {
                            currentActionState = ActionState.Idle;
                        }
                        break;
                }
            }
        }
        else
        {
            // With no player only the volley timer and count reset; the state is kept.
            damageStartTime = 0;
            bulletCount = maxBulletCount;
        }
    }

    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
    {
        if (data.hp == 0)
        {
            return;
        }
        int tempDamage = (int)damage;
        StartCoroutine(Hurt());
        FontCreate.Instance.ShowNumber(tempDamage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        // The check uses the float damage and the subtraction the truncated one: hp 12 hit for
        // 12.8 drops to 0, while hp 13 hit for 12.8 drops to 1.
        if (data.hp - damage <= 0)
        {
            if (data.hp != 0)
            {
                data.hp = 0;
            }
            else
            {
                data.hp -= tempDamage;
            }
        }
        else
        {
            data.hp -= tempDamage;
        }
        // Needs a nonzero maxHp; for example 30 of 120 shows 0.25.
        hpBar.UpdateHp((float)data.hp / data.maxHp);
        if (data.hp <= 0)
        {
            // Death hides the bar, turret and shield, turns off every BoxCollider on this object,
            // adds an explosion 0.82 units up and sets isDestroyed.
            data.hp = 0;
            hpBar.gameObject.SetActive(false);
            Turret.SetActive(false);
            Shield.SetActive(false);
            BoxCollider[] bcs = GetComponents<BoxCollider>();
            foreach (BoxCollider temp in bcs)
            {
                temp.enabled = false;
            }
            GameObject explosionEffect = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("New/Effect/InGame/Effect_TurretExplosion"));
            explosionEffect.transform.localPosition = Vector3.up * 0.82f;
            isDestroyed = true;
        }
    }
}
