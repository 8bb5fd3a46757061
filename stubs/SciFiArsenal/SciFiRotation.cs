// Stand-in for the SciFiArsenal effect pack's SciFiRotation: spins its object while enabled.
using UnityEngine;

namespace SciFiArsenal
{
    public class SciFiRotation : MonoBehaviour
    {
        public Vector3 rotateVector = Vector3.zero;

        private void Update()
        {
            transform.Rotate(rotateVector * Time.deltaTime);
        }
    }
}
