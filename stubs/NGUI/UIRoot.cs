// Stand-in for NGUI's UIRoot: the UI's design resolution.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight; } }
}
