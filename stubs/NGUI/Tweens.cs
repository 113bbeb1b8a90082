// A small replacement for the NGUI toolkit: tweens that sample from 0 to 1 over their duration
// after their delay, then run onFinished and callWhenFinished.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted;
	float mStartTime, mDuration, mFactor;
	float mAmountPerDelta = 1000f;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mAmountPerDelta = -mAmountPerDelta;
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onFinished);
				if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
					eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
				current = null;
			}
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected virtual void OnUpdate(float factor, bool isFinished) { }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	void Play(bool forward)
	{
		// Unlike NGUI's Play, which resets the start only when the tweener was disabled and then
		// runs Update at once, this always restarts the delay, and the first sample comes on the
		// next Update.
		mAmountPerDelta = Mathf.Abs(amountPerDelta) * (forward ? 1f : -1f);
		mStarted = false;
		enabled = true;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor, bool isFinished) { transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = from + (to - from) * factor;
	}
}
