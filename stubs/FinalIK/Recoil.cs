// Stand-in for Final IK's Recoil: Fire does nothing, as no IK pose is computed.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class Recoil : MonoBehaviour
    {
        public void Fire(float magnitude)
        {
        }
    }
}
