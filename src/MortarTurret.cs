/*
 * Runs a mortar turret that, while the player is within trigger distance, fires volleys of three
 * MortarBullet children from shootPosition and then waits out a cooldown before the next volley.
 * Build reads the facing, the per-shot bullet values, the cooldown and the explosion radius from
 * string properties, and puts the turret in Idle. Update then cycles Idle, Fire and CoolDown each
 * frame, spacing shots by perBulletCDTime. TakeDamage lowers hp; once hp reaches zero it hides the
 * turret, disables its box colliders and spawns an explosion, and from then on both Update and
 * TakeDamage return at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class MortarTurret : SceneObjectBase, ITakeDamage
{
    /// <summary>
    /// Shots left in the current volley. It is reset to 3 at the start of each volley, and after
    /// each decrement it is also the index into bulletPos.
    /// </summary>
    [SerializeField] private int bulletCount = 3;

    enum ActionState
    {
        None,
        Idle,
        Fire,
        CoolDown,
    }

    [SerializeField] private GameObject shootPosition;
    [SerializeField] private ActionState currentActionState;
    [SerializeField] private float perBulletCDTime = 0.25f; //每颗子弹的发射cd
    /// <summary>
    /// Time of the last shot. A value of 0 means no shot has been fired yet in this volley, so the
    /// first shot goes out without waiting.
    /// </summary>
    [SerializeField] private float damageStartTime;
    [SerializeField] private float CDTime = 0.5f; //每次发射完子弹的cd
    [SerializeField] private float cdStartTime;
    [SerializeField] private List<int> bulletPos;
    [SerializeField] private float explosionRadius;
    public Animator turretAnimator;

    [SerializeField]
    private GameObject Turret;
    [SerializeField]
    private GameObject Shield;

    public override void Build(params string[] properties)
    {
        curDirection = properties[0].Equals("L") ? SceneObject_Direction.Left : SceneObject_Direction.Right;
        // properties[1] is a comma list of one to three ints, expanded to exactly three entries so
        // every shot of a volley has a value: "5" becomes [5,5,5] and "5,8" becomes [5,8,5].
        // Entries past the third are ignored.
        string[] arr = properties[1].Split(',');
        if (arr.Length == 1)
        {
            bulletPos = new List<int>
            {
                int.Parse(arr[0]),
                int.Parse(arr[0]),
                int.Parse(arr[0])
            };
        }
        else if (arr.Length == 2)
        {
            bulletPos = new List<int>
            {
                int.Parse(arr[0]),
                int.Parse(arr[1]),
                int.Parse(arr[0])
            };
        }
        else
        {
            bulletPos = new List<int>
            {
                int.Parse(arr[0]),
                int.Parse(arr[1]),
                int.Parse(arr[2])
            };
        }

        // Invariant culture makes a value like "0.5" parse the same on every device locale.
        CDTime = float.Parse(properties[2], CultureInfo.InvariantCulture);
        explosionRadius = float.Parse(properties[3], CultureInfo.InvariantCulture);
        currentActionState = ActionState.Idle;
        // A left-facing turret keeps the default rotation and a right-facing one turns 180 degrees
        // about Y; the hp display gets +90 or -90 degrees about Y to match.
        transform.localEulerAngles =
            curDirection == SceneObject_Direction.Left ? Vector3.zero : Vector3.up * 180;
        hpPos.transform.localEulerAngles =
            curDirection == SceneObject_Direction.Left ? (Vector3.up * 90) : (Vector3.up * -90);
    }

    protected override void Update()
    {
        if (data.hp == 0)
        {
            return;
        }

        if (PlayerController.curPlayer != null)
        {
            // base.Update runs before distance is read below.
            base.Update();
            // Out of range the state is left unchanged, so a volley in progress pauses and then
            // resumes when the player comes back.
            if (distance <= data.triggerEnterDistance)
            {
                switch (currentActionState)
                {
                    case ActionState.Idle:
                        // Entering Fire resets the volley. The first shot goes out on the next
                        // frame because damageStartTime is 0.
                        currentActionState = ActionState.Fire;
                        damageStartTime = 0;
                        bulletCount = 3;
                        turretAnimator.SetTrigger("attack");
                        break;
                    case ActionState.Fire:
                        if (damageStartTime == 0 || Time.time - damageStartTime >= perBulletCDTime)
                        {
                            damageStartTime = Time.time;
                            turretAnimator.SetTrigger("attack");
                            MortarBullet bullet = shootPosition.AddChild(Resources.Load<GameObject>("New/SceneObject/MortarBullet"))
                                .GetComponent<MortarBullet>();
                            // bulletCount is decremented before it is used as an index, so a
                            // volley uses bulletPos[2], then [1], then [0]; with "5,8" that gives
                            // 5, 8, 5.
                            bulletCount--;
                            bullet.Build(this.GetComponent<MortarTurret>(), bulletPos[bulletCount],explosionRadius);
                            // After the third shot the turret waits CDTime seconds, for example
                            // 0.5, before returning to Idle and starting a new volley.
                            if (bulletCount == 0)
                            {
                                currentActionState = ActionState.CoolDown;
                                cdStartTime = Time.time;
                            }
                        }

                        break;
                    case ActionState.CoolDown:
                        if (Time.time - cdStartTime >= CDTime)
                        {
                            currentActionState = ActionState.Idle;
                        }

                        break;
                }
            }
        }
        else
        {
            // With no player the counters reset, but the action state is kept.
            damageStartTime = 0;
            bulletCount = 3;
        }
    }

    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
    {
        if (data.hp == 0)
        {
            return;
        }

        // Damage is truncated toward zero, so 12.9 becomes 12.
        int damageValue = (int)damage;
        StartCoroutine(Hurt());
        FontCreate.Instance.ShowNumber(damageValue, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        // A lethal hit clamps hp to 0 instead of letting it go negative; for example, hp 30 taking
        // 45 damage ends at 0.
        if (data.hp - damageValue <= 0)
        {
            if (data.hp != 0)
            {
                data.hp = 0;
            }
            else
            {
                data.hp -= damageValue;
            }
        }
        else
        {
            data.hp -= damageValue;
        }

        // The bar receives the remaining fraction; for example, 30 hp of 120 gives 0.25.
        hpBar.UpdateHp((float)data.hp / data.maxHp);
        if (data.hp <= 0)
        {
            data.hp = 0;
            hpBar.gameObject.SetActive(false);
            Turret.SetActive(false);
            Shield.SetActive(false);
            // Disabling every BoxCollider on this object stops any further hits and contacts.
            foreach (var item in GetComponents<BoxCollider>())
            {
                item.enabled = false;
            }
            GameObject effect = gameObject.AddChild(
                Resources.Load<GameObject>("New/Effect/InGame/Effect_TurretExplosion"));
            effect.transform.localPosition = Vector3.up * 0.82f;
            isDestroyed = true;
        }
    }
}
