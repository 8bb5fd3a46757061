/*
 * A falling ice hazard that stays kinematic until the player comes within distanceByPlayer on x.
 * It then turns on gravity and physics once. It destroys itself on hitting a Wall or Terrain
 * collider and passes every contact on to the base trigger handling.
 */
using UnityEngine;

public class IceCone : SceneHarmfulObject
{
    [SerializeField]
    private float distanceByPlayer = 3.5f;
    [SerializeField]
    private float distance;

    [SerializeField]
    private Rigidbody curRigidbody;

    [SerializeField]
    private bool isTriggered;

    private void Update()
    {
        if (isTriggered)
        {
            return;
        }
        if (PlayerController.curPlayer != null)
        {
            // Only horizontal distance counts, so a player directly above or below at any height
            // triggers the fall.
            distance = Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x);
            if (distance <= distanceByPlayer)
            {
                Trigger();
            }
        }
    }

    protected override void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag.Equals("Wall") || collider.gameObject.tag.Equals("Terrain"))
        {
            // Destroy is deferred to the end of the frame, so base.OnTriggerEnter still runs for
            // this contact.
            Destroy(gameObject);
        }
        base.OnTriggerEnter(collider);
    }

    #region Event
    private void Trigger()
    {
        isTriggered = true;
        curRigidbody.useGravity = true;
        curRigidbody.isKinematic = false;
    }
    #endregion
}
