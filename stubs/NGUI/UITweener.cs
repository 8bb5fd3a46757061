// Stand-in for NGUI's UITweener: the base of the tweens, driven each frame in Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    // None (the default): linear.
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float progress;
    float direction = 1f;
    bool begun;
    float beginAt;

    protected virtual void Update()
    {
        float now = ignoreTimeScale ? RealTime.time : Time.time;
        // Unlike NGUI, which zeroes the delta on the frame a tween starts, this first frame
        // already advances progress when there is no delay.
        if (!begun)
        {
            begun = true;
            beginAt = now + delay;
        }
        if (now < beginAt) return;
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        progress += direction * (duration > 0f ? dt / duration : 1f);
        if (style == Style.Loop && progress > 1f) progress -= Mathf.Floor(progress);
        else if (style == Style.PingPong && (progress > 1f || progress < 0f))
        {
            progress = progress > 1f ? 2f - progress : -progress;
            direction = -direction;
        }
        if (style == Style.Once && (direction > 0f ? progress >= 1f : progress <= 0f))
        {
            progress = Mathf.Clamp01(progress);
            Sample(progress);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(progress);
    }

    void Sample(float factor)
    {
        OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(factor) : factor);
    }

    protected abstract void OnUpdate(float factor);

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        // NGUI's Play also runs Update at once; here the tween first moves on the next Update.
        enabled = true;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        begun = false;
        progress = direction < 0f ? 1f : 0f;
        Sample(progress);
    }

    public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }
    public void AddOnFinished(EventDelegate.Callback del) { onFinished.Add(new EventDelegate(del)); }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        onFinished.Clear();
        AddOnFinished(del);
    }

    public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.begun = false;
        tween.progress = 0f;
        tween.direction = 1f;
        tween.duration = duration;
        tween.delay = delay;
        tween.style = Style.Once;
        tween.enabled = true;
        return tween;
    }
}
