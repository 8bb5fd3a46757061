// Stand-in for NGUI's UIWidget: a widget's colour, size, pivot and anchors, held as values.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Center }

    [Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }

    protected void SetSize(float w, float h)
    {
        if (w > 0f && h > 0f)
        {
            width = Mathf.RoundToInt(w);
            height = Mathf.RoundToInt(h);
        }
    }
}
