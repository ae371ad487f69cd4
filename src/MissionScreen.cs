/*
 * Drives the mission panel, which shows up to three current missions from MissionManager with
 * checkboxes, progress percentages, checkmarks, optional skip buttons and a three-step XP bar.
 * Show fills the slots and fades them in, and SlideIn moves the panel on from the right. When the
 * slide ends, Progress runs; if a finished mission was shown, RefreshMissions counts the XP it
 * earned and asks the manager for new missions. A coroutine then fades the old slots out, refills
 * them and fades them back in. Update moves the bar by the pending wonXP using unscaled time and
 * calls LevelUp when the bar is nearly full. The refreshing flag blocks skip requests until the
 * coroutine has refilled the slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionScreen : IgnoreTimeScale
{
    public bool ShowSkipButton = false;
    public List<UICheckbox> missions;
    public List<SeltaVioButton> skipButtons;
    public List<UILabel> progressionLabels;
    public List<UISprite> checkmarks;
    public UIFilledSprite progress;
    public UIPanel child;
    public UILabel multiplier;
    public GameObject checkBoxesPanel;
    public UIPanel skipButtonsPanel;
    public GameObject missionsPanel;
    public UILabel xpCount;
    private float wonXP = 0.0f;
    private bool displaySkipButton = false;
	private bool missionHasBeenFinished = false;
    private int currentLevel = 0;
    private bool fadedOut = false;
    private bool refreshing = false;

    /// <summary>
    /// Removes the alpha tweens left by earlier fades, because each fade adds new TweenAlpha
    /// components. It checks the children of checkBoxesPanel and the skipButtonsPanel object
    /// itself.
    /// </summary>
    private void CleanTweens()
    {
        TweenAlpha[] aTweenAlphas = checkBoxesPanel.GetComponentsInChildren<TweenAlpha>();
        foreach (TweenAlpha aT in aTweenAlphas)
        {
            Destroy(aT);
        } // foreach
        aTweenAlphas = skipButtonsPanel.gameObject.GetComponents<TweenAlpha>();
        foreach (TweenAlpha aT in aTweenAlphas)
        {
            Destroy(aT);
        } // foreach
    }

    void FadeMissionsIn(float duration)
    {
        // Later calls to SetCheckMarkActive read this flag so that newly shown checkmarks match
        // the current fade state.
        fadedOut = false;
        CleanTweens();
        UIWidget[] aWidget = checkBoxesPanel.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget aWidg in aWidget)
        {
            FadeWidgetIn(aWidg.gameObject, duration);
        } // foreach
        foreach (UILabel aWidg in progressionLabels)
        {
            FadeWidgetIn(aWidg.gameObject, duration);
        } // foreach
        FadeWidgetIn(skipButtonsPanel.gameObject, duration);
    }

    void FadeMissionsOut(float duration)
    {
        fadedOut = true;
        CleanTweens();
        UIWidget[] aWidget = checkBoxesPanel.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget aWidg in aWidget)
        {
            FadeWidgetOut(aWidg.gameObject, duration);
        } // foreach
        foreach (UILabel aWidg in progressionLabels)
        {
            FadeWidgetOut(aWidg.gameObject, duration);
        } // foreach
        FadeWidgetOut(skipButtonsPanel.gameObject, duration);
    }

    void SetCheckMarkActive(int i, bool active)
    {
        checkmarks[i].gameObject.SetActive(active);
        // Sets alpha directly so a checkmark switched on during a fade-out stays invisible, and
        // one switched on while visible shows at once.
        checkmarks[i].alpha = fadedOut == true ? 0.0f : 1.0f;
    }

    void SetButtonActive(GameObject button, bool active)
    {
        // A button is shown only if the slot allows it and the last Show call asked for skip
        // buttons.
        bool activeCheck = active && displaySkipButton;
        button.SetActive(activeCheck);
    }

    void SetMissionValues()
    {
        List<Mission> missions = Managers.MissionManager.currentMissions;
		missionHasBeenFinished = false;
        // The loop always fills three slots, so the missions, progressionLabels, skipButtons and
        // checkmarks lists each need at least three entries. Slots that have no mission, or a null
        // one, show the EMPTY_MISSION text.
        for (int i = 0; i < 3; ++i)
        {
            UICheckbox aCheck = this.missions[i];            
            UILabel label = aCheck.GetComponentInChildren<UILabel>();
            if (i < missions.Count && missions[i] != null)
            {
                label.text = Localization.Localize(missions[i].missionText);
                // Progress reaches 100 when a mission is done, so the label is cleared then. For
                // example, a Progression of 40 shows "40%".
                if (missions[i].DisplayProgression && missions[i].Progression != 100)
                {
                    progressionLabels[i].text = "" + missions[i].Progression + "%";
                }
                else
                {
                    progressionLabels[i].text = string.Empty;
                }
                
                if (missions[i].finished == false)
                {
                    SetButtonActive(skipButtons[i].gameObject, true);
                    SetCheckMarkActive(i, false);
                }
                else
                {
					SetButtonActive(skipButtons[i].gameObject, false);
                    SetCheckMarkActive(i, true);
                    this.missions[i].isChecked = true; // Bizarrement, le FinishedAnim se lance automatiquement
					// Progress reads this flag after the slide-in to decide whether the finished
					// missions should be replaced.
					missionHasBeenFinished = true;
                }
            }
            else
            {
                label.text = Localization.Localize("EMPTY_MISSION");
                progressionLabels[i].text = string.Empty;
                SetCheckMarkActive(i, false);
                this.missions[i].isChecked = false;
				SetButtonActive(skipButtons[i].gameObject, false);
            }
        } // for
    }

    // Called by UIEventListener on the mission Skip button. Will show a popup telling the user what will happen
	private int skipMissionIndex;
    public void SkipMission(string missionIndexString)
    {
        if (refreshing)
        {
            return;
        }

        // If the string does not parse, TryParse sets skipMissionIndex to 0.
        int.TryParse(missionIndexString, out skipMissionIndex);

        List<Mission> missions = Managers.MissionManager.currentMissions;
        string missionText = string.Empty;

        // If there is no mission at that index, the popup gets an empty mission text.
        if (skipMissionIndex < missions.Count && missions[skipMissionIndex] != null)
        {
            missionText = missions[skipMissionIndex].missionText;
        }

        Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_SKIP_MISSION, new PopupPanel.PopupConfirmedDelegate(SkipMissionConfirmed), null, missionText);
    }

    // Called by the popup if the user confirms he wants to skip the mission
	public void SkipMissionConfirmed()
	{
		MissionManager missionManager = Managers.MissionManager;
		missionManager.SkipMission(missionManager.currentMissions[skipMissionIndex]);
		// Checking the box starts its finished animation before the refresh replaces the mission.
		// Passing false skips the three-second pause, so the fade-out starts at once.
		missions[skipMissionIndex].isChecked = true;
		RefreshMissions(false);
		Debug.Log("Skip : " + skipMissionIndex);
	}

    public void RefreshLevel()
    {
        multiplier.text = "x" + Managers.MissionManager.PlayerLevel;
    }

    void FadeWidgetIn(GameObject go, float duration)
    {
        TweenAlpha tween_alpha = go.AddComponent("TweenAlpha") as TweenAlpha;
        tween_alpha.duration = duration;
        tween_alpha.delay = 0;
        tween_alpha.method = UITweener.Method.EaseIn;
        tween_alpha.from = 0.0f;
        tween_alpha.to = 1.0f;
        tween_alpha.enabled = true;
    }

    void FadeWidgetOut(GameObject go, float duration)
    {
        TweenAlpha tween_alpha = go.AddComponent("TweenAlpha") as TweenAlpha;
        tween_alpha.duration = duration;
        tween_alpha.delay = 0;
        tween_alpha.method = UITweener.Method.EaseIn;
        tween_alpha.from = 1.0f;
        tween_alpha.to = 0.0f;
        tween_alpha.enabled = true;
    }

    public void SlideIn()
    {
        // Moves the panel one screen width to the right so the slide can bring it back to x = 0.
        // Show runs before the slide so the slots are already filled when they come into view.
        child.gameObject.transform.localPosition = new Vector3(child.gameObject.transform.localPosition.x + Screen.width, child.gameObject.transform.localPosition.y, child.gameObject.transform.localPosition.z);
        Show(true);
        SlideIn aSlideIn = child.gameObject.GetComponent<SlideIn>();
        aSlideIn.from = child.gameObject.transform.localPosition;
        aSlideIn.to = new Vector3(0.0f, child.gameObject.transform.localPosition.y, child.gameObject.transform.localPosition.z);
        aSlideIn.eventReceiver = this.gameObject;
        // The slide calls Progress when it ends, which starts the mission refresh if any mission
        // was finished.
        aSlideIn.callWhenFinished = "Progress";
        aSlideIn.Reset();
        aSlideIn.enabled = true;
    }

    public void SlideOut()
    {
        SlideOut aSlideOut = child.gameObject.gameObject.GetComponent<SlideOut>();
        // Slides from x = 0 to one screen width left of the current position.
        aSlideOut.from = new Vector3(0.0f, child.gameObject.transform.localPosition.y, child.gameObject.transform.localPosition.z);
        aSlideOut.to = new Vector3(child.gameObject.transform.localPosition.x - Screen.width, child.gameObject.transform.localPosition.y, child.gameObject.transform.localPosition.z);
        aSlideOut.Reset();
        aSlideOut.enabled = true;
    }

    public void Show(bool displaySkipButton)
    {
        Debug.Log("---Shown");
        child.gameObject.SetActive(true);
        this.displaySkipButton = displaySkipButton;
        SetMissionValues();
        FadeMissionsIn(0.1f);
        RefreshLevel();
        // A level holds three XP. For example, a CurrentXPInLevel of 2 gives a fill of about 0.667
        // and the text "2/ 3".
        progress.fillAmount = Managers.MissionManager.CurrentXPInLevel / 3.0f;
        xpCount.text = Managers.MissionManager.CurrentXPInLevel + "/ 3";
    }

    public void Progress()
    {
		if (missionHasBeenFinished)
		{
			RefreshMissions(true);
		}
    }

    private void RefreshMissions(bool waitBeforeFadeOut)
    {
        // Cleared in RefreshDelayed after the fade-out, so SkipMission does nothing while the
        // slots are being replaced.
        refreshing = true;
        PrepareFinishedAnims();
        List<Mission> missions = Managers.MissionManager.currentMissions;
        bool refreshed = false;
        // Each pass adds 0.33 of bar for every finished mission in the current list, then asks the
        // manager to refresh. The loop repeats until a pass finds no finished missions.
        do
        {
            refreshed = false;
            for (int i = 0; i < 3; ++i)
            {
                if (i < missions.Count && missions[i] != null && missions[i].finished)
                {
                    refreshed = true;
					wonXP += 0.33f;
                }
            }

            if (refreshed)
            {
                Managers.MissionManager.RefreshMissions();
            }
        } while (refreshed);
        
        StartCoroutine(RefreshDelayed(waitBeforeFadeOut));
    }

    System.Collections.IEnumerator RefreshDelayed(bool waitBeforeFadeOut)
    {
        if (waitBeforeFadeOut)
        {
            // Uses realtimeSinceStartup so that the three-second pause also runs when the time
            // scale is zero.
            float pauseEndTime = Time.realtimeSinceStartup + 3.0f;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
        }
        FadeMissionsOut(1.0f);
        // Waits as long as the one-second fade-out, then refills the slots while they are
        // invisible and fades them in.
        float pauseEndTime2 = Time.realtimeSinceStartup + 1.0f;
        while (Time.realtimeSinceStartup < pauseEndTime2)
        {
            yield return 0;
        }
        refreshing = false;
        SetMissionValues();
        FadeMissionsIn(1.0f);
    }

    private void PrepareFinishedAnims()
    {
        List<Mission> missions = Managers.MissionManager.currentMissions;
        for (int i = 0; i < 3; ++i)
        {
            UICheckbox aCheck = this.missions[i];
            if (i < missions.Count && missions[i] != null && missions[i].finished)
            {
                // Checking finished slots starts their finished animation before the manager
                // replaces those missions.
                aCheck.isChecked = true;
            }
		}

		// Local "prediction" of the xp won to have smooth border bar animation
		int before = Managers.MissionManager.totalXP;
		Managers.MissionManager.RefreshMissions();
		int after = Managers.MissionManager.totalXP;
		// Each total XP point is one third of the bar. For example, going from 7 to 8 total XP
		// gives a wonXP of 0.33.
		wonXP = (after - before) * 0.33f;
    }

    public void Hide()
    {
        child.gameObject.SetActive(false);
    }

    void Start()
    {
    }

	public UnlockScreen unlockScreen;
    void LevelUp()
    {
        Debug.Log("*****************LEVELUP*****************");
        // Shows the unlock screen only if the new player level unlocks a projectile type.
        ProjectileType aType = Managers.MissionManager.UnlockedProjectileAtLevel(Managers.MissionManager.PlayerLevel);
        if (aType != ProjectileType.none)
        {
            unlockScreen.Show(aType);
        }
        RefreshLevel();
		if ( AppRating.canPrompForAppRating() ) {
			// Reads the level at which the next rating prompt is due. After a prompt, the next one
			// is due five levels later.
			int nextRatingPromptLevel = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.PLAYER_LEVEL_NEXT_RATING, true);
			if ( Managers.MissionManager.PlayerLevel >= nextRatingPromptLevel ) {
				Managers.GameWatches.setWatchValue(GameWatches.GameWatch.PLAYER_LEVEL_NEXT_RATING, nextRatingPromptLevel+5);
				AppRating.promptAppRating( Localization.instance.Get("APP_RATING_PLAYER_LEVEL") );
			}
		}
    }

    void Update()
    {
        // simplified version using real time delta to progress all the time.
        float delta = UpdateRealTimeDelta() / 2.0f;
        if (wonXP > 0.0f)
        {
            Debug.Log("delta is : " + delta);
            // If less than one frame's step remains, the step is cut down to the remaining wonXP,
            // so the bar never overshoots the earned amount.
            if (wonXP - delta < 0.0f) // Never take more than wonXP
            {
                delta = wonXP;
            }

            // Check if progressbar will be filled in the end. If yes, we reset to 0 and animate the level up
            if (progress.fillAmount + delta > 0.95f)
            {
                LevelUp();
                progress.fillAmount = 0.0f;
                wonXP = 0.0f;
            }
            else
            {
                // Modulo 1 keeps the fill inside the 0 to 1 range of the sprite.
                progress.fillAmount = (progress.fillAmount + delta) % 1.0f;
            }

            // Adds 0.03 so that a fill of 0.33 counts as one step instead of rounding down: 0.36
            // times 3 is 1.08, which floors to 1.
            xpCount.text = Mathf.FloorToInt((progress.fillAmount + 0.03f) * 3.0f) + "/ 3";
            wonXP -= delta;
        }
        else
        {
            // When no XP is pending, the bar snaps to the manager's stored value for the current
            // level.
            progress.fillAmount = Managers.MissionManager.CurrentXPInLevel / 3.0f;
        }
    }
}
