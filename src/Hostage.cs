/*
 * Plays a hostage rescue through the animator. Move triggers the move animation, OnStandUp hides
 * the rope, and OnMove turns the hostage around on y and tweens it 5 units back along local z.
 */
using UnityEngine;

public class Hostage : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject rope;
    [SerializeField]
    private TweenPosition tp;

    #region Event
    public void Move()
    {
        animator.SetTrigger("move");
    }

    public void OnStandUp()
    {
        rope.SetActive(false);
    }

    public void OnMove()
    {
        transform.localEulerAngles = Vector3.up * 180f;
        tp.from = transform.localPosition;
        // The target is taken from the local position at the moment OnMove runs.
        tp.to = transform.localPosition - Vector3.forward * 5;
        tp.ResetToBeginning();
        tp.PlayForward();
    }
    #endregion

}
