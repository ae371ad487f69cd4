// Stand-in for NGUI 2.x IgnoreTimeScale: measures real time between frames, whatever Time.timeScale is.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLastTime;
	bool mTiming;

	protected virtual void OnEnable()
	{
		mTiming = false;
	}

	/// <summary>Real seconds since the previous call (0 on the first call after enabling).</summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mTiming ? Mathf.Max(0f, now - mLastTime) : 0f;
		mTiming = true;
		mLastTime = now;
		return delta;
	}
}
