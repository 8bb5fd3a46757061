// Stand-in for the Final IK demo's UserControlThirdPerson and its character: holds the state the game sets and moves the body by it.
using UnityEngine;

namespace RootMotion.Demos
{
    public class UserControlThirdPerson : MonoBehaviour
    {
        public struct State
        {
            public Vector3 move;
            public bool jump, crouch, reload, skill, die, reborn;
        }

        public State state;
        public float moveSpeed = 2f;
        public float jumpSpeed = 8f;
        private Rigidbody body;
        private int jumps;
        private bool jumpHeld;

        private void Awake()
        {
            body = GetComponent<Rigidbody>();
        }

        // The physics step stops a landed body, so a zero vertical speed here means it stands on something; one more jump is allowed in the air.
        private void FixedUpdate()
        {
            if (body == null)
                return;
            Vector3 v = body.velocity;
            if (v.y == 0f)
                jumps = 0;
            v.x = state.die ? 0f : state.move.x * moveSpeed;
            if (v.x != 0f)
                transform.rotation = Quaternion.Euler(0f, v.x > 0f ? 90f : -90f, 0f);
            if (state.jump && !jumpHeld && !state.die && jumps < 2)
            {
                v.y = jumpSpeed;
                jumps++;
            }
            jumpHeld = state.jump;
            body.velocity = v;
        }
    }
}
