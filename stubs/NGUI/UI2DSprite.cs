// Stand-in for NGUI's UI2DSprite: a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (sprite2D != null) SetSize(sprite2D.rect.width, sprite2D.rect.height);
    }
}
