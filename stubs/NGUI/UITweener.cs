// Stand-in for NGUI's UITweener: the base of the tweens, driven each frame in Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mStep = 1f;
    bool mStarted;
    float mStartTime;

    float Step { get { return (duration > 0f ? 1f / duration : 1000f) * (mStep < 0f ? -1f : 1f); } }

    protected virtual void Update()
    {
        float now = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = now + delay;
        }
        if (now < mStartTime) return;
        mFactor += Step * (ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime);
        if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mStep = -mStep;
        }
        if (style == Style.Once && (mStep > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(mFactor);
    }

    void Sample(float factor)
    {
        OnUpdate(animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(factor) : factor);
    }

    protected abstract void OnUpdate(float factor);

    public void Play(bool forward)
    {
        mStep = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mStep < 0f ? 1f : 0f;
        Sample(mFactor);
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
        tween.mStarted = false;
        tween.mFactor = 0f;
        tween.mStep = 1f;
        tween.duration = duration;
        tween.delay = delay;
        tween.style = Style.Once;
        tween.enabled = true;
        return tween;
    }
}
