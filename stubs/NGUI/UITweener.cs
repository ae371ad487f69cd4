// Stand-in for NGUI 2.x UITweener: moves a value from `from` to `to` over `duration`, then reports.
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	float mFactor;          // 0 at `from`, 1 at `to`
	float mDirection = 1f;  // 1 forward, -1 backward
	float mWaited;          // time spent in the delay since the last Reset

	/// <summary>Sets the tweened value for a factor between 0 (`from`) and 1 (`to`).</summary>
	protected abstract void Apply(float factor);

	protected void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		if (mWaited < delay)
		{
			mWaited += delta;
			if (mWaited < delay) return;
			delta = mWaited - delay;
		}
		mFactor += mDirection * (duration > 0f ? delta / duration : 1f);
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
			mFactor -= (float)System.Math.Floor(mFactor);
		else if (style == Style.PingPong && mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
		else if (style == Style.PingPong && mFactor < 0f) { mFactor = -mFactor; mDirection = 1f; }
		bool finished = style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
		mFactor = Mathf.Clamp(mFactor, 0f, 1f);
		Sample(mFactor);
		if (!finished) return;
		// Disabled first, so that a handler may play the tween again.
		enabled = false;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this);
	}

	void Sample(float f)
	{
		const float half = System.MathF.PI / 2f;
		switch (method)
		{
			case Method.EaseIn: f = 1f - System.MathF.Cos(f * half); break;
			case Method.EaseOut: f = System.MathF.Sin(f * half); break;
			case Method.EaseInOut: f = (1f - System.MathF.Cos(f * System.MathF.PI)) / 2f; break;
			case Method.BounceIn: f = 1f - Bounce(1f - f); break;
			case Method.BounceOut: f = Bounce(f); break;
		}
		Apply(f);
	}

	static float Bounce(float f)
	{
		if (f < 1f / 2.75f) return 7.5625f * f * f;
		if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}

	/// <summary>Plays from where the tween stands, forward towards `to` or backward towards `from`.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction, delay included.</summary>
	public void Reset()
	{
		mWaited = 0f;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	/// <summary>The tween of type T on the object (added if missing), set to play forward once over duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		UITweener t = comp;
		t.duration = duration;
		t.style = Style.Once;
		t.mDirection = 1f;
		t.mFactor = 0f;
		t.mWaited = 0f;
		t.enabled = true;
		return comp;
	}

	/// <summary>For Begin with no duration: jumps to the end at once.</summary>
	protected void Finish()
	{
		mFactor = 1f;
		Sample(1f);
		enabled = false;
	}
}
