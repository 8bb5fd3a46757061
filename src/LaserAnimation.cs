/*
 * Links a laser turret's animator and its effect: Fire sets the attack bool, FireEffect spawns the
 * laser effect under effectPos, and Idle clears the bool and destroys the last spawned effect.
 */
using UnityEngine;

public class LaserAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator turretAnimator;
    [SerializeField]
    private GameObject effectPos;

    private GameObject effect;

    public void Fire()
    {
        turretAnimator.SetBool("attack", true);
    }
    public void FireEffect()
    {
        // Only the latest effect is kept; a second call before Idle overwrites the reference.
        effect = NGUITools.AddChild(effectPos, Resources.Load<GameObject>("New/Effect/InGame/Effect_LaserAttack"));
    }
    public void Idle()
    {
        turretAnimator.SetBool("attack", false);
        if (effect)
        {
            Destroy(effect);
        }
    }
}
