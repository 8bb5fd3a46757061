// Stand-in for NGUI's UIPanel: holds its alpha and clip offset.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public Vector2 clipOffset;
}
