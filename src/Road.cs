/*
 * Turns the road's collider on only while the player is at least heightOffset above the collider,
 * so the road is solid only to a player above it.
 */
using UnityEngine;

public class Road : MonoBehaviour
{
    [SerializeField] private float heightOffset;

    [SerializeField] private BoxCollider curCollider;

    [SerializeField] private bool needDebug = false;

    private void Start()
    {
        // heightOffset is the collider's Z size scaled by the parent's Y scale, minus 0.25; for
        // example, size.z 2 with scale 1 gives 1.75.
        heightOffset = curCollider.size.z * transform.parent.localScale.y - 0.25f;
    }

    private void Update()
    {
        if (PlayerController.curPlayer != null)
        {
            if (needDebug)
            {
                Debug.Log(curCollider.transform.position.y + " " + curCollider.size.z + " " +
                          PlayerController.curPlayer.transform.position.y);
            }

            if (PlayerController.curPlayer.transform.position.y - curCollider.transform.position.y >= heightOffset)
            {
                curCollider.enabled = true;
            }
            else
            {
                curCollider.enabled = false;
            }
        }
    }
}
