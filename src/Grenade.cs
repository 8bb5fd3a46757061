/*
 * Thrown grenade: Build launches it with an impulse chosen by the player's facing, and the first
 * trigger on layerMask replaces it with a pooled GrenadeExplosion.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    [SerializeField]
    private Rigidbody m_Rigidbody;

    [SerializeField]
    private Vector3 leftDirectionForce = Vector3.zero;

    [SerializeField]
    private Vector3 rightDirectionForce = Vector3.zero;
   

    /// <summary>
    /// Mask 1 is bit 0, so by default only layer 0 sets off the blast.
    /// </summary>
    [SerializeField]
    protected LayerMask layerMask = 1;

	public void Build()
	{
        // Clearing velocity first keeps a reused grenade from carrying its old motion into the new
        // throw.
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.AddForce(PlayerController.curPlayer.curDirection == PlayerDirection.left ?
            leftDirectionForce : rightDirectionForce, ForceMode.Impulse);
	}

    void OnTriggerEnter(Collider collider)
    {
        if ((layerMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            return;
        }

        ShowExplosion();
    }

    void ShowExplosion()
    {
        PlayerController.playerSpawnPool.Spawn("GrenadeExplosion").position = transform.position;
        PlayerController.playerSpawnPool.Despawn(transform);
    }
}
