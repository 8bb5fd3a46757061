/*
 * Plays full-screen overlays through a single static instance. The flashes restart each overlay's
 * own alpha tween. The result banners start fully transparent and fade in over six seconds, and
 * stay until hidden.
 */
using UnityEngine;

public class UI_WindowEffects : GameCtrlBase
{

    static UI_WindowEffects _instance;
    public static UI_WindowEffects Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The most recent Awake wins. Instance is null before any Awake has run.
        _instance = this;
    }

    // 屏幕闪白
    public void ShowWhiteBlink()
    {
        GameObject go = this["white"].target.gameObject;
        go.SetActive(true);
        // Restarts from the tween's configured start each time, so repeated calls replay the
        // flash.
        go.GetComponent<TweenAlpha>().ResetToBeginning();
        go.GetComponent<TweenAlpha>().PlayForward();
    }

    // 屏幕闪红
    public void ShowRedBlick()
    {
        GameObject go = this["red"].target.gameObject;
        go.SetActive(true);
        go.GetComponent<TweenAlpha>().ResetToBeginning();
        go.GetComponent<TweenAlpha>().PlayForward();
    }

    // 显示胜利
    public void ShowVectory()
    {
        GameObject go = this["vectory"].target.gameObject;
        UISprite sprite = go.GetComponent<UISprite>();
        Color color = sprite.color;
        // Alpha is set to 0 before the object is turned on, matching the tween's from value below.
        color.a = 0;
        sprite.color = color;
        go.SetActive(true);
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        // Replaces whatever the tween was set to with a fade from 0 to 1 over 6 seconds.
        tween.from = 0;
        tween.to = 1;
        tween.duration = 6f;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
    public void HideVectory()
    {
        this["vectory"].target.gameObject.SetActive(false);
    }

    public void ShowDefeated()
    {
        GameObject go = this["defeated"].target.gameObject;
        UISprite sprite = go.GetComponent<UISprite>();
        Color color = sprite.color;
        color.a = 0;
        sprite.color = color;
        go.SetActive(true);
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        tween.from = 0;
        tween.to = 1;
        tween.duration = 6f;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
    public void HideDefeated()
    {
        this["defeated"].target.gameObject.SetActive(false);
    }

    public void HideAll()
    {
        HideVectory();
        HideDefeated();
    }


}
