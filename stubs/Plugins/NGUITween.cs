// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenTransform), renamed NGUITweener/Tween*.
// A tween moves its value from 0 to 1 over `duration` in Update and reports the end to onFinished and eventReceiver.
// References that only code sets are [NonSerialized], so a blank prefab leaves them empty.
using UnityEngine;

/// <summary>The base tween; on its own it is a timer that only reports its end.</summary>
public class NGUITweener : MonoBehaviour
{
    /// <summary>
    /// Only three easing curves are offered here; NGUI's UITweener also has EaseInOut, BounceIn and
    /// BounceOut.
    /// </summary>
    public enum Method { Linear, EaseIn, EaseOut }
    public enum Style { Once, Loop, PingPong }
    public delegate void OnFinished(NGUITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    [System.NonSerialized] public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    float mAmountPerDelta = 1f;
    float mFactor;
    float mWaited;
    bool mStarted;

    public float amountPerDelta { get { return duration > 0f ? (mAmountPerDelta < 0f ? -1f : 1f) / duration : (mAmountPerDelta < 0f ? -1000f : 1000f); } }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted) { mStarted = true; mWaited = 0f; }
        if (mWaited < delay) { mWaited += delta; return; }

        mAmountPerDelta = amountPerDelta;
        mFactor += mAmountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            if (onFinished != null) onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            // A handler that played the tween again (new direction or restarted) keeps it running.
            if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f)) enabled = false;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
        OnUpdate(val, isFinished);
    }

    protected virtual void OnUpdate(float factor, bool isFinished) { }

    /// <summary>Plays forward (true) or backward (false) from the current point.</summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
    }

    /// <summary>Goes back to the start of the current direction.</summary>
    public void Reset()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : NGUITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = 1f;
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }

    protected T Finish<T>(float duration) where T : NGUITweener
    {
        if (duration <= 0f) { Sample(1f, true); enabled = false; }
        return (T)this;
    }
}

public class TweenPosition : NGUITweener
{
    public Vector3 from, to;
    public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.position;
        comp.to = pos;
        return comp.Finish<TweenPosition>(duration);
    }
}

public class TweenScale : NGUITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.scale;
        comp.to = scale;
        return comp.Finish<TweenScale>(duration);
    }
}

/// <summary>Fades the panel on the object or, without one, the first widget on it or its children.</summary>
public class TweenAlpha : NGUITweener
{
    public float from = 1f, to = 1f;

    public float alpha
    {
        get
        {
            NGUIPanel p = GetComponent<NGUIPanel>();
            if (p != null) return p.alpha;
            NGUIWidget w = GetComponentInChildren<NGUIWidget>();
            return w != null ? w.alpha : 0f;
        }
        set
        {
            NGUIPanel p = GetComponent<NGUIPanel>();
            if (p != null) { p.alpha = value; return; }
            NGUIWidget w = GetComponentInChildren<NGUIWidget>();
            if (w != null) w.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        return comp.Finish<TweenAlpha>(duration);
    }
}

/// <summary>Moves, turns and scales the object from one transform (or where it started) to another.</summary>
public class TweenTransform : NGUITweener
{
    [System.NonSerialized] public Transform from, to;
    Vector3 mPos, mScale;
    Quaternion mRot;
    bool mHasStart;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        if (!mHasStart) { mHasStart = true; mPos = transform.position; mRot = transform.rotation; mScale = transform.localScale; }
        Vector3 p = from != null ? from.position : mPos, s = from != null ? from.localScale : mScale;
        Quaternion r = from != null ? from.rotation : mRot;
        transform.position = p * (1f - factor) + to.position * factor;
        transform.localScale = s * (1f - factor) + to.localScale * factor;
        transform.rotation = Quaternion.Slerp(r, to.rotation, factor);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform to) { return Begin(go, duration, null, to); }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.mHasStart = false;
        return comp.Finish<TweenTransform>(duration);
    }
}
