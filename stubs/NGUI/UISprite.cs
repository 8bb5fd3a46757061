// Stand-in for NGUI's UISprite: holds the atlas sprite name and fill amount.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
