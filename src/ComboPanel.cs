/*
 * Shows the player level from MissionManager as a combo count and pulses it whenever that level
 * changes. Start finds the two child labels by path and parks the panel 250 units above its scene
 * position. animateCombo starts scale-up tweens, and their finish callbacks chain to scale-down
 * tweens and then to ComboAnimDone. ComboAnimDone removes them so the next change can pulse again.
 * Show and Hide slide the panel in and out.
 */
using UnityEngine;

public class ComboPanel : MonoBehaviour {
		
	private UILabel comboLabel;
	private UILabel xLabel;
	bool started;
	
	Vector3 originalPosition;
	Vector3 originalComboScale;
	Vector3 originalXScale;

	/// <summary>
	/// Starts at 1, so level 1 at start sets no label text and plays no pulse.
	/// </summary>
	int currentPlayerLevel = 1;

	void Start ()
	{
		started=true;

		// GameObject.Find searches the scene by a path built from this object's name, so the name
		// must be unique and the children must keep these names.
		comboLabel = GameObject.Find(gameObject.name+"/BonusCountLabel").GetComponent<UILabel>();
		originalComboScale = comboLabel.transform.localScale;
		xLabel = GameObject.Find(gameObject.name+"/XLabel").GetComponent<UILabel>();
		originalXScale = xLabel.transform.localScale;
		
		originalPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
		transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 250, this.transform.localPosition.z);
	}
	
	void Update ()
	{
		if(Managers.Game == null)
			return;
		if(!started)
			Start();
		
		// A level change during a running pulse still updates the text, but animateCombo returns
		// early, so no new pulse plays.
		if(currentPlayerLevel != Managers.MissionManager.PlayerLevel)
		{
			setComboValue(Managers.MissionManager.PlayerLevel);
			animateCombo();
		}
	}
	
	void ResetUI()
	{
		if(started){
			setComboValue(Managers.MissionManager.PlayerLevel);
		}
	}

	public void setComboValue(int combo){
		currentPlayerLevel = combo;
		comboLabel.text = string.Empty + combo;
	}
	
	public void Reset(){
		ResetUI();
	}
	
	private void animateCombo()
	{
		// The x label's tween marks a pulse in progress. It stays attached until ComboAnimDone,
		// about 0.5 s after the start: 0.1 s delay, 0.2 s up and 0.2 s down on the combo label.
		TweenScale existingTween = xLabel.GetComponent<TweenScale>();
		if(existingTween != null)
		{
			return; // ongoing animation
		}
		existingTween = (TweenScale)xLabel.gameObject.AddComponent("TweenScale");
		existingTween.duration = 0.2f;
		existingTween.style = UITweener.Style.Once;
		existingTween.method = UITweener.Method.EaseOut;
		existingTween.from = originalXScale;
		existingTween.to = new Vector3(1.5f * originalXScale.x,
		                               1.5f * originalXScale.y,
		                               1.5f * originalXScale.z);
		// callWhenFinished names the method sent to eventReceiver, so renaming xComboScaleUpDone
		// or the other callbacks breaks the chain without an error.
		existingTween.callWhenFinished = "xComboScaleUpDone";
		existingTween.eventReceiver = gameObject;
		existingTween.enabled = true;
		
		TweenScale existingTween2 = comboLabel.GetComponent<TweenScale>();
		existingTween2 = (TweenScale)comboLabel.gameObject.AddComponent("TweenScale");
		existingTween2.duration = 0.2f;
		// The count pops 0.1 s after the x, giving a staggered effect.
		existingTween2.delay = 0.1f;
		existingTween2.style = UITweener.Style.Once;
		existingTween2.method = UITweener.Method.EaseOut;
		existingTween2.from = originalComboScale;
		existingTween2.to = new Vector3(1.5f * originalComboScale.x,
		                               1.5f * originalComboScale.y,
		                               1.5f * originalComboScale.z);
		existingTween2.callWhenFinished = "comboScaleUpDone";
		existingTween2.eventReceiver = gameObject;
		existingTween2.enabled = true;

	}

	void comboScaleUpDone()
	{
		// Removes the scale-up tween before adding the scale-down one, so the label holds a single
		// TweenScale.
		TweenScale existingTween = comboLabel.GetComponent<TweenScale>();
		if(existingTween != null)
			Destroy(existingTween);
		existingTween = (TweenScale)comboLabel.gameObject.AddComponent("TweenScale");
		existingTween.duration = 0.2f;
		existingTween.style = UITweener.Style.Once;
		existingTween.method = UITweener.Method.EaseIn;
		existingTween.from = new Vector3(1.5f * originalComboScale.x,
		                                 1.5f * originalComboScale.y,
		                                 1.5f * originalComboScale.z);
		existingTween.to = new Vector3(1f * originalComboScale.x,
		                               1f * originalComboScale.y,
		                               1f * originalComboScale.z);
		// Only the combo label's down tween ends the pulse; the x label's finishes earlier, at 0.4
		// s, with no callback.
		existingTween.callWhenFinished = "ComboAnimDone";
		existingTween.eventReceiver = gameObject;
		existingTween.enabled = true;
	}
	
	void xComboScaleUpDone()
	{
		TweenScale existingTween = xLabel.GetComponent<TweenScale>();
		if(existingTween != null)
			Destroy(existingTween);
		existingTween = (TweenScale)xLabel.gameObject.AddComponent("TweenScale");
		existingTween.duration = 0.2f;
		existingTween.style = UITweener.Style.Once;
		existingTween.method = UITweener.Method.EaseIn;
		existingTween.from = new Vector3(1.5f * originalXScale.x,
		                                 1.5f * originalXScale.y,
		                                 1.5f * originalXScale.z);
		existingTween.to = new Vector3(1f * originalXScale.x,
		                               1f * originalXScale.y,
		                               1f * originalXScale.z);
		existingTween.enabled = true;
	}
	
	void ComboAnimDone()
	{
		// Removing both tweens clears the marker animateCombo checks, which allows the next pulse.
		var existingTween = comboLabel.GetComponent<TweenScale>();
		if(existingTween != null)
			Destroy(existingTween);
		var existingTween2 = xLabel.GetComponent<TweenScale>();
		if(existingTween2 != null)
			Destroy(existingTween2);
	}


	public void Show(){
		TweenPosition existingTween = GetComponent<TweenPosition>();
		if(existingTween != null)
			Destroy(existingTween);
		existingTween = (TweenPosition)gameObject.AddComponent("TweenPosition");
		existingTween.duration = 1.0f;
		// The 0.2 s delay makes this panel start moving after undelayed panels shown at the same
		// moment.
		existingTween.delay = 0.2f;
		existingTween.method = UITweener.Method.BounceIn;
		existingTween.from = new Vector3(originalPosition.x, originalPosition.y + 250, originalPosition.z);
		existingTween.to = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
		existingTween.enabled = true;
	}
	public void Hide(){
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
