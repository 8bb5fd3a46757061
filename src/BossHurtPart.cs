/*
 * Links a damageable part to its boss by fetching ITakeDamage from the assigned BossAIData's
 * GameObject at Start.
 */
using UnityEngine;

public class BossHurtPart : MonoBehaviour
{
    public BossAIData bossAIData;
    public ITakeDamage takeDamage;

    void Start()
    {
        takeDamage = bossAIData.GetComponent<ITakeDamage>();
    }
}
