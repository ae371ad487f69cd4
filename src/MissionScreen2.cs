/*
 * Drives the end-of-run mission screen for three mission rows: it counts each displayed percentage
 * up to the mission's real progress, ticks missions reaching 100%, flies their checkmark into the
 * next empty progress box, then either slides the row out and a replacement in or, when every
 * progress box is filled, shows the level-up and unlock screens. The animation is a chain of tween
 * callbacks that ends by setting increasingPercentages again, so Update keeps counting until no
 * mission finishes. A press speeds things up through skipping and shortened tween durations, and
 * skip buttons buy a mission's completion with candies.
 */
using UnityEngine;
using System.Collections.Generic;




public class MissionScreen2 : MonoBehaviour 
{
	public GameObject child;
	
	/// <summary>
	/// While true, Update advances the percentage labels each frame; Progress and MissionIn set it
	/// and Update clears it when counting is done.
	/// </summary>
	private bool increasingPercentages=false;
	
	public List<UICheckbox> missionCheckboxes;
	
	public List<UICheckbox> progressCheckboxes;
	
	public List<MissionButton> skipButtons;
	
	public List<UISprite> missionCheckmarks;
	
	public List<UILabel> missionProgressLabels;
	
	public List<UILabel> skipCosts;
	public List<UILabel> newLabels;
	
	public List<TweenScale> checkBounceTweens;
	
	public List<UISprite> missionEmptyCheckSprites;
	
	public List<GameObject> missionsInProgress;
	
	public List<GameObject> missionsEnded;
	
	public UILabel scoreMultiplier;
	
	public UISprite flyingCheckmark;
	
	public GameObject checkMarks;
	
	public GameObject maxCombo;
	
	/// <summary>
	/// One flag per mission, set when its check bounce tween ends; counting for a mission at 100%
	/// is not done until its flag is set.
	/// </summary>
	private List<bool> checkAnimationFinished = new List<bool>(3);
		
	public UnlockScreen unlockScreen;
	
	public System.Action progressFinished;
	
	public AudioClip CheckSound;
	public AudioClip LevelUpSound;
	public AudioClip NewMissionSound;
	public AudioClip ItemUnlockSound;
	public AudioClip SkipPopupSound;
	
	/// <summary>
	/// Local-space distance a mission row slides out to the right and back in.
	/// </summary>
	private int missionShift;
	
	/// <summary>
	/// Row chosen by SkipMission1, SkipMission2 or SkipMission3; read later by ValidateMissionSkip,
	/// possibly only after a purchase completes.
	/// </summary>
	private int skipMissionIndex = -1;
	
	/// <summary>
	/// Set by a press; doubles the counting speed and makes SetTweenDuration apply 0.2 s instead of
	/// the recorded durations.
	/// </summary>
	private bool skipping = false;
	
	/// <summary>
	/// Each tween's duration as first seen, so durations shortened while skipping can be restored.
	/// </summary>
	private Dictionary<UITweener, float> originalDurations;
			
	void Start()
	{
		// Read here: the engine does not allow screen queries in a field initializer.
		missionShift = Mathf.CeilToInt(Screen.width*0.00625f);
		// A completed candy purchase goes straight to ValidateMissionSkip; Desactivate removes
		// this subscription.
		Managers.TAM.purchaseComplete += ValidateMissionSkip;
		
		originalDurations = new Dictionary<UITweener, float>();
		
		// Durations of every child tweener are recorded here, before any press can shorten them.
		var tweeners = gameObject.GetComponentsInChildren<UITweener>();
		
		foreach (UITweener tween in tweeners)
		{
			originalDurations[tween] = tween.duration;
		}
	
		
		foreach (UILabel label in skipCosts)
		{
			label.text = Managers.MissionManager.skipCost.ToString();
		}
	}
	
	public void UpdateUnlockPosition()
	{
		unlockScreen.transform.parent = gameObject.transform.parent;
		unlockScreen.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Fills row i from the manager's current missions; newVisible shows the new-mission label on a
	/// freshly replaced row.
	/// </summary>
	private void SetMissionValue(int i, bool newVisible)
	{
		newLabels[i].gameObject.SetActive(newVisible);
		
		List<Mission> missions = Managers.MissionManager.currentMissions;
		
		missionEmptyCheckSprites[i].gameObject.SetActive(true);
		
		UICheckbox box = missionCheckboxes[i];
		
		UILabel[] allLabels = box.GetComponentsInChildren<UILabel>();
		
		UILabel missionLabel = null;
		
		// The mission text is found by object name among the checkbox's child labels; if several
		// match, the last one wins.
		foreach (UILabel label in allLabels)
		{
			if (label.gameObject.name == "MissionText")
			{
				missionLabel = label;
			}
		}
		
		
		if (i < missions.Count && missions[i]!=null)
		{
			string missionText = Localization.Localize(missions[i].missionText);
			
			missionLabel.text = missionText;
			
			// Starting at 0% lets the counting loop climb from zero; an empty label marks a row
			// with no live count.
			missionProgressLabels[i].text = "0%";
		}
		else
		{
			// The index that is asked doesn't exist, which means previsous missions were not replaced
			SetMissionEnd(i);
		}
		
	}
	/// <summary>
	/// The cleared progress text makes the counting loop treat this row as already at 100 without
	/// ticking it.
	/// </summary>
	private void SetMissionEnd(int missionIndex)
	{
		// Deactivate every bit of UI for the mission, and show the mission-ended gameobject
		
		missionsInProgress[missionIndex].SetActive(false);
		missionsEnded[missionIndex].SetActive(true);
		
		missionProgressLabels[missionIndex].text = string.Empty;
		
		missionCheckboxes[missionIndex].isChecked = false;
		
	}
	
	private void SetMissionValues()
	{
		for (int i=0;i<3;i++)
		{
			SetMissionValue(i,false);
		}
	}
	
	/// <summary>
	/// Checks one progress box per XP point in the current level and shows the multiplier as level
	/// plus one, so level 2 shows x3.
	/// </summary>
	private void SetProgress()
	{
		int xpInLevel = Managers.MissionManager.CurrentXPInLevel;
			
		for (int i = 0; i < 3; i++)
		{
			progressCheckboxes[i].isChecked = false;	
		}
		
		for (int i = 0; i < xpInLevel; i++)
		{
			progressCheckboxes[i].isChecked = true;	
		}
		
		scoreMultiplier.text = "x" + (Managers.MissionManager.PlayerLevel+1).ToString();
	}
	
	
	/// <summary>
	/// Resets the screen for a new result before Progress starts counting; skip buttons stay
	/// disabled until ProgressFinished.
	/// </summary>
	public void Show()
	{
		child.gameObject.SetActive(true);
		
		skipping = false;
		
		checkAnimationFinished = new List<bool>(3);
			
		for (int i=0; i<3; i++)
		{
			skipButtons[i].isEnabled = false;
			
			missionCheckboxes[i].isChecked = false;	
			
			checkAnimationFinished.Add(false);
		}
		
		SetMissionValues();
		
		SetProgress();
	}
	
	public void Progress()
	{
		// The collider lets presses reach OnPress while the screen animates; ProgressFinished
		// disables it again.
		collider.enabled = true;
		
		increasingPercentages = true;
	}
	
	/// <summary>
	/// Returns -1 when none of the first three missions is finished.
	/// </summary>
	private int GetFirstMissionFinishedIndex()
	{
		for (int i=0; i<3; i++)
		{
			if (Managers.MissionManager.currentMissions[i] && Managers.MissionManager.currentMissions[i].finished)
			{
				return i;
			}	
		}
		
		return -1;
	}
	
	private void ReplaceMission()
	{
		Debug.Log("Replace mission");
		Managers.Sound.PlaySound(NewMissionSound);
		int index = GetFirstMissionFinishedIndex();
		
		// Slides the finished row right by missionShift; MissionOut runs when that tween ends.
		TweenPosition tween = missionCheckboxes[index].GetComponent<TweenPosition>();
		Vector3 originalCheckboxPos = missionCheckboxes[index].transform.localPosition;
		
		tween.from = originalCheckboxPos;
		tween.to = new Vector3(originalCheckboxPos.x+missionShift, originalCheckboxPos.y, originalCheckboxPos.z);
		
		// The callback is attached only once because the same tween is reused for every
		// replacement.
		if (tween.onFinished == null)
		{
			tween.onFinished = MissionOut;
		}
		
		SetTweenDuration(tween);
		
		tween.Reset();
		
		tween.Play(true);
		
	}
	
	private void MissionOut(UITweener missionOut)
	{
		Managers.Sound.PlaySound(NewMissionSound);
		
		// The manager decides which slot is refilled, and its index picks the row to rewrite.
		int index = Managers.MissionManager.ReplaceFirstFinishedMission();
		
		SetMissionValue(index, true);
		
		Vector3 pos = missionOut.gameObject.transform.localPosition;
		
		// The row jumps from one shift right of its start to one shift left, then slides back:
		// with a shift of 8 and start x 0 it moves from -8 to 0.
		missionOut.gameObject.transform.localPosition = new Vector3(pos.x - 2*missionShift, pos.y, pos.z);
		
		TweenPosition2 tween = missionOut.gameObject.GetComponent<TweenPosition2>();
		
		tween.from = new Vector3(pos.x - 2*missionShift, pos.y, pos.z);
		tween.to = new Vector3(pos.x-missionShift, pos.y, pos.z);
		
		if (tween.onFinished == null)
		{
			tween.onFinished = MissionIn;
		}
		
		SetTweenDuration(tween);
		
		tween.Reset();
		tween.Play(true);
					
	}
	
	private void MissionIn(UITweener missionIn)
	{
		// Restarts counting, so the new mission can finish in the same pass and run the chain
		// again.
		increasingPercentages = true;
	}
	
	private void CheckMultiplierEnd()
	{
		Debug.Log("Check multiplier end");
		
		Managers.MissionManager.ValidateMission();
		
		// No empty progress box left means all three are filled, which is a level up.
		if (GetFirstEmptyProgressionCheckbox() == null)
		{
			// Level up!
			Dictionary<string, string> eventParams = new Dictionary<string, string>();
			eventParams["LEVEL"] = Managers.MissionManager.PlayerLevel.ToString();
			TrackingManager.SendEvent("GAME_LEVEL_REACHED", eventParams);
			
			Debug.Log("LEVEL UP");
			
			if (AppRating.canPrompForAppRating())
			{
				// Prompts when the level reaches the stored threshold and moves it five levels on:
				// reaching level 10 with threshold 10 prompts and sets the next at 15.
				int nextRatingAtLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PLAYER_LEVEL_NEXT_RATING, true);
	            if (Managers.MissionManager.PlayerLevel >= nextRatingAtLevel)
				{
	                Managers.GameWatches.setWatchValue(GameWatches.GameWatch.PLAYER_LEVEL_NEXT_RATING, nextRatingAtLevel + 5);
	                AppRating.promptAppRating(Localization.instance.Get("APP_RATING_PLAYER_LEVEL"));
	            }
			}
		
			
			// Tells UnlockedScreenClosed that the level panel is the one being closed.
			unlockLevel = true;
			// Subscribed only once; the handler stays attached for later level-ups.
			if (unlockScreen.screenClosed == null)
			{
				unlockScreen.screenClosed += UnlockedScreenClosed;	
			}
			skipping = false;
			Managers.Sound.PlaySound(ItemUnlockSound);
			unlockScreen.Show(Managers.MissionManager.PlayerLevel);
		}
		else
		{ 
			ReplaceMission();
		}
	}
	
	private bool unlockLevel = false;
	/// <summary>
	/// Runs on every unlock screen hide: after the level panel it shows any projectile unlocked at
	/// that level, whose own closing then takes the else branch; otherwise the progress boxes are
	/// refreshed for the new level and the finished mission is replaced.
	/// </summary>
	private void UnlockedScreenClosed()
	{
		if (unlockLevel == true)
		{
			unlockLevel = false;
			
			ProjectileType projType = Managers.MissionManager.UnlockedProjectileAtLevel(Managers.MissionManager.PlayerLevel);
			
			if (projType != ProjectileType.none)
			{
				skipping = false;
				unlockScreen.Show(projType);
				Managers.Sound.PlaySound(ItemUnlockSound);
			}
			else
			{
				SetProgress();
				ReplaceMission();
			}
		}
		else
		{
			SetProgress();
			ReplaceMission();
		}
	}

	
	/// <summary>
	/// Returns null when all three progress boxes are checked.
	/// </summary>
	private UICheckbox GetFirstEmptyProgressionCheckbox()
	{
		UICheckbox result = null;
		
		for (int i=0; i<3;i++)
		{
			if (!progressCheckboxes[i].isChecked) 
			{
				result = progressCheckboxes[i];
				break;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Flies the spare checkmark from the finished mission's check to the next empty progress box;
	/// both bounds are taken relative to this screen so the tween can use them as local positions.
	/// </summary>
	private void MoveTicker(int missionIndex)
	{
		flyingCheckmark.gameObject.SetActive(true);
		missionEmptyCheckSprites[missionIndex].gameObject.SetActive(false);
		
		Bounds sourceBound = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, missionCheckmarks[missionIndex].gameObject.transform);
		
		Vector3 sourceCenter = sourceBound.center;
		
		UICheckbox box = GetFirstEmptyProgressionCheckbox();
		
		Bounds targetBounds = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, box.GetComponentInChildren<UISprite>().gameObject.transform);
		
		Vector3 targetCenter = targetBounds.center;
				
		TweenPosition tween = flyingCheckmark.GetComponent<TweenPosition>();
		
		tween.from = new Vector3(sourceCenter.x, sourceCenter.y, flyingCheckmark.transform.localPosition.z);
		tween.to = new Vector3(targetCenter.x, targetCenter.y, flyingCheckmark.transform.localPosition.z);
		
		tween.enabled = true;
		
		SetTweenDuration(tween);
		
		tween.Reset();
		tween.Play(true);
		
		if (tween.onFinished == null)
		{
			tween.onFinished = TickerMoveFinish;
		}
		
	}
	
	/// <summary>
	/// The checkmark has landed, so a scale pop plays and TickerScaleFinished follows.
	/// </summary>
	private void TickerMoveFinish(UITweener tweener)
	{
		Managers.Sound.PlaySound(CheckSound);
		TweenScale scaleTween = flyingCheckmark.GetComponent<TweenScale>();
		scaleTween.enabled = true;
		scaleTween.Reset();
		
		SetTweenDuration(scaleTween);
		
		if (scaleTween.onFinished == null)
		{
			scaleTween.onFinished = TickerScaleFinished;
		}
		
		scaleTween.Play(true);
	}
	
	private void TickerScaleFinished(UITweener tweener)
	{
		UICheckbox box = GetFirstEmptyProgressionCheckbox();
		
		// Fills the same box the checkmark flew to, since none was checked in between.
		box.isChecked = true;
		
		flyingCheckmark.gameObject.SetActive(false);
		
		CheckMultiplierEnd();
	}
	
	/// <summary>
	/// Unchecks the finished row and clears its label before its checkmark flies to the progress
	/// row.
	/// </summary>
	private void FinishAndReplace()
	{
		// mission finished and not all missions validated
		int index = GetFirstMissionFinishedIndex();
		
		missionCheckboxes[index].isChecked = false;
		
		missionProgressLabels[index].text = string.Empty;
				
		MoveTicker(index);
	}
	
	
	/// <summary>
	/// Sets the flag for the mission whose index CheckTicker stored in the tween's tag.
	/// </summary>
	private void tickerAppeared(UITweener ts)
	{
		int index = int.Parse(ts.tag);
		
		ts.enabled = false;
		
		checkAnimationFinished[index] = true;
	}
	
	private void CheckTicker(int missionIndex)
	{
		// Flag check & Play sound, but don't boucne on it
		Managers.Sound.PlaySound(CheckSound);
		
		missionProgressLabels[missionIndex].text = string.Empty;
		
		missionCheckboxes[missionIndex].isChecked = true;
		
		TweenScale tween = checkBounceTweens[missionIndex];
		tween.enabled = true;
		
		if (tween.onFinished == null)
		{
			tween.onFinished = tickerAppeared;
		}
		
		// The index travels in the tag so tickerAppeared, shared by all three bounce tweens, knows
		// which flag to set.
		tween.tag = missionIndex.ToString();
		
		tween.Reset();
		
		SetTweenDuration(tween);
		
		tween.Play(true);
	}
	

	/// <summary>
	/// Advances each live mission's label by one step; increasingDone stays true only if every
	/// label reached its progression and every mission at 100% finished its bounce, and
	/// missionFinished reports any mission at 100%.
	/// </summary>
	private void IncreasePercentagesAndTick(ref bool increasingDone, ref bool missionFinished)
	{
		increasingDone = true;
		
		for (int i = 0; i < Managers.MissionManager.currentMissions.Count; i++)
		{
			if (Managers.MissionManager.currentMissions[i] == null) continue;
			
			int progression = Managers.MissionManager.currentMissions[i].Progression;
			// An empty label starts from 100, so a cleared row counts as already checked and is
			// not ticked again.
			int current = 100;
			if (missionProgressLabels[i].text!=string.Empty)
			{
				// Parses the label without its trailing percent sign: "57%" gives 57.
				current = int.Parse(missionProgressLabels[i].text.Remove(missionProgressLabels[i].text.Length-1));
			}
			
			bool wasInCheck = false;
			if (current == 100)
			{
				wasInCheck = true;	
			}
			
			// We're going towards FF for fastforwarding
			// At least one point a frame, or a frame shorter than 1/100 s would truncate the step to 0.
			current = Mathf.Min(progression, current + (int)Mathf.Max(1, Time.deltaTime * (skipping?200:100)));
			
			increasingDone &= current == progression && (progression!=100 || checkAnimationFinished[i]);	
			missionFinished |= current == 100;
			
			if (missionProgressLabels[i].text!=string.Empty)
			{
				missionProgressLabels[i].text = current + "%";
			}
			
			// Ticks only on the frame a label crosses into 100.
			if (!wasInCheck && current == 100)
			{
				// We dont want to check more than once per mission happening in game
				CheckTicker(i);	
			}
			
		}
	}
	
	/// <summary>
	/// Counting ended with no newly finished mission: skip buttons come back, presses stop being
	/// received and progressFinished is raised.
	/// </summary>
	private void ProgressFinished()
	{
		// If every mission are finished, show max mult
		
		for (int i = 0; i < 3; i++)
		{
			skipButtons[i].isEnabled = true;	
		}
		
		collider.enabled = false;
		
		increasingPercentages = false;
		
		bool everyMissionFinished = true;
		
		foreach (Mission mission in Managers.MissionManager.currentMissions)
		{
			if (mission)
			{
				// Rows with no mission are ignored; one unfinished or unvalidated mission keeps
				// the normal display.
				everyMissionFinished &= mission.finished && mission.validated;
			}
		}
		
		if (everyMissionFinished)
		{
			checkMarks.SetActive(false);
			maxCombo.SetActive(true);
			// With all missions done, the multiplier shows the current level rather than level
			// plus one.
			scoreMultiplier.text = "x" + Managers.MissionManager.PlayerLevel.ToString();
		}
		
		
		if (progressFinished!=null)
			progressFinished();
	}
	
	void Update () 
	{
		if (increasingPercentages)
		{
			bool done = false;
			
			bool missionFinished = false;
			
			IncreasePercentagesAndTick(ref done, ref missionFinished);
			
			if (done)
			{
				Debug.Log ("Increasing percentages done");
				
				increasingPercentages = false;
				
				if (missionFinished)
				{
					// A mission reached 100%, so the checkmark chain starts; it restarts counting
					// when it ends.
					FinishAndReplace();
				}
				else
				{
					ProgressFinished();	
				}
					
			}
		}
	}
	
	/// <summary>
	/// A press during counting jumps each unfinished label to one below its target, so the next
	/// Update step reaches the target and still ticks missions hitting 100%; a press with nothing
	/// left to jump shortens all running tweens instead.
	/// </summary>
	public void OnPress()
	{
		Debug.Log("Pressed");
		
		if (increasingPercentages)
		{
			skipping = true;
			bool stepResult = false;
			
			for (int i = 0; i < Managers.MissionManager.currentMissions.Count; i++)
			{
				if (!Managers.MissionManager.currentMissions[i]) continue;
				int progression = Managers.MissionManager.currentMissions[i].Progression;
				if (missionProgressLabels[i].text!=string.Empty)
				{
					int current = int.Parse(missionProgressLabels[i].text.Remove(missionProgressLabels[i].text.Length-1));
					if (current!=progression)
					{
						// A mission at 80% showing 35% jumps to 79%.
						missionProgressLabels[i].text = (progression-1).ToString()+"%";
						stepResult = true;
					}
				}
			}
				
			if (stepResult)
			{
				Debug.Log("Percentage skipped");
				return;
			}
		}
		
		
		Debug.Log("Skipping tween");
		
		var tweens = gameObject.GetComponentsInChildren<UITweener>();
		foreach (UITweener t in tweens)
		{
			if (t.enabled)
			{
				if (!originalDurations.ContainsKey(t))
				{
					originalDurations[t] = t.duration;	
				}
				
				// Tweens carrying DontAccelerateTween keep their duration.
				if (t.gameObject.GetComponent<DontAccelerateTween>() == null)
				{
					t.duration = 0.2f;	
				}
			}
		}
		
		skipping = true;
		
	}
	
	/// <summary>
	/// The first time a tween is seen its duration is only recorded; afterwards it gets 0.2 s while
	/// skipping or its recorded value otherwise.
	/// </summary>
	private void SetTweenDuration(UITweener tween)
	{
		if (!originalDurations.ContainsKey(tween))
		{
			originalDurations[tween] = tween.duration;	
		}
		else if (skipping)
		{
			tween.duration = 0.2f;
		}
		else
		{
			tween.duration = originalDurations[tween];
		}
	}
	
	public void SkipMissionConfirmed()
	{
		// If not eough candies, start purchase flow
		
		
		if (Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true) < Managers.MissionManager.skipCost)
		{
			// Only the shortfall is bought: cost 10 with 4 held buys 6, and ValidateMissionSkip
			// then runs from purchaseComplete.
			Managers.TAM.PurchaseCandies(Managers.MissionManager.skipCost-(int)Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true));	
		}
		else
		{
			// Then decrease the Candy amount
			// Launch Mission check-mark
			ValidateMissionSkip();	
		}
		
		
	}
	
	private void ValidateMissionSkip()
	{
		
		// Charges the skip cost and saves at once, then reruns the counting loop so the skipped
		// mission goes through the normal check and replacement.
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CURRENT_CANDIES, -Managers.MissionManager.skipCost);
						
		Managers.GameWatches.SaveWatches();
		
		
		// Validate mission is only called when progress is finished, don't want to go twice in that function
		for (int i = 0; i < 3; i++)
		{
			if (skipButtons[i] != null)
			{
				skipButtons[i].isEnabled = false;
			}
		}
		
		// skipMissionIndex still holds the row whose button opened the popup.
		Managers.MissionManager.SkipMission(Managers.MissionManager.currentMissions[skipMissionIndex]);
		
		Progress();
	}
	
	private void SkipMissionDismissed()
	{
		// The popup was cancelled, so the buttons come back without any charge.
		foreach (MissionButton b in skipButtons)
		{
			b.isEnabled = true;	
		}
	}
	
	
	private void SkipMission1()
	{
		// Each skip handler stores its row index before opening the confirmation popup with that
		// mission's text.
		skipMissionIndex = 0;
		
		Managers.Sound.PlaySound(SkipPopupSound);

		Debug.Log("Skip mission 1");
		
		Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_SKIP_MISSION, SkipMissionConfirmed, SkipMissionDismissed, Managers.MissionManager.currentMissions[skipMissionIndex].missionText);
		
	}
	
	private void SkipMission2()
	{
		skipMissionIndex = 1;
		
		Managers.Sound.PlaySound(SkipPopupSound);
		
		Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_SKIP_MISSION, SkipMissionConfirmed, SkipMissionDismissed, Managers.MissionManager.currentMissions[skipMissionIndex].missionText);
		
	}
	
	private void SkipMission3()
	{
		skipMissionIndex = 2;
		
		Managers.Sound.PlaySound(SkipPopupSound);
		
		Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_SKIP_MISSION, SkipMissionConfirmed, SkipMissionDismissed, Managers.MissionManager.currentMissions[skipMissionIndex].missionText);
		
	}

	public void Desactivate()
	{
		// Desactivate the events
		Managers.TAM.purchaseComplete -= ValidateMissionSkip;
	}
	
	void OnDestroy()
	{
		// Unsubscribing here stops later purchases from reaching this screen.
		Desactivate();
	}
}
