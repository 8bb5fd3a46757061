/*
 * Physics rock that inherits player damage from SceneHarmfulObject. Build sets a world-axis
 * direction and a force. Fire turns on gravity, makes the body non-kinematic and applies a single
 * impulse along that axis.
 */
using UnityEngine;

public class Rock : SceneHarmfulObject
{
    public enum Direction
    {
        Nothing,
        Up,
        Down,
        Left,
        Right,
        Forward,
        Back
    }

    [SerializeField] private Direction direction;
    [SerializeField] private Rigidbody curRigidbody;

    [SerializeField] private float force;

    public void Build(Direction _direction, float _force)
    {
        direction = _direction;
        force = _force;
    }

    public void Fire()
    {
        // Nothing leaves the impulse at zero, so the rock simply falls.
        Vector3 impulse = Vector3.zero;
        switch (direction)
        {
            case Direction.Up:
                impulse = Vector3.up * force;
                break;
            case Direction.Down:
                impulse = Vector3.down * force;
                break;
            case Direction.Left:
                impulse = Vector3.left * force;
                break;
            case Direction.Right:
                impulse = Vector3.right * force;
                break;
            case Direction.Forward:
                impulse = Vector3.forward * force;
                break;
            case Direction.Back:
                impulse = Vector3.back * force;
                break;
        }

        curRigidbody.useGravity = true;
        curRigidbody.isKinematic = false;
        // An impulse changes velocity by force / mass; for example, force 10 on a mass of 2 gives
        // 5 units per second.
        curRigidbody.AddForce(impulse, ForceMode.Impulse);
    }
}
