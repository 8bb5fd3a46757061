// Stand-in for the Beautify image effect: holds its settings; nothing is drawn.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
        public float saturate;
    }
}
