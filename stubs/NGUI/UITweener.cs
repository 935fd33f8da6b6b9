// Stand-in for NGUI's tweens (UITweener, TweenPosition/Alpha/Scale/Rotation/Color) and EventDelegate: an enabled
// tween moves its factor by Time.deltaTime/duration each frame and applies from->to; Once ends, disables itself
// and calls onFinished; Loop and PingPong repeat.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>
    /// A null list throws here, whereas NGUI's EventDelegate.Execute does nothing.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    public override bool Equals(object obj)
    {
        EventDelegate other = obj as EventDelegate;
        return other != null && Equals(mCallback, other.mCallback);
    }

    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : 0;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted;
    private float mStartTime;
    private float mFactor;
    private float mDirection = 1f;

    private float amountPerDelta
    {
        get { return mDirection * (duration > 0f ? 1f / duration : 1000f); }
    }

    protected virtual void Start()
    {
        Update();
    }

    void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= (int)mFactor;
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (int)mFactor);
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (int)mFactor;
                mDirection = -mDirection;
            }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor);
            enabled = false;
            List<EventDelegate> finished = onFinished;
            onFinished = new List<EventDelegate>();
            EventDelegate.Execute(finished);
            // Every handler is added back after any handlers queued during the callbacks; NGUI
            // drops its one-shot delegates at this point, and this stub has none.
            foreach (EventDelegate del in finished)
            {
                AddOnFinished(del);
            }
        }
        else
        {
            Sample(mFactor);
        }
    }

    private void Sample(float factor)
    {
        float val = Mathf.Clamp01(factor);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val);
    }

    protected abstract void OnUpdate(float factor);

    public void AddOnFinished(EventDelegate del)
    {
        if (del != null && !onFinished.Contains(del))
        {
            onFinished.Add(del);
        }
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(-1f);
    }

    private void Play(float direction)
    {
        mDirection = direction;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.style = Style.Once;
        comp.animationCurve = null;
        comp.enabled = true;
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor));
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIWidget Widget
    {
        get { return GetComponentInChildren<UIWidget>(); }
    }

    protected override void OnUpdate(float factor)
    {
        UIWidget w = Widget;
        if (w != null)
        {
            w.alpha = Mathf.Lerp(from, to, factor);
        }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        UIWidget w = comp.Widget;
        comp.from = w != null ? w.alpha : 1f;
        comp.to = alpha;
        return comp;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget w = GetComponentInChildren<UIWidget>();
        if (w != null)
        {
            w.color = Color.Lerp(from, to, factor);
        }
    }
}
