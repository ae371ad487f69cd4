/*
 * Builds the in-game HUD and switches it on and off. Show resets and reveals the sub-panels and
 * fades in the pause button, and on level index 1 it offers head-start buttons the player has
 * unlocked and can afford. Hide turns the same parts off again. Each frame, Update shows or hides
 * the pad panel from the control state and the save-me menu, and averages the frame rate into an
 * optional label. ShowLaunchFeedback spawns a fading copy of a model at each tap and destroys it
 * when the fade ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hud : MonoBehaviour {

	public Bill hudBill;
	public CandiesPanel hudCandies;
	public CandiesPanel hudBattery;
	public ComboPanel hudCombo;
	public HudTimer hudTimer;
	public HudPellet hudPellet;
	public GameObject pauseButton;
	public GameObject padPanel;
	public UIPanel headStartPannel;
	public UILabel headStartLabel;
	public UILabel headStartBigLabel;
	public GameObject headStartButton;
	public GameObject headBigStartButton;
	UILabel fpsLabel;
	/// <summary>
	/// Seconds over which frame rates are averaged before the FPS label is rewritten.
	/// </summary>
	public float updateInterval = 0.5F;
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0;
	private float timeleft; // Left time for current interval
	public bool isShowable = true;
	/// <summary>
	/// Cleared by CleanUpPad and never set back to true in this class, so once cleared Update keeps
	/// the pad panel hidden.
	/// </summary>
	private bool isPadPanelShowable = true;
	
	// feedback for tap input mode
	public GameObject touchFeedbackModel = null;
	public UIPanel   touchFeedbackParent = null;
	/// <summary>
	/// Looked up on this same object in Start; when it is absent, ShowLaunchFeedback does nothing.
	/// </summary>
	private UIRoot root;
	private float pixelSize;
	
	// Use this for initialization
	void  Start() {
		if (GameObject.Find("FPSLabel")) {
			fpsLabel = GameObject.Find("FPSLabel").GetComponent<UILabel>();
		}
		
		headStartButton.SetActive(false);
		headBigStartButton.SetActive(false);
		Managers.Controls.padHeadStartControls = true;
		
		// Zeroes the alpha of every child widget except the FPS label; when no FPS label was
		// found, no widget is touched.
		foreach(UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>()) {
			if(fpsLabel != null && widget.gameObject != fpsLabel.gameObject) {
				widget.alpha = 0;
				continue;
			}
		}
		
		timeleft = updateInterval;  
		
		root = gameObject.GetComponent<UIRoot>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// The panel turns on only when every condition holds and it is not already active, and it
		// turns off as soon as any one fails, so it never flickers between the two branches.
		if (isPadPanelShowable && Managers.Controls.padControlStatus && Managers.Controls.tapControls.IsActive() && !padPanel.gameObject.activeInHierarchy
				&& !Managers.IsSaveMeMenuShown()) {
			padPanel.SetActive(true);
			
		} else if(!isPadPanelShowable || !Managers.Controls.padControlStatus || !Managers.Controls.tapControls.IsActive() 
				|| Managers.IsSaveMeMenuShown()) {
			if (padPanel.gameObject.activeInHierarchy) {
				padPanel.SetActive(false);
			}
		}
		
		timeleft -= Time.deltaTime;
	    // Each frame adds its instantaneous rate. For example, 30 frames at a deltaTime of 1/60
	    // with timeScale 1 sum to 1800, and 1800/30 shows 60.00 FPS. A timeScale of 0 counts as 0
	    // FPS.
	    accum += Time.timeScale/Time.deltaTime;
	    ++frames;
	    // Interval ended - update GUI text and start new interval
	    if( timeleft <= 0.0 )
	    {
	        // display two fractional digits (f2 format)
	        float fps = accum/frames;
	        string format = System.String.Format("{0:F2} FPS",fps);
	        timeleft = updateInterval;
	        accum = 0.0F;
	        frames = 0;
	        if(fpsLabel) {
	        	fpsLabel.text = format;
	        }
	    }
	}
	
	public void CleanUpPad() {
		isPadPanelShowable = false;
		padPanel.SetActive(false);
	}
	
	/// <summary>
	/// Waits 2 s, fades the offer panel in over 1 s, leaves it up for 5 more seconds, then fades it
	/// out and lets StopHeadStart hide the buttons.
	/// </summary>
	IEnumerator ShowHeadStart(int nbButton) {
		yield return new WaitForSeconds(2f);
		
		headStartPannel.gameObject.SetActive(true);
		headStartPannel.alpha = 0f;
		headStartButton.SetActive(true);
		if(nbButton == 2) {
			headBigStartButton.SetActive(true);
		}
		Managers.Controls.padHeadStartControls = true;
		// With two buttons, the small one moves 60 units left so the big one fits beside it; with
		// one button it stays centred.
		headStartButton.transform.localPosition = new UnityEngine.Vector3(nbButton == 2 ? -60 : 0, 0, 0);
		
		TweenAlpha alpha = TweenAlpha.Begin(headStartPannel.gameObject, 1f, 1f);
		
		yield return new WaitForSeconds(5f);
		
		// Reuses the TweenAlpha that Begin put on the panel, reversed to fade from 1 to 0.
		alpha = headStartPannel.GetComponent<TweenAlpha>();
		alpha.from = 1f;
		alpha.to = 0f;
		alpha.enabled = true;
		alpha.Reset();
		alpha.Play(true);
		alpha.eventReceiver = gameObject;
		alpha.onFinished += StopHeadStart;
	}
	
	/// <summary>
	/// Also called as a tween callback, so tweener may be null when called directly (a head start
	/// used ends the room, so the pause button goes too; an offer that fades out leaves it).
	/// </summary>
	public void StopHeadStart(UITweener tweener) {
		if(!tweener) {
			pauseButton.SetActive(false);
		}
		if(tweener) {
			UnityEngine.Object.Destroy(tweener);
		}
		headStartPannel.alpha = 0f;
		headStartPannel.gameObject.SetActive(false);
		headStartButton.SetActive(false);
		headBigStartButton.SetActive(false);
	}
	
	protected void DestroyTweener(UITweener tweener) {
	}
	
	public void ShowPauseButton() {
		pauseButton.SetActive(true);
		UIPanel panel = pauseButton.transform.parent.GetComponent<UIPanel>();
		panel.alpha = 0f;
		// The parent panel starts invisible and fades to full over 0.3 s after a 0.1 s delay.
		TweenAlpha tween = panel.gameObject.AddComponent<TweenAlpha>();
		tween.from = 0;
		tween.to = 1;
		tween.method = UITweener.Method.EaseIn;
		tween.delay = 0.1f;
		tween.duration = 0.3f;
		
		tween.onFinished += DestroyTweener;
		
	}
	
	public void Show() {
		if(!isShowable) {
			return;
		}
		// Each head start counts only if it is unlocked and the current candies cover its price.
		// For example, with 500 candies, a price of 300 and a mega price of 800, nbButton is 1 and
		// a single centred button appears.
		if(Managers.Game.CurrentLevelIndex == 1) {
			int nbButton = 0;
			if (Managers.GameWatches.getWatch(GameWatches.GameWatch.HEADSTART1_UNLOCKED, true) > 0 && Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true) >= Managers.Game.headStartPrice) {
				headStartLabel.text = Managers.Game.headStartPrice.ToString();
				nbButton ++;
			}
			if (Managers.GameWatches.getWatch(GameWatches.GameWatch.HEADSTART2_UNLOCKED, true) > 0 && Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true) >= Managers.Game.megaHeadStartPrice) {
			 	headStartBigLabel.text = Managers.Game.megaHeadStartPrice.ToString();
			 	nbButton ++;
			} 
			if(nbButton > 0){
				StartCoroutine(ShowHeadStart(nbButton));
			}
		}
		
		hudBill.Reset();
		hudBill.Show();
		hudCandies.Reset();
		hudCandies.Show();
		hudBattery.Reset();
		hudBattery.Show();
		
		// The combo panel is reset and shown only above player level 1.
		if(Managers.MissionManager.PlayerLevel > 1) {
			hudCombo.Reset();
			hudCombo.Show();
		}
		
		hudTimer.Reset();
		// Redecoration rooms show the countdown timer; other rooms show the bonus pellets instead.
		if(Managers.Game.currentLevelComponent.RedecorationMode) {
			hudTimer.Show();
		} else {
			hudPellet.Show();
		}
		
		ShowPauseButton();
	}
	
	public void Hide() {
		Managers.ScoreComboManager.StopFeedbacks();
		pauseButton.SetActive(false);
		headStartButton.SetActive(false);
		headBigStartButton.SetActive(false);
		hudBill.Hide();
		hudCandies.Hide();
		hudBattery.Hide();
		if(hudCombo != null) {
			hudCombo.Hide();
		}
		hudTimer.Hide();
		hudPellet.Hide();
	}
	
	public void HighlightScore() {
		hudBill.HighlighScore();
	}
	
	public void DestroyFeedback(UITweener tween) {
		UnityEngine.Object.Destroy(tween.gameObject);
	}
	
	public void ShowLaunchFeedback(UnityEngine.Vector2 position) {
		if(root == null) {
			return;
		}
		var go = (GameObject)GameObject.Instantiate(touchFeedbackModel);
		go.SetActive(true);
		go.transform.parent = touchFeedbackParent.transform;
		go.transform.localScale = touchFeedbackModel.transform.localScale;
		// Screen pixels, with the origin at the bottom left, become offsets from the screen centre
		// scaled to UI units. On a 960x640 screen, a tap at (480, 320) lands at (0, 0).
		go.transform.localPosition = new UnityEngine.Vector3((position.x - Screen.width/2) * root.pixelSizeAdjustment, (position.y - Screen.height/2) * root.pixelSizeAdjustment, 0);
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		tween.eventReceiver = gameObject;
		// When the fade ends, the tween calls DestroyFeedback by name on this object, which
		// destroys the clone.
		tween.callWhenFinished = "DestroyFeedback";
	}
}
