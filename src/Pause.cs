/*
 * Runs the in-game pause screen. PauseGame freezes time, pauses inputs or the save-me screen,
 * softens the music, fades in the continue panel and fills three mission slots, and ResumeGame
 * undoes these steps. While the pause panel is active, Update moves a gamepad cursor over
 * padButtonsList and clicks the selected button. GameIsPaused only reads the panel's active state,
 * so anything that hides the panel also ends pad handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pause : MonoBehaviour {
	public UIPanel pausePanel;
	public UIPanel continuePanel;
	public UnityEngine.GameObject soundButton;
	public List<UILabel> progress;
	public List<UnityEngine.GameObject> inProgress;
	public List<UnityEngine.GameObject> ends;
	public List<UILabel> missionTexts;
	public List<UISprite> checkmarks;

	/// <summary>
	/// The buttons the pad cursor steps through, in order. Entry 0 is also the button that pad
	/// button 3 presses, and each entry needs a PadAnchor child to place the cursor.
	/// </summary>
	public UnityEngine.GameObject[] padButtonsList;
	
	private bool canSwitchPad;
	private int padCurrentCursorIndex;
	
	public UnityEngine.GameObject padCursor;
	
	public Pause()
	{
	}
	
	void Resume()
	{
		this.ResumeGame();
	}
	
	public void ResumeGame()
	{
		// Mirrors PauseGame: if the save-me screen is up, it is shown again and player inputs stay
		// paused. Otherwise the inputs are unpaused.
		if( Managers.IsSaveMeMenuShown() )
		{
			SaveMeScreen saveMeScreen = Managers.SaveMeMenu();
			saveMeScreen.enabled = true;
			(saveMeScreen.saveMePanel).gameObject.SetActive( true );
		}
		else
		{
			Managers.Controls.PauseInputs(false);
		}
		Time.timeScale = 1f;
		Managers.GameHUD().gameObject.SetActive(true);
		Managers.GameHUD().ShowPauseButton();
		this.pausePanel.gameObject.SetActive(false);
		Managers.MusicManager.SoftenMusic(false);
	}
	
	/// <summary>
	/// Registered as the fade's onFinished handler, so each pause's TweenAlpha component is removed
	/// and later pauses don't add to a pile of them.
	/// </summary>
	protected void DestroyTweener(UITweener tweener)
	{
		UnityEngine.Object.Destroy(tweener);
	}
	
	public bool GameIsPaused()
	{
		return this.pausePanel.gameObject.activeInHierarchy; 
	}
	
	public void PauseGame()
	{
		
		if(Managers.IsGameHUDShown()){
			Managers.GameHUD().StopHeadStart( null );
		}
		
		if( Managers.IsSaveMeMenuShown() )
		{
			SaveMeScreen saveMeScreen = Managers.SaveMeMenu();
			saveMeScreen.enabled = false;
			(saveMeScreen.saveMePanel).gameObject.SetActive( false );
		}
		else
		{
			Managers.ScoreComboManager.StopFeedbacks();
			Managers.Controls.PauseInputs(true);
		}
		// timeScale 0 stops time-scaled gameplay until ResumeGame sets it back to 1. The cursor
		// index is reset so every pause starts on the first button.
		Time.timeScale = 0f;
		padCurrentCursorIndex = 0;
		
		Managers.MusicManager.SoftenMusic(true);
		
		this.pausePanel.gameObject.SetActive(true);
		
		// The alpha is zeroed before the tween is added, so the panel fades from 0 to 1 over 0.3
		// seconds after a 0.1 second delay.
		this.continuePanel.alpha = 0f;
		
		TweenAlpha tweener = this.continuePanel.gameObject.AddComponent<TweenAlpha>();
		tweener.from = 0f;
		tweener.to = 1f;
		tweener.method = UITweener.Method.EaseIn;
		tweener.delay = 0.1f;
		tweener.duration = 0.3f;
		tweener.onFinished += new UITweener.OnFinished( DestroyTweener );

		this.SetMissionValues();
		
		Managers.GameHUD().gameObject.SetActive(false);
		
		
		this.soundButton.GetComponent<SoundButton>().SetButton(Managers.GameWatches.getWatch(GameWatches.GameWatch.SOUND_VOLUME, true));

	}
	
	private void SetMissionValue(int i, bool newVisible) {

		List<Mission> missions = Managers.MissionManager.currentMissions;
		UILabel missionLabel = this.missionTexts[i];
		
		// Slots beyond the current mission count, or with a null mission, show the end marker
		// instead.
		if(i < missions.Count && missions[i] != null)
		{
			// A slot that showed the end marker on an earlier pause shows the mission again.
			this.inProgress[i].SetActive(true);
			this.ends[i].SetActive(false);
			missionLabel.text = Localization.Localize(missions[i].missionText);
			this.progress[i].text = missions[i].Progression.ToString() + "%";
			
			// A finished mission replaces its "100%" text with the checkmark.
			if(missions[i].Progression == 100)
			{
				this.progress[i].text = string.Empty;
				this.checkmarks[i].gameObject.SetActive(true);
			}
		}
		else
		{
			this.SetMissionEnd(i);
		}
	}
	
	private void SetMissionEnd(int missionIndex) {
		this.inProgress[missionIndex].SetActive(false);
		this.ends[missionIndex].SetActive(true);
	}

	private void SetMissionValues() {
		// Exactly three slots are filled, so each list must hold at least three entries. The
		// checkmarks are cleared first, so only missions at 100 turn theirs back on.
		for(int i = 0; i < 3; i++)
		{
			this.checkmarks[i].gameObject.SetActive(false);
			this.SetMissionValue(i, false);
		}
	}
	
	public void OnToggleSound()
	{
		// The volume cycles in steps of 0.5 and wraps to silence: 0 becomes 0.5, then 1.0, and the
		// next step gives 1.5, which is reset to 0. It is saved to the SOUND_VOLUME watch that
		// PauseGame reads back.
		AudioListener.volume += 0.5f;
		if(AudioListener.volume > 1.0f)
		{
			AudioListener.volume = 0f;
		}
		
		this.soundButton.GetComponent<SoundButton>().SetButton(AudioListener.volume);
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SOUND_VOLUME, AudioListener.volume);
		Managers.GameWatches.SaveWatches();
		
	}

	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
		
		// The cursor's visibility follows pad control only. Checking the current state first means
		// SetActive is called only on a change.
		if(this.padCursor != null && this.padCursor.gameObject.activeInHierarchy && !Managers.Controls.padControlStatus)
		{
			this.padCursor.SetActive(false);
		}
		else
		if(this.padCursor != null && !this.padCursor.gameObject.activeInHierarchy && Managers.Controls.padControlStatus)
		{
		 	this.padCursor.SetActive(true);
		}
		
		
		// The latch rearms only while paused with buttons 3, 4, 5, 6, 7 and 14 all released, so a
		// held button acts once.
		if( !this.canSwitchPad && GameIsPaused() &&
			!Input.GetKey("joystick button 3") && 
			!Input.GetKey("joystick button 4") && 
			
			!Input.GetKey("joystick button 6") &&
			
			!Input.GetKey("joystick button 5") &&
			!Input.GetKey("joystick button 7") &&
			!Input.GetKey("joystick button 14")
			) 
		{
			this.canSwitchPad = true;	
		}
		
		// Pad input is ignored while a popup holds pad focus, for example a confirmation opened by
		// one of these buttons.
		if( !this.canSwitchPad || !this.GameIsPaused() || Managers.Controls.padPopUpControls) 
		{
			return;	
		}
	
		
		
		// "Play" button
		
		if(Input.GetKey("joystick button 3"))
		{
			
			this.canSwitchPad = false;
		
			// Button 3 always clicks entry 0, whatever entry is selected.
			if(this.padButtonsList[0].gameObject.GetComponentInChildren<SeltaVioButton>())
			{
				this.padButtonsList[0].gameObject.GetComponentInChildren<SeltaVioButton>().ClickButton(true);
			}
						
			
			return;
				
				
		}
		
	    // Button validation
		
		if(Input.GetKey("joystick button 14"))
		{
			this.canSwitchPad = false;
			// The selected entry is checked for each button type in this order, and only the first
			// type found is clicked.
			if(this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<SeltaVioButton>())
			{
				this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<SeltaVioButton>().ClickButton(true);
			}
			else
			if(this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PauseRestartButton>())
			{
				this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PauseRestartButton>().ClickButton(true);
			}
			else
			if(this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<SoundButton>())
			{
				this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<SoundButton>().ClickButton(true, true);
			}
			else
			if(this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PauseReturnToMenu>())
			{
				this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PauseReturnToMenu>().ClickButton(true);
			}
		
			return;		
		}
		
		
		// Buttons 6 and 5 move to the next entry and 4 and 7 to the previous one, wrapping at both
		// ends. For example, with four entries, index 3 moves forward to 0.
		if(Input.GetKey("joystick button 6") || Input.GetKey("joystick button 5") )
		{
			this.canSwitchPad = false;
			this.padCurrentCursorIndex++;
			if(this.padCurrentCursorIndex>=this.padButtonsList.Length)
			{
				this.padCurrentCursorIndex=0;
			}
			
		}
		else
		if(Input.GetKey("joystick button 4") || Input.GetKey("joystick button 7") )
		{
			this.canSwitchPad = false;
			this.padCurrentCursorIndex--;
			if(this.padCurrentCursorIndex< 0 )
			{
				this.padCurrentCursorIndex=this.padButtonsList.Length - 1;
			}					
		}
		
		if(this.padCursor != null)
		{
			// Runs on every frame that reaches this point, so the cursor follows the selection as
			// soon as it changes.
			this.padCursor.gameObject.transform.position = this.padButtonsList[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
		}
	
	}
	
	
	
}
