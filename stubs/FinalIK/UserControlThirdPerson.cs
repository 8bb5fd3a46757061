// Stand-in for the Final IK demo's UserControlThirdPerson: holds the state the game's controller sets.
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
    }
}
