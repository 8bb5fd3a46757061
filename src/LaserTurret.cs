/*
 * Turret that switches its laser child on when the player comes within the enter distance and off
 * beyond the exit distance, and takes damage until its hp reaches zero. Update does nothing once
 * hp is zero, and calls the base Update, which supplies the distance field, only while a current
 * player exists. TakeDamage truncates damage to an int, shows the number and updates the hp bar
 * ratio. At zero it hides the turret, shield, laser and hp bar, disables its box colliders, spawns
 * an explosion and sets isDestroyed.
 */
using UnityEngine;

public class LaserTurret : SceneObjectBase,ITakeDamage
{
    [SerializeField]
    private GameObject laser;
    [SerializeField]
    private GameObject warning;
    public float direction;
    public Animator turretAnimator;
    [SerializeField]
    private GameObject Turret;
    [SerializeField]
    private GameObject Shield;

    protected override void Start()
    {
        base.Start();
        // direction is 1 when the parent's y rotation is exactly 0, and -1 for any other angle,
        // such as 180.
        direction = transform.parent.localEulerAngles.y == 0 ? 1f : -1f;
    }

    protected override void Update()
    {
        if (data.hp == 0)
        {
            return;
        }
        if (PlayerController.curPlayer != null)
        {
            base.Update();
            // With the activeSelf checks, the laser toggles only when a threshold is crossed; with
            // enter 5 and exit 8, it keeps its current state between 5 and 8.
            if (distance <= data.triggerEnterDistance && !laser.activeSelf)
            {
                laser.SetActive(true);
                // Warning reuses an existing warning object instead of adding a second one.
                Warning();
            }
            else if(distance > data.triggerExitDistance && laser.activeSelf)
            {
                laser.SetActive(false);
            }
        }
    }

    private void Warning()
    {
        if (warning == null)
        {
            warning = NGUITools.AddChild(LevelManager.uiroot, Resources.Load<GameObject>("New/InGameUI/Warning"));
        }
    }

    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
    {
        if(data.hp == 0)
        {
            return;
        }
        // Truncation turns 7.9 into 7 for the shown number and the subtraction, but the kill check
        // below uses the untruncated value, so hp 7 with damage 7.9 still drops hp to zero.
        int _finalDamage = (int)damage;
        StartCoroutine(Hurt());
        FontCreate.Instance.ShowNumber(_finalDamage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        if (data.hp - damage <= 0)
        {
            if (data.hp != 0)
            {
                data.hp = 0;
            }
            else
            {
                data.hp -= _finalDamage;
            }
        }
        else
        {
            data.hp -= _finalDamage;
        }
        // Multiplying by 1f keeps the ratio from being integer division: hp 30 of maxHp 120 gives
        // 0.25.
        hpBar.UpdateHp(1f*data.hp/data.maxHp);
        if (data.hp <= 0)
        {
            data.hp = 0;
            hpBar.gameObject.SetActive(false);
            Turret.SetActive(false);
            Shield.SetActive(false);
            laser.SetActive(false);
            BoxCollider[] colliders = GetComponents<BoxCollider>();
            foreach(BoxCollider c in colliders)
            {
                c.enabled = false;
            }
            GameObject _effect = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("New/Effect/InGame/Effect_TurretExplosion"));
            _effect.transform.localPosition = Vector3.up * 0.82f;
            isDestroyed = true;
        }
    }
}
