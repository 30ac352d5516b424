// Stand-in for NGUI's tweens (UITweener, TweenAlpha/Color/Position/Scale/Rotation/Width/Height/Transform):
// they run over the frames, set their value, and fire onFinished when a Once tween ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    /// <summary>
    /// A straight line with slope 1 at both ends, so the factor passes through unchanged, where
    /// NGUI's default curve eases in and out.
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    void Update()
    {
        // Scaled game time, where NGUI tweens by default ignore the time scale, so a time scale of
        // 0 freezes tweens here but not in NGUI.
        float delta = Time.deltaTime;
        if (!mStarted) { mStarted = true; mDelayLeft = delay; }
        if (mDelayLeft > 0f) { mDelayLeft -= delta; return; }

        mFactor += duration > 0f ? mDirection * delta / duration : mDirection * 1000f;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor);
            enabled = false;
            // NGUI also sets UITweener.current to this tween while these callbacks run; there is
            // no such field here.
            EventDelegate.Execute(onFinished);
        }
        else Sample(mFactor);
    }

    void Sample(float factor) { OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor); }

    protected abstract void OnUpdate(float factor);

    public void PlayForward() { Play(1f); }
    public void PlayReverse() { Play(-1f); }

    void Play(float direction)
    {
        mDirection = direction;
        enabled = true;
        Sample(mFactor);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor);
    }

    public void SetOnFinished(EventDelegate.Callback call) { SetOnFinished(new EventDelegate(call)); }
    // The list is changed in place: a list the caller handed over as onFinished changes with it.
    public void SetOnFinished(EventDelegate del) { if (onFinished == null) onFinished = new List<EventDelegate>(); onFinished.Clear(); onFinished.Add(del); }
    public void AddOnFinished(EventDelegate del) { if (onFinished == null) onFinished = new List<EventDelegate>(); onFinished.Add(del); }

    // Puts a tween of type T on go (adding it if missing), restarted forward over duration.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.Existing<T>(go) ?? go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    // A tween of no duration lands at once.
    protected void FinishIfInstant()
    {
        if (duration > 0f) return;
        mFactor = 1f;
        Sample(1f);
        enabled = false;
    }

    protected static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mAlpha = 1f;
    UIRect mRect;

    // The alpha of the object's widget or panel (kept here when it has neither).
    public float value
    {
        get { UIRect r = Rect(); return r != null ? r.alpha : mAlpha; }
        set { UIRect r = Rect(); if (r != null) r.alpha = value; mAlpha = value; }
    }

    UIRect Rect() { return mRect != null ? mRect : (mRect = NGUITools.Existing<UIRect>(gameObject)); }

    protected override void OnUpdate(float factor) { value = Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;
    Color mColor = Color.white;
    UIWidget mWidget;

    // The colour of the object's widget (kept here when it has none).
    public Color value
    {
        get { UIWidget w = Widget(); return w != null ? w.color : mColor; }
        set { UIWidget w = Widget(); if (w != null) w.color = value; mColor = value; }
    }

    UIWidget Widget() { return mWidget != null ? mWidget : (mWidget = NGUITools.Existing<UIWidget>(gameObject)); }

    protected override void OnUpdate(float factor)
    {
        value = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.FinishIfInstant();
        return comp;
    }

    // This game's addition: a colour tween from a given colour rather than the current one.
    public static TweenColor Begin_From_To(GameObject go, float duration, Color fromColor, Color toColor)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = fromColor;
        comp.to = toColor;
        comp.value = fromColor;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor) { value = Vector3.LerpUnclamped(from, to, factor); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.LerpUnclamped(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, factor)); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = NGUITools.Existing<UIWidget>(gameObject);
        if (w != null) w.width = Mathf.RoundToInt(Lerp(from, to, factor));
    }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = NGUITools.Existing<UIWidget>(gameObject);
        if (w != null) w.height = Mathf.RoundToInt(Lerp(from, to, factor));
    }

    public static TweenHeight Begin(UIWidget widget, float duration, int height)
    {
        TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
        comp.from = widget.height;
        comp.to = height;
        comp.FinishIfInstant();
        return comp;
    }
}

// Its from and to transforms come from scene data this stand-in lacks, so it moves nothing.
public class TweenTransform : UITweener
{
    protected override void OnUpdate(float factor) { }
}
