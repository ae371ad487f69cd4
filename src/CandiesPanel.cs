/*
 * Shows one counter on a single label: total candies, candies from the last run or the battery
 * count. Like Bill, it counts up toward each new value; Update polls the watch, times a count of
 * up to 2 s and pulses highlightComp on each change. Show and Hide slide it in from 250 units
 * above, and DisplayBatteries asks highlightComp to fade the panel in.
 */
using UnityEngine;

public enum DisplayType{TOTAL_CANDIES, LAST_RUN_CANDIES, TOTAL_BATTERIES}

public class CandiesPanel : MonoBehaviour
{
	public DisplayType display;
	public UILabel candiesCountLabel;
	public bool fixedPosition;
	bool shown = false;

	int currentCandies;
	int currentValue;
	int startValue;
	int aimValue;
	float currentTime;
	float totalTime;
	bool started;

	Vector3 originalPosition;

	public HighlightablePanel highlightComp;

	/// <summary>
	/// Only matters if ForceStartValueToZero is called before Start runs; the first Update then
	/// counts up from 0 instead of showing the value at once.
	/// </summary>
	bool forceStartValueToZero;

	public int CandiesToDisplay()
	{
		if(display == DisplayType.TOTAL_CANDIES)
		{
			return (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES);
		}
		else if(display == DisplayType.LAST_RUN_CANDIES)
		{
			return (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.CANDIES_COLLECTED_IN_LAST_RUN, false);
		}
		else
		{
			return (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.BATTERY_COUNT);
		}
	}

	public bool AnimationDone()
	{
		// Lets callers wait until the label has caught up with the watch; false before Start.
		return started && currentValue == CandiesToDisplay();
	}

	public void ForceStartValueToZero(){
		forceStartValueToZero = true;
	}

	void Start () {
		if(started)
			return;
		started = true;
		originalPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);
		if(!this.fixedPosition){
			transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 250, this.transform.localPosition.z);
		}
		if(forceStartValueToZero){
			currentValue = 0;
		}else{
			currentValue = CandiesToDisplay();
		}
		setValue(currentValue);
	}
	
	void Update () {
		if(Managers.Game == null)
			return;
		if(!started)
			Start();
		// aimValue starts at 0, so a nonzero watch starts a count on the first Update; when Start
		// already set currentValue to the watch, totalTime is 0 and nothing animates.
		if(aimValue != CandiesToDisplay()){
			startValue = currentValue;
			aimValue = CandiesToDisplay();
			totalTime = Mathf.Min((aimValue - startValue) / 100f, 2);
			currentTime = totalTime;

			if(highlightComp){
				highlightComp.Highlight();
			}
		}
		
		if(currentTime > 0){
			currentTime -= Time.deltaTime;
			float scoreToApply = ((totalTime - currentTime) / totalTime * (aimValue-startValue) + startValue);
			setValue((int)Mathf.Min(aimValue, scoreToApply));
		}else{
			if(currentValue != aimValue){
				setValue(aimValue);
				startValue = currentValue;
			}
		}
	}

	void setValue(int newValue){
		candiesCountLabel.text = string.Empty + newValue;
		currentValue = newValue;
	}

	void ResetUI(){
		if(!started)
			Start();
		setValue(CandiesToDisplay());
	}

	public void Reset(){
		ResetUI();
	}

	public void Show(){
		// The battery counter never slides in during redecoration mode.
		if(fixedPosition || (Managers.Game.redecorationMode && display == DisplayType.TOTAL_BATTERIES))
			return;
		shown = true;
		TweenPosition existingTween = GetComponent<TweenPosition>();
		if(existingTween != null)
			Destroy(existingTween);
		existingTween = (TweenPosition)gameObject.AddComponent("TweenPosition");
		existingTween.duration = 1.2f;
		existingTween.delay = 0;
		existingTween.method = UITweener.Method.BounceIn;
		existingTween.from = new Vector3(originalPosition.x, originalPosition.y + 250, originalPosition.z);
		existingTween.to = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
		existingTween.enabled = true;
	}

	public void Hide(){
		// Unlike Bill.Hide, this skips the tween unless Show ran, so a panel already up is not
		// slid up again.
		if(fixedPosition || !shown)
			return;
		shown = false;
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

	public void DisplayBatteries(){
		DisplayBatteries(false);
	}

	public void DisplayBatteries(bool autoHide){
		// 4 makes HighlightablePanel fade the panel out after 4 s; 0 leaves it shown until Hide is
		// called.
		highlightComp.Display(autoHide? 4 : 0);
	}

	public void HideBatteries(){
	}

}
