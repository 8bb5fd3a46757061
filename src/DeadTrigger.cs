/*
 * A kill zone that zeroes the player's hp and calls Die with this trigger, whose rebornPos is the
 * sibling named RebornPos.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour
{
    public Transform rebornPos;

    private void Start()
    {
        rebornPos = transform.parent.Find("RebornPos");
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player"))
        {
            PlayerController.curPlayer.Data.Hp = 0;
            PlayerController.curPlayer.Die(this);
        }
    }
}
