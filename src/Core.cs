/*
 * A destructible core that loses hp as it takes damage; at zero it hides its Disruptor child and
 * hp bar, turns off its box colliders and plays an explosion effect.
 */
using UnityEngine;

public class Core : SceneObjectBase, ITakeDamage
{
    [SerializeField]
    private GameObject Disruptor;

    public void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType)
    {
        // Once dead, this guard makes any later hit return at once.
        if (data.hp == 0)
        {
            return;
        }
        int d = (int)damage;
        StartCoroutine(Hurt());
        FontCreate.Instance.ShowNumber(d, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        // Damage is truncated before the check: hp 5 hit for 5.7 loses 5 and lands on exactly
        // zero, which marks the core dead.
        if (data.hp - d <= 0)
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
            Disruptor.SetActive(false);
            BoxCollider[] boxColliders = GetComponents<BoxCollider>();
            foreach (var item in boxColliders)
            {
                item.enabled = false;
            }
            GameObject turretExplosionEffect = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("New/Effect/InGame/Effect_TurretExplosion"));
            turretExplosionEffect.transform.localPosition = Vector3.up * 1.85f;
        }
    }
}
