/*
 * Animates a panel's attention effects with tweens: a scale ping-pong plus a background flash for
 * Highlight and BigHighlight, and a fade-in with an optional timed fade-out for Display. Every
 * effect starts with CleanBgTweens, which removes leftover tweens and restores the scale recorded
 * in Start. A finishing background fade calls it or Hide again to end the effect.
 */
using UnityEngine;

public class HighlightablePanel : MonoBehaviour {

	public UISprite bgHighlightSprite;
	Vector2 initialBgScale;
	/// <summary>
	/// Set by BigHighlight so ordinary Highlight calls are ignored until its flash ends;
	/// CleanBgTweens clears it.
	/// </summary>
	bool comboHighlightInProgress;

	// Use this for initialization
	void Start () {
		initialBgScale = new Vector2(this.transform.localScale.x, this.transform.localScale.y);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BigHighlight(){
		// Cleared first so a big highlight can replace a running one, then set again so the lock
		// holds for the new one.
		comboHighlightInProgress = false;
		HighlightBG(3);
		comboHighlightInProgress = true;
	}

	public void Highlight(){
		HighlightBG(1);
	}

	void HighlightBG(int hlCount){
		// On low quality the effect is dropped entirely.
		if(comboHighlightInProgress || !Quality.GoodQuality())
			return;
		CleanBgTweens(null);
		bgHighlightSprite.alpha = 1;
		TweenScale tween = gameObject.AddComponent<TweenScale>();
		tween.duration = 0.3f;
		tween.style = UITweener.Style.PingPong;
		tween.method = UITweener.Method.EaseInOut;
		tween.from = new Vector3(initialBgScale.x, initialBgScale.y, tween.transform.localScale.z);
		tween.to = new Vector3(1.1f*initialBgScale.x, 1.1f*initialBgScale.y, tween.transform.localScale.z);
		//Cleaning
		TweenAlpha tweenBg = bgHighlightSprite.gameObject.AddComponent<TweenAlpha>();
		// The fade waits for an odd number of 0.3 s ping-pong half-cycles: 1 count waits 0.3 s
		// (one swing up), 3 counts wait 1.5 s (five half-cycles). When the 0.3 s fade ends,
		// CleanBgTweens snaps the scale back.
		tweenBg.delay = ((hlCount-1)*2+1)*0.3f;
		tweenBg.duration = 0.3f;
		tweenBg.method = UITweener.Method.EaseOut;
		tweenBg.from = 1;
		tweenBg.to = 0;
		tweenBg.onFinished += CleanBgTweens;
	}

	void CleanBgTweens(UITweener t){
		comboHighlightInProgress = false;
		bgHighlightSprite.alpha = 0;
		this.transform.localScale = new Vector3(initialBgScale.x, initialBgScale.y, this.transform.localScale.z);
		var tweenScales = new System.Collections.Generic.List<UITweener>();
		tweenScales.AddRange(this.gameObject.GetComponents<TweenScale>());
		tweenScales.AddRange(bgHighlightSprite.gameObject.GetComponents<TweenAlpha>());
		// Collects the panel-level alpha tweens that Display and HideAfter add.
		tweenScales.AddRange(this.gameObject.gameObject.GetComponents<TweenAlpha>());
		tweenScales.ForEach(tw => Destroy(tw));
	}
	
	public void Display(float duration){
		// Display ignores both the combo lock and the quality check, and it clears the lock
		// through CleanBgTweens.
		this.gameObject.GetComponent<UIPanel>().alpha = 1;
		bgHighlightSprite.alpha = 0;
		CleanBgTweens(null);
		TweenAlpha appearTween = this.gameObject.AddComponent<TweenAlpha>();
		appearTween.duration = 0.8f;
		appearTween.from = 0;
		appearTween.to = 1f;
		TweenScale scaleHighlightTween = this.gameObject.AddComponent<TweenScale>();
		scaleHighlightTween.duration = 0.3f;
		scaleHighlightTween.style = UITweener.Style.Once;
		scaleHighlightTween.method = UITweener.Method.EaseInOut;
		scaleHighlightTween.from = new Vector3(initialBgScale.x, initialBgScale.y, scaleHighlightTween.transform.localScale.z);
		scaleHighlightTween.to = new Vector3(1.1f*initialBgScale.x, 1.1f*initialBgScale.y, scaleHighlightTween.transform.localScale.z);
		//Cleaning
		TweenAlpha tweenBg = bgHighlightSprite.gameObject.AddComponent<TweenAlpha>();
		tweenBg.duration = 0.3f;
		tweenBg.method = UITweener.Method.EaseOut;
		tweenBg.from = 1;
		tweenBg.to = 0;

		// With duration 4, the panel starts fading at 4 s, and Hide runs when the 0.8 s fade ends,
		// at 4.8 s.
		if(duration>0){
			HideAfter(duration);
		}
	}

	public void Hide(){
		Hide(null);
	}

	/// <summary>
	/// Takes a UITweener so it can subscribe to onFinished; the argument is not used.
	/// </summary>
	void Hide(UITweener t){
		CleanBgTweens(null);
		// Hides the panel too: called directly, no fade has brought Display's alpha of 1 down.
		this.gameObject.GetComponent<UIPanel>().alpha = 0;
	}

	void HideAfter(float delay){
		TweenScale scaleHighlightTween = this.gameObject.AddComponent<TweenScale>();
		scaleHighlightTween.duration = 0.8f;
		scaleHighlightTween.style = UITweener.Style.Once;
		scaleHighlightTween.method = UITweener.Method.EaseInOut;
		scaleHighlightTween.delay = delay;
		scaleHighlightTween.to = new Vector3(initialBgScale.x, initialBgScale.y, scaleHighlightTween.transform.localScale.z);
		// Scales back from the 1.1× size Display reached, starting together with the fade.
		scaleHighlightTween.from = new Vector3(1.1f*initialBgScale.x, 1.1f*initialBgScale.y, scaleHighlightTween.transform.localScale.z);

		TweenAlpha appearTween = this.gameObject.AddComponent<TweenAlpha>();
		appearTween.delay = delay; 
		appearTween.duration = 0.8f;
		appearTween.from = 1;
		appearTween.to = 0;

		//Cleaning
		TweenAlpha tweenBg = bgHighlightSprite.gameObject.AddComponent<TweenAlpha>();
		tweenBg.delay = delay; 
		tweenBg.duration = 0.8f;
		tweenBg.from = 1;
		tweenBg.to = 0;
		tweenBg.onFinished += Hide;
	}
}
