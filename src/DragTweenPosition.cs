/*
 * An NGUI position tween whose progress can be driven by vertical drags as well as by time. While
 * the object is pressed, Update stops advancing it, and OnDrag feeds delta.y / 100 into moveTween
 * instead. That method mirrors the base tweener's stepping: it applies the delay, advances _Factor
 * by amountPerDelta times the delta, wraps or clamps it according to the style, and samples the
 * position.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Drag Tween Position")]
public class DragTweenPosition : TweenPosition
{
    private bool _ManualTween = false;
    private bool _Started = false;
    private float _StartTime = 0f;
    private float _Factor = 0f;
    private float _AmountPerDelta = 1000f;

    void OnPress(bool isPressed)
    {
        _ManualTween = isPressed;
    }

    void OnDrag(Vector2 delta)
    {
        // 100 pixels of vertical drag counts as one unit of delta; for example, a 50 pixel drag
        // with amountPerDelta 2 moves _Factor by 1.
        float factor = delta.y / 100f;
        moveTween(factor);
    }

    public void resetToBeginning()
    {
        _Started = false;
        // A negative amountPerDelta means the tween plays in reverse, so its beginning is factor 1
        // rather than 0.
        _Factor = amountPerDelta < 0f ? 1f : 0f;
        Sample(_Factor, false);
    }

    private void moveTween(float delta)
    {
        float time = ignoreTimeScale ? RealTime.time : Time.time;

        // If the start time has not yet been set, set it now
        if (!_Started)
        {
            _Started = true;
            // The delay is measured from the first call to moveTween after a reset, whether that
            // call comes from a drag or from a frame update.
            _StartTime = time + delay;
        }

        // If the delay has not passed yet
        if (time < _StartTime) return;

        // Advance the sampling factor
        _Factor += amountPerDelta * delta;

        // Loop style simply resets the play factor after it exceeds 1.
        if (style == Style.Loop)
        {
            // Only overshoot above 1 is wrapped; for example, 1.3 becomes 0.3. A factor pushed
            // below 0 by a downward drag is left as it is in Loop style.
            if (_Factor > 1f)
            {
                _Factor -= Mathf.Floor(_Factor);
            }
        }

        if (style == Style.Once && (duration == 0f || _Factor > 1f || _Factor < 0f))
        {
            _Factor = Mathf.Clamp01(_Factor);
            Sample(_Factor, true);
            // The component disables itself only when it has reached the end matching its
            // direction, or when it has zero duration. Reaching the opposite end by dragging keeps
            // it enabled.
            if (duration == 0f || (_Factor == 1f && amountPerDelta > 0f) || (_Factor == 0f && amountPerDelta < 0f))
                enabled = false;

            // Setting current around the SendMessage call lets the receiver know which tween
            // finished. Checking it first stops a nested finish from overwriting it.
            if (current == null)
            {
                current = this;
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                    eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
                current = null;
            }
        }
        else Sample(_Factor, false);
    }

    void Update()
    {
        // While a press is held, only OnDrag moves the tween.
        if (_ManualTween == true)
        {
            return;
        }

        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        moveTween(delta);
    }
}
