/*
 * Shows a score, either the current run's total or the saved maximum, on seven digit labels,
 * counting toward each new value instead of jumping to it. Update polls the target every frame and
 * starts a timed count when it changes. For SCORE_BEST, or after ForceHighlightScore, it also
 * sweeps a light across the digits and then calls highlightDone. Show and Hide slide the panel
 * between its scene position and 250 units above it, where Start parks it unless fixedPosition is
 * set.
 */
using System;
using UnityEngine;

public class Bill : MonoBehaviour
{
	public ScoreType scoreType;
	public bool fixedPosition;
	int currentValue;
	float startValue;
	float aimValue;
	float currentTime;
	float totalTime;
	float currentSpriteOn;
	
	public static int DIGIT_COUNT = 7;
	/// <summary>
	/// Index 0 is the rightmost digit, since setValue fills labels from the end; needs at least
	/// DIGIT_COUNT entries and at least as many as highlights.
	/// </summary>
	public UILabel[] digitsLabels;
	public UISprite[] highlights;

	Vector3 originalPosition ;
	bool started;
	
	public float highlightDeltaTime;
	float currentHighlightDt;
	int highlightRoundsCount;
	int currentlyHighlighted;
	
	public UIFont normalFont;
	public UIFont highlightedFont;
	
	public HighlightablePanel highlightableComp;
	
	bool forceHighlightScore;
	public System.Action highlightDone;


	void Start () {
		// Guarded because Update and ResetUI may call Start themselves; a second run would record
		// the raised position as the original one.
		if(started)
			return;
		started = true;
		currentValue = 0;
		originalPosition = transform.localPosition;
		if(!this.fixedPosition){
			transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 250, this.transform.localPosition.z);
		}
	}

	int ScoreToDisplay(){
		if(this.scoreType == ScoreType.SCORE_NOW)
			return (Managers.Game.totalScore > 9999999) ? 9999999 : Managers.Game.totalScore;
		else
			return (int)((Managers.GameWatches.getWatch(GameWatches.GameWatch.MAX_SCORE) > 9999999) ? 9999999 : Managers.GameWatches.getWatch(GameWatches.GameWatch.MAX_SCORE));
	}

	public void ForceHighlightScore(){
		forceHighlightScore = true;
	}

	void Update () {
		if(Managers.Game == null)
			return;
		if(!started)
			Start();
		if(aimValue != ScoreToDisplay()){
			startValue = currentValue;
			aimValue = ScoreToDisplay();			
			// The count lasts one second per 100 points, at most 2 s: 0 to 150 takes 1.5 s. A
			// lower target gives a negative time, so the else branch below snaps to it.
			totalTime = Mathf.Min((aimValue - startValue) / 100f, 2);
			currentTime = totalTime;

			if(this.scoreType == ScoreType.SCORE_BEST || forceHighlightScore){
				HighlighScore();
			}else{
				highlightableComp.Highlight();
			}
		}

		if(currentTime > 0){
			currentTime -= Time.deltaTime;
			// Linear progress: with start 0, aim 150 and total 1.5, after 0.5 s currentTime is 1.0
			// and the label shows 50; Min stops overshoot once currentTime drops below zero.
			float scoreToApply = ((totalTime - currentTime) / totalTime * (aimValue-startValue) + startValue);
			setValue((int)Mathf.Min(aimValue, scoreToApply));
		}else{
			if(currentValue != aimValue){
				setValue((int)aimValue);
				startValue = currentValue;
			}
		}
		// The sweep steps from the last highlight down to index 0, one step per
		// highlightDeltaTime. Each wrap below 0 uses one round, so 6 rounds give six full sweeps;
		// then every digit is cleared and highlightDone fires once.
		if(highlightRoundsCount > 0  && highlights.Length > 0){
			currentHighlightDt-=Time.deltaTime;
			if(currentHighlightDt <= 0){
				currentHighlightDt = highlightDeltaTime;
				if(currentlyHighlighted < 0){
					currentlyHighlighted = highlights.Length-1;
					highlightRoundsCount--;
				}
				for(int i = 0; i < highlights.Length ; i++){
					highlights[i].alpha = 0;
					digitsLabels[i].font = normalFont;
				}

				if(highlightRoundsCount > 0){
					digitsLabels[currentlyHighlighted].font = highlightedFont;
					highlights[currentlyHighlighted].alpha = 1;
				}

				currentlyHighlighted--;
				
				
				if(highlightRoundsCount == 0){
					if(highlightDone != null){
						highlightDone();
					}
				}
			}
		}
	}

	void setValue(int newValue){
		string text = newValue.ToString();
		// Pads to seven characters, so 42 becomes five spaces then 42; the loop below writes '2'
		// to label 0 and '4' to label 1 and blanks the rest.
		for(int i = text.Length ; i < DIGIT_COUNT ; i++){
			text = " " + text;
		}
		for(int i = 0 ; i < text.Length ; i++){
			UILabel l = digitsLabels[text.Length-i-1];
			l.text = string.Empty + text[i];
		}
		currentValue = newValue;
	}


	void ResetUI(){
		if(!started)
			Start();
		for(int i = 0 ; i < DIGIT_COUNT ; i++){
			digitsLabels[i].text = (i==0) ? "0" : string.Empty;
		}
	}

	public void Reset(){
		if(ScoreToDisplay() == 0){
			ResetUI();
		}
	}
	
	public void HighlighScore(){
		highlightRoundsCount = 6;
		// Zero makes the first sweep step fire on the next Update.
		currentHighlightDt = 0;
		currentlyHighlighted = highlights.Length - 1;
		highlightableComp.BigHighlight();
	}

	public void Show(){
		if(fixedPosition)
			return;
		TweenPosition existingTween = GetComponent<TweenPosition>();
		if(existingTween != null)
			Destroy(existingTween);
		existingTween = (TweenPosition)gameObject.AddComponent("TweenPosition");
		existingTween.duration = 1f;
		existingTween.delay = 0;
		existingTween.method = UITweener.Method.BounceIn;
		existingTween.from = new Vector3(originalPosition.x, originalPosition.y + 250, originalPosition.z);
		existingTween.to = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
		existingTween.enabled = true;
	}
	public void Hide(){
		if(fixedPosition)
			return;
		TweenPosition existingTween = GetComponent<TweenPosition>();
		if(existingTween != null)
			Destroy(existingTween);
		existingTween = (TweenPosition)gameObject.AddComponent("TweenPosition");
		existingTween.duration = 0.5f;
		existingTween.method = UITweener.Method.EaseOut;
		existingTween.from = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
		existingTween.to = new Vector3(originalPosition.x, originalPosition.y + 250, originalPosition.z);
		existingTween.enabled = true;
	}
}
