// Stand-in for NGUI's tweens (TweenAlpha, TweenPosition, TweenRotation). A tween runs while it is
// enabled on an active object: after its delay it moves from `from` to `to` over its duration, sets
// `to`, disables itself, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool started;
    float startTime;
    float factor;

    public void AddOnFinished(EventDelegate.Callback callback) { onFinished.Add(new EventDelegate(callback)); }

    /// <summary>Back to `from`, to play again from the start.</summary>
    public void ResetToBeginning()
    {
        started = false;
        factor = 0;
        Sample(0);
    }

    public void PlayForward() { enabled = true; }

    void Update()
    {
        if (!started)
        {
            started = true;
            startTime = Time.time + delay;
        }
        if (Time.time < startTime) return;
        factor += duration > 0 ? Time.deltaTime / duration : 1f;
        if (factor < 1f)
        {
            Sample(factor);
            return;
        }
        factor = 1f;
        Sample(1f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float f)
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}
