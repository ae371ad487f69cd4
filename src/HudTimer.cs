/*
 * Displays the remaining redecoration time and animates the clock around it. Start saves the
 * resting position and a point half a screen height down, then parks the clock 250 units above its
 * rest. Start is guarded so it runs once, and Update and ResetUI call it first. In redecoration
 * mode, Update refreshes the label every frame, plays a sound and shakes the clock once the level
 * finishes, and starts a white-to-red ping-pong flash at five seconds or less. Show drops the
 * clock to the middle and then raises it home while the clock and label swell threefold and shrink
 * back. Hide slides it up and strips every tween.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HudTimer : MonoBehaviour {
	public UILabel timeLabel;
	bool started;
	private Vector3 originalPosition;
	private Vector3 middlePosition;
	private bool isShaking; 
	private bool isVisible;
	public UISprite clockSprite;
	public GameObject rope;
	public Color redColor;
	
	private bool redAlertLaunched;

	void Start () {
		if(started) {
			return;
		}
		isShaking = false;
		started = true;
		originalPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		// For example, on a 640-pixel-high screen this point is at y = -320.
		middlePosition = new Vector3(transform.localPosition.x, -Screen.height * 0.5f, transform.localPosition.z);
		transform.localPosition = new UnityEngine.Vector3(transform.localPosition.x, transform.localPosition.y + 250, transform.localPosition.z);
		setValue(Managers.Game.currentLevelComponent.GetRedecorationRemainingTime());
	}

	void Update()
	{
		if(Managers.Game == null || !Managers.Game.currentLevelComponent.RedecorationMode) {
			return;
		}

		if(!started) {
			Start();
		}

		// isShaking stays set until ResetUI clears it, so the sound and shake play once per
		// finished level.
		if(Managers.Game.IsLevelFinished() && !isShaking)
		{
			isShaking = true;
			audio.Play();
			Shake shake = gameObject.AddComponent<Shake>();
			shake.duration = 1.2f;
			shake.shakeIntensity = 0.06f;
		}

		// The flash starts once per Show, because Show clears redAlertLaunched; RemoveTweens later
		// stops it.
		if(!redAlertLaunched && Managers.Game.currentLevelComponent.GetRedecorationRemainingTime() <= 5) {
			redAlertLaunched = true;
			var tween = clockSprite.gameObject.AddComponent<TweenColor>();
			tween.duration = 0.250f;
			tween.method = UITweener.Method.EaseInOut;
			tween.style = UITweener.Style.PingPong;
			tween.from = Color.white;
			tween.to = redColor;
			tween.enabled = true;
		}
		
		setValue(Managers.Game.currentLevelComponent.GetRedecorationRemainingTime());
	}
	
	private void setValue(int newValue) {
		timeLabel.text = "" + newValue;
	}
	
	private void ResetUI()
	{
		if(!started) {
			Start();
		}
		isShaking = false;
		Shake shake = gameObject.GetComponent<Shake>();
		if(shake)
		{
			UnityEngine.Object.Destroy(shake);
		}
	}
	
	public void Reset() {
		ResetUI();
	}
	
	public void Show() {
		float scaleFactor = 3f;
		// Timeline: the clock bounces down to the middle over 1.2 s and returns home from 2 s to 3
		// s. The clock and label scale up 3x over 0.5 s, then scale back from 1.5 s to 2 s.
		var tweenPos1 = gameObject.AddComponent<TweenPosition>();
		tweenPos1.duration = 1.2f;
		tweenPos1.delay = 0;
		tweenPos1.method = UITweener.Method.BounceIn;
		tweenPos1.from = new Vector3(originalPosition.x, originalPosition.y + 250, originalPosition.z);
		tweenPos1.to = middlePosition;
		tweenPos1.enabled = true;
		
		var tweenPos2 = gameObject.AddComponent<TweenPosition>();
		tweenPos2.duration = 1f;
		tweenPos2.delay = 2f;
		tweenPos2.method = UITweener.Method.EaseInOut;
		tweenPos2.from = middlePosition;
		tweenPos2.to = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
		tweenPos2.enabled = true;
		
		var tweenScale11 = clockSprite.gameObject.AddComponent<TweenScale>();
		tweenScale11.duration = 0.5f;
		tweenScale11.delay = 0;
		tweenScale11.method = UITweener.Method.BounceIn;
		tweenScale11.from = clockSprite.transform.localScale;
		tweenScale11.to = scaleFactor * clockSprite.transform.localScale;
		tweenScale11.enabled = true;
		
		var tweenScale12 = clockSprite.gameObject.AddComponent<TweenScale>();
		tweenScale12.duration = 0.5f;
		tweenScale12.delay = 1.5f;
		tweenScale12.method = UITweener.Method.EaseOut;
		tweenScale12.from = scaleFactor * clockSprite.transform.localScale;
		tweenScale12.to = clockSprite.transform.localScale;
		tweenScale12.enabled = true;
		
		var tweenScale21 = timeLabel.gameObject.AddComponent<TweenScale>();
		tweenScale21.duration = 0.5f;
		tweenScale21.delay = 0;
		tweenScale21.method = UITweener.Method.BounceIn;
		tweenScale21.from = timeLabel.transform.localScale;
		tweenScale21.to = scaleFactor * timeLabel.transform.localScale;
		tweenScale21.enabled = true;
		
		var tweenScale22 = timeLabel.gameObject.AddComponent<TweenScale>();
		tweenScale22.duration = 0.5f;
		tweenScale22.delay = 1.5f;
		tweenScale22.method = UITweener.Method.EaseOut;
		tweenScale22.from = scaleFactor * timeLabel.transform.localScale;
		tweenScale22.to = timeLabel.transform.localScale;
		tweenScale22.enabled = true;
		
		isVisible = true;
		redAlertLaunched = false;
	}

	public void Hide() {
		// Hide does nothing unless Show ran since the last Hide.
		if(!isVisible) {
			return;
		}
		isVisible = false;
		var tweenPos = GetComponent<TweenPosition>();
		if(tweenPos != null)
		{
			UnityEngine.Object.Destroy(tweenPos);
		}
		tweenPos = (TweenPosition)gameObject.AddComponent("TweenPosition");
		tweenPos.duration = 0.5f;
		tweenPos.method = UITweener.Method.EaseOut;
		tweenPos.from = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
		tweenPos.to = new Vector3(originalPosition.x, originalPosition.y + 250, originalPosition.z);
			
		tweenPos.enabled = true;
		tweenPos.onFinished += RemoveTweens;
	}
	
	/// <summary>
	/// Removes every position, scale and colour tween on the clock and label, including the one
	/// that just finished, so the next Show starts with none left over.
	/// </summary>
	private void RemoveTweens(UITweener tween) {
		var list = new List<UITweener>();
		list.AddRange(GetComponents<TweenPosition>());
		list.AddRange(clockSprite.gameObject.GetComponents<TweenScale>());
		list.AddRange(clockSprite.gameObject.GetComponents<TweenColor>());
		list.AddRange(timeLabel.gameObject.GetComponents<TweenScale>());
		list.ForEach((UITweener tw) => {
			UnityEngine.Object.Destroy(tw);
		});
	}
}
