// Stand-in for NGUI's UITexture: a widget showing a texture, directly or through its material.
using UnityEngine;

public class UITexture : UIWidget
{
    public Material material;
    [SerializeField] Texture texture;

    public Texture mainTexture
    {
        get { return texture != null ? texture : material != null ? material.mainTexture : null; }
        set { texture = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture t = mainTexture;
        if (t != null) SetSize(t.width, t.height);
    }
}
