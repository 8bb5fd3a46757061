/*
 * Base for dropped items. Touching a trigger on the Terrain layer turns off gravity and makes the
 * body kinematic, so the drop rests where it landed. Every trigger contact, terrain or not, is
 * then passed to the virtual OnTrigger for subclasses.
 */
using UnityEngine;

public class SceneDropBase : MonoBehaviour
{
    public Rigidbody rigid;

    public BoxCollider curCollider;

    protected float WaitToEnableColliderTime = 0.5f;

    protected float WaitToEnableColliderStartTime ;


    public virtual void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer==LayerMask.NameToLayer("Terrain"))
        {
            rigid.useGravity = false;
            rigid.isKinematic = true;
        }
        OnTrigger(collider);
    }

    public virtual void OnTrigger(Collider other)
    {

        
    }
}
