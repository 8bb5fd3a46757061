// Stand-in for Final IK's Recoil: records each shot's magnitude and time; no IK pose is computed.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class Recoil : MonoBehaviour
    {
        public float magnitude;
        public float lastFireTime = -1f;

        public void Fire(float magnitude)
        {
            this.magnitude = magnitude;
            lastFireTime = Time.time;
        }
    }
}
