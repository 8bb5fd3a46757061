/*
 * Exposes two methods that set the idle and talk triggers on its animator.
 */
using UnityEngine;

public class DrLinjane : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    public void Idle()
    {
        animator.SetTrigger("idle");
    }

    public void Talk()
    {
        animator.SetTrigger("talk");
    }
}
