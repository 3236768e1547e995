// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale, TweenRotation): move a value over duration and report the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public delegate void OnFinished(UITweener tween);

    public Style style = Style.Once;
    public float duration = 1f;
    // Receiver of callWhenFinished when a Once tween reaches its end.
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    float mDirection = 1f;
    float mFactor;

    float amountPerDelta
    {
        get { return mDirection * (duration > 0f ? 1f / duration : 1000f); }
    }

    void Update()
    {
        mFactor += amountPerDelta * Time.deltaTime;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            if (onFinished != null) onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            // Stops unless a receiver turned it round.
            if ((mFactor == 1f && mDirection > 0f) || (mFactor == 0f && mDirection < 0f)) enabled = false;
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    // Runs the tween towards its end value (forward) or back to its start value.
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    // Puts the value back where the current direction starts.
    public void Reset()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    protected static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1f, 1f, 1f);
    public Vector3 to = new Vector3(1f, 1f, 1f);

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = Lerp(from, to, factor);
    }
}

// Turns the local Euler angles from one value to the other.
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localEulerAngles = Lerp(from, to, factor);
    }
}

// Fades the first widget on this object or below it.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget == null) return;
        Color c = widget.color;
        widget.color = new Color(c.r, c.g, c.b, Mathf.Lerp(from, to, factor));
    }
}
