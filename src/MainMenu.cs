/*
 * Drives the main menu screen: it restores the saved volume, shows the resource counters, plays
 * the tween chains that move the logo, play button, ropes and bottom buttons in and out, and lets
 * a gamepad move a cursor over two button lists. Entry runs Show, then ShowLogo, whose fade calls
 * StartMenuAnimation, which ends in EnableMenu turning the buttons on; StartGameAnimation reverses
 * these steps. Each frame Update checks for a pending quit, the Escape key and the pad state, and
 * hands pad input to UpdatePadCursor. Other menu buttons call back in through ResetPadCursorIndex,
 * Enable and Disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
    
    
    
    public AudioClip doorKnockSound;
    public AudioClip doorOpenSound;
	public GameObject logoPanel;
	public GameObject playPanel;
    public Bill bill;
    public StickerPanel stickerPanel;
    public CandiesPanel candies;
    public CandiesPanel batteries;
	/// <summary>
	/// Set true in Awake and cleared by Show; while it is true, the next Show returns before
	/// activating the menu or starting the logo fade.
	/// </summary>
	private bool firstTime = true;
	public GameObject buttonPanel;
	public GameObject soundButton;
	public GameObject[] ropes;
	/// <summary>
	/// Y scales of the active ropes, recorded once by AnimationHidePlayButton while the list is
	/// empty and read back by position when the ropes grow again.
	/// </summary>
	public List<float> ropeScales = new List<float>();
	
	/// <summary>
	/// Cleared by StartGameAnimation and set again by StartMenuAnimation; the pad cursor is visible
	/// only while this and the pad control status are both true.
	/// </summary>
	private bool padShouldBeShown = true;
	
	/// <summary>
	/// Static, so every MainMenu instance shares it; only the first Show call in the process takes
	/// the early return that clears it.
	/// </summary>
	static bool launch = true;
		
	/// <summary>
	/// Entries the cursor cycles through on the main screen; joystick button 3 always clicks entry
	/// 0.
	/// </summary>
	public GameObject[] padButtonsList;
	public GameObject[] padButtonsStickerList;
	
	/// <summary>
	/// Edge latch for pad input: every pad action clears it, and it is set again only once all
	/// seven listed joystick inputs read zero, so holding a button acts once per press rather than
	/// once per frame.
	/// </summary>
	private bool canSwitchPad = false;
	/// <summary>
	/// Set by StartGameAnimation and cleared in Show, freezing pad navigation in between.
	/// </summary>
	private bool blockPadUpdate = false;
	
	/// <summary>
	/// Cursor positions in padButtonsList and padButtonsStickerList; values set from outside are
	/// not range-checked.
	/// </summary>
	private int  padCurrentCursorIndex;
	private int  padCurrentCursorStickerIndex;
	public GameObject	padCursor;
	
	
    
    /// <summary>
    /// Recomputes the buyable product count, which the shop badge label displays, before
    /// reactivating the menu object.
    /// </summary>
    public void Enable()
    {
		Managers.TAM.ComputeBuyableProductNumber();
		
		NGUITools.SetActive( gameObject, true );
    }
    
    public void Disable()
    {
        NGUITools.SetActive( gameObject, false );
    }
    void Awake()
    {
		
        firstTime = true;
    }
    // Use this for initialization
    void Start()
    {
		PopupPanel tmpPopUpPanel;
		
		// The reward runs once: the SONY_REWARD watch goes from 0 to 1 and is saved together with
		// the 10000 added candies, so later starts find it non-zero and skip the block.
		if(Utils.IsXperiaDevice() &&  Managers.GameWatches.getWatch(GameWatches.GameWatch.SONY_REWARD, true) == 0)
		{
			Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SONY_REWARD, 1); 
			
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CURRENT_CANDIES, 10000);
			Managers.GameWatches.SaveWatches();	
			
            tmpPopUpPanel = Managers.CreatePopupPanel();
			tmpPopUpPanel.Show(PopupPanel.PopupPanelType.POPUP_XPERIA_REWARD,null,null, string.Empty);
		}
										
        bill.Show();
        candies.Show();
        batteries.Show();
		
		Managers.Controls.EnableBreathingMotion( true );
		
		AudioListener.volume = Managers.GameWatches.getWatch(GameWatches.GameWatch.SOUND_VOLUME ,true);
		
		UpdateLogoHalloween();
    }
    
	void Stop()
	{
		Managers.Controls.EnableBreathingMotion( false );
	}
	
	
	
	/// <summary>
	/// Sets both indices directly without range checks; Show later puts the main index back to 0.
	/// </summary>
	public void ResetPadCursorIndex(int mainCursorIndex, int stickerCursorIndex)
	{
		padCurrentCursorStickerIndex = stickerCursorIndex;
		padCurrentCursorIndex 		 = mainCursorIndex;
	}
	
    void Update()
    { 
		// Once QuitGame has set the flag, each frame disables interactions and adds the frame
		// time; after 0.5 s in total the application quits. At 60 fps that is about 30 frames, and
		// the early return keeps all other input unhandled meanwhile.
		if(quitGameRequested)
		{
			float timeBeforeQuit = 0.5f;
			
			Managers.DisableInteractions();
			quitDelayTimer += Time.deltaTime;
			if(quitDelayTimer >= timeBeforeQuit)
			{
				Application.Quit();
			}
			return;
		}
		
		
		// With pad popup controls active Escape starts the delayed quit at once; otherwise a
		// confirmation popup is shown whose confirm callback is QuitGame.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(Managers.Controls.padPopUpControls)
			{
				QuitGame();
			}
			else
			{
			    Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_QUITGAME, new PopupPanel.PopupConfirmedDelegate(QuitGame));
			}
			return;
		}

		// Hides the cursor when pad control is off or padShouldBeShown is false, and shows it
		// again once both hold.
		if (padCursor != null && padCursor.gameObject.activeInHierarchy)
		{
			if(!Managers.Controls.padControlStatus || !padShouldBeShown) 
			{
				padCursor.SetActive(false);
			}
		}
		else if (padCursor != null && !padCursor.gameObject.activeInHierarchy)
		{
			if(Managers.Controls.padControlStatus && padShouldBeShown) 
			{
				padCursor.SetActive(true);
			}
		}

		if(Managers.Controls.padControlStatus && padCursor != null) 
		{
			UpdatePadCursor();
		}
    }
	
	
	/// <summary>
	/// Actions are edge-triggered through canSwitchPad and suppressed while blockPadUpdate is set
	/// or a popup owns the pad. With the sticker panel open the cursor walks padButtonsStickerList,
	/// otherwise padButtonsList, and after each frame that gets past the guards the cursor snaps to
	/// the PadAnchor child of the selected entry.
	/// </summary>
	void UpdatePadCursor()
	{
		if (!canSwitchPad && !Managers.Controls.padPopUpControls &&
			Input.GetAxis("joystick button 5") == 0 &&
			Input.GetAxis("joystick button 3") == 0 &&
			Input.GetAxis("joystick button 7") == 0 &&
			Input.GetAxis("joystick button 4") == 0 &&
			Input.GetAxis("joystick button 6") == 0 &&
			Input.GetAxis("joystick button 14") == 0 &&
			Input.GetAxis("joystick button 13") == 0)
		{
			canSwitchPad = true;
		}
		
		
		if (!canSwitchPad)
			return;
		
		if (blockPadUpdate)
			return;
		
		if (Managers.Controls.padPopUpControls)
			return;
		
		// Sticker mode: button 14 clicks whichever of SoundButton, StatsButton or
		// MainMenuButtonDelegate the selected entry has, tried in that order; button 13 clicks the
		// delegate on the current main-list entry.
		if (stickerPanel.IsOpening())
		{
			if ( Input.GetKey( "joystick button 14" ))
			{
				canSwitchPad = false;
				if (padButtonsStickerList[padCurrentCursorStickerIndex].gameObject.GetComponentInChildren<SoundButton>()) 
				{
					padButtonsStickerList[padCurrentCursorStickerIndex].gameObject.GetComponentInChildren<SoundButton>().ClickButton(true,true);
				}
				else if (padButtonsStickerList[padCurrentCursorStickerIndex].gameObject.GetComponentInChildren<StatsButton>()) 
				{
					padButtonsStickerList[padCurrentCursorStickerIndex].gameObject.GetComponentInChildren<StatsButton>().ClickButton(true);
				}
				else if (padButtonsStickerList[padCurrentCursorStickerIndex].gameObject.GetComponentInChildren<MainMenuButtonDelegate>()) 
				{
					padButtonsStickerList[padCurrentCursorStickerIndex].gameObject.GetComponentInChildren<MainMenuButtonDelegate>().ClickButton(true);
				}
			}
			else if ( Input.GetKey( "joystick button 13" ))
			{
				canSwitchPad = false;
				if (padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<MainMenuButtonDelegate>()) 
				{
					padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<MainMenuButtonDelegate>().ClickButton(true);		
				}
			}
			else if ( Input.GetKey( "joystick button 4" ) || Input.GetKey( "joystick button 7" ) )
			{
				canSwitchPad = false;
				// Wraps at both ends: with 4 sticker entries, index 3 plus one gives 4, which
				// resets to 0, and 0 minus one gives -1, which becomes 3.
				padCurrentCursorStickerIndex++;
				if (padCurrentCursorStickerIndex >= padButtonsStickerList.Length)
				{
					padCurrentCursorStickerIndex = 0;
				}
			}
			else if ( Input.GetKey( "joystick button 6" ) || Input.GetKey( "joystick button 5" ))
			{
				canSwitchPad = false;
				padCurrentCursorStickerIndex--;
				if (padCurrentCursorStickerIndex < 0)
				{
					padCurrentCursorStickerIndex = padButtonsStickerList.Length-1;
				}
			}




				
			// Every sticker entry must have a PadAnchor child, since its position is read without
			// a check.
			if (padCursor != null)
			{
				padCursor.gameObject.transform.position = padButtonsStickerList[padCurrentCursorStickerIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
			}
						
		}
		else
		{
			if ( Input.GetKey( "joystick button 13" ))
			{
				canSwitchPad = false;
				Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_QUITGAME, new PopupPanel.PopupConfirmedDelegate(QuitGame));
			}
			
			else
			{
				// Button 3 clicks the StartButton on entry 0 whatever the cursor position, and
				// returns before the cursor is moved.
				if ( Input.GetKey( "joystick button 3" ))
				{
					canSwitchPad = false;
					if (padButtonsList[0].gameObject.GetComponentInChildren<StartButton>()) 
					{
						padButtonsList[0].gameObject.GetComponentInChildren<StartButton>().ClickButton(true);		
					}
					return;
				}
				else if ( Input.GetKey( "joystick button 14" ))
				{
					canSwitchPad = false;
					if (padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<StartButton>()) 
					{
						padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<StartButton>().ClickButton(true);		
					}
					else if (padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<MissionsButton>()) 
					{
						padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<MissionsButton>().ClickButton(true);		
					}
					else if (padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<ShopButton>()) 
					{
						padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<ShopButton>().ClickButton(true);
					}
					else if (padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<MainMenuButtonDelegate>()) 
					{
						padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<MainMenuButtonDelegate>().ClickButton(true);
					}
					else if (padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<HalloweenButton>()) 
					{
						padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<HalloweenButton>().ClickButton(true);
					}
					return;
				}
				else if ( Input.GetKey( "joystick button 6" ) || Input.GetKey( "joystick button 5" ))
				{
					canSwitchPad = false;
					padCurrentCursorIndex++;
					if (padCurrentCursorIndex >= padButtonsList.Length)
					{
						padCurrentCursorIndex = 0;
					}
				}
				else if ( Input.GetKey( "joystick button 4" ) || Input.GetKey( "joystick button 7" ) )
				{
					canSwitchPad = false;
					padCurrentCursorIndex--;
					if (padCurrentCursorIndex < 0)
					{
						padCurrentCursorIndex = padButtonsList.Length-1;
					}
				}
				
				
				if (padCursor != null)
				{
					if (padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>() != null)
						
					padCursor.gameObject.transform.position =  padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Set by QuitGame and never cleared; quitDelayTimer counts up from zero once it is set.
	/// </summary>
	bool quitGameRequested = false; 
	float quitDelayTimer =0;
	
	void QuitGame()
	{
		quitGameRequested = true;
	}
	
	
	/// <summary>
	/// Finish callback for one-shot tweens, so added tween components do not accumulate on the
	/// object.
	/// </summary>
	private void DestroyTweener(UITweener tweener)
	{
		Destroy(tweener);
	}

	/// <summary>
	/// Fades the logo in over 0.3 s; the finish callback StartMenuAnimation continues the entry
	/// sequence.
	/// </summary>
	public void ShowLogo()
	{
		TweenAlpha tweener = logoPanel.AddComponent<TweenAlpha>();
		tweener.from = 0.0f;
		tweener.to = 1.0f;
		tweener.method = UITweener.Method.EaseIn;
		tweener.duration = 0.3f;
		tweener.onFinished += new UITweener.OnFinished(StartMenuAnimation);
	}
	
	/// <summary>
	/// Zeroes the play panel's alpha at once and fades the logo out over 0.3 s; nothing is chained
	/// after it.
	/// </summary>
	public void HideLogo()
	{
		playPanel.GetComponent<UIPanel>().alpha = 0.0f;
		TweenAlpha tweener = logoPanel.AddComponent<TweenAlpha>();
		tweener.from = 1.0f;
		tweener.to = 0.0f;
		tweener.method = UITweener.Method.EaseIn;
		tweener.duration = 0.3f;
		tweener.onFinished += new UITweener.OnFinished(DestroyTweener);
	}

	/// <summary>
	/// The logo offset is relative to its current position, 4 units down for Halloween and 4 up
	/// otherwise. All six play-button variants are turned off first; Halloween then shows only the
	/// English one with the Halloween sprite, while the normal skin restores the English sprite and
	/// turns on the variant matching the current language, leaving none visible for any other code.
	/// </summary>
	public void UpdateLogoHalloween()
	{
		LocalizeGameObject logoPanelLanguages = logoPanel.transform.FindChild("LogoPanel").GetComponent<LocalizeGameObject>();
		LocalizeGameObject playButtonLanguages = playPanel.GetComponent<LocalizeGameObject>();
		string currentLanguage;
        
        if (Managers.Game.skinManager.currentSkin == SGSkin.HALLOWEEN)
        {
			logoPanelLanguages.fr.GetComponent<UISprite>().spriteName = "menu_halloween_logo_fr";
			logoPanelLanguages.en.GetComponent<UISprite>().spriteName = "menu_halloween_logo_en";
			logoPanelLanguages.fr.gameObject.transform.localPosition = new Vector3(logoPanelLanguages.fr.gameObject.transform.localPosition.x, logoPanelLanguages.fr.gameObject.transform.localPosition.y - 4, logoPanelLanguages.fr.gameObject.transform.localPosition.z);
			logoPanelLanguages.en.gameObject.transform.localPosition = new Vector3(logoPanelLanguages.en.gameObject.transform.localPosition.x, logoPanelLanguages.en.gameObject.transform.localPosition.y - 4, logoPanelLanguages.en.gameObject.transform.localPosition.z);
			logoPanelLanguages.fr.gameObject.transform.localScale = new Vector3(188, 142, 1);
			logoPanelLanguages.en.gameObject.transform.localScale = new Vector3(197, 140, 1);

			playButtonLanguages.en.gameObject.SetActive(false);
			playButtonLanguages.fr.gameObject.SetActive(false);
			playButtonLanguages.de.gameObject.SetActive(false);
			playButtonLanguages.it.gameObject.SetActive(false);
			playButtonLanguages.es.gameObject.SetActive(false);
			playButtonLanguages.pt.gameObject.SetActive(false);
			playButtonLanguages.en.transform.FindChild("Sprite (menu_bt_play_en)").GetComponent<UISprite>().spriteName = "menu_halloween_bt_play";
			
			playButtonLanguages.en.gameObject.SetActive(true);
		}
		else
		{
			logoPanelLanguages.fr.GetComponent<UISprite>().spriteName = "menu_logo_fr";
			logoPanelLanguages.en.GetComponent<UISprite>().spriteName = "menu_logo_en";
			logoPanelLanguages.fr.gameObject.transform.localPosition = new Vector3(logoPanelLanguages.fr.gameObject.transform.localPosition.x, logoPanelLanguages.fr.gameObject.transform.localPosition.y + 4, logoPanelLanguages.fr.gameObject.transform.localPosition.z);
			logoPanelLanguages.en.gameObject.transform.localPosition = new Vector3(logoPanelLanguages.en.gameObject.transform.localPosition.x, logoPanelLanguages.en.gameObject.transform.localPosition.y + 4, logoPanelLanguages.en.gameObject.transform.localPosition.z);
			logoPanelLanguages.fr.gameObject.transform.localScale = new Vector3(191, 127, 1);
			logoPanelLanguages.en.gameObject.transform.localScale = new Vector3(199, 129, 1);
			

			playButtonLanguages.en.gameObject.SetActive(false);
			playButtonLanguages.fr.gameObject.SetActive(false);
			playButtonLanguages.de.gameObject.SetActive(false);
			playButtonLanguages.it.gameObject.SetActive(false);
			playButtonLanguages.es.gameObject.SetActive(false);
			playButtonLanguages.pt.gameObject.SetActive(false);

			playButtonLanguages.en.transform.FindChild("Sprite (menu_bt_play_en)").GetComponent<UISprite>().spriteName = "menu_bt_play_en";

			currentLanguage = Localization.instance.currentLanguage;
			if (currentLanguage == "en")
			{
				playButtonLanguages.en.gameObject.SetActive(true);
			}
			else if (currentLanguage == "pt")
			{
				playButtonLanguages.pt.gameObject.SetActive(true);
			}
			else if (currentLanguage == "es")
			{
				playButtonLanguages.es.gameObject.SetActive(true);
			}
			else if (currentLanguage == "it")
			{
				playButtonLanguages.it.gameObject.SetActive(true);
			}
			else if (currentLanguage == "fr")
			{
				playButtonLanguages.fr.gameObject.SetActive(true);
			}
			else if (currentLanguage == "de")
			{
				playButtonLanguages.de.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Raises the play panel 80 units over 0.3 s, then after a 0.3 s delay halves its scale over
	/// 0.1 s, and collapses each active rope's height to 0.0001. Rope heights are recorded first if
	/// none are stored, so the show animation can restore them.
	/// </summary>
	void AnimationHidePlayButton()
	{
		
		if (ropeScales.Count == 0) {
			foreach(GameObject rope in ropes)
			{
				if (rope.activeInHierarchy == true) {
					ropeScales.Add(rope.transform.localScale.y);
				}
			}
		}
		Vector3 newPosition = playPanel.transform.localPosition;
		newPosition.y += 80;
		
		TweenPosition tweenerPosition = playPanel.AddComponent<TweenPosition>();
		tweenerPosition.from = playPanel.transform.localPosition;
		tweenerPosition.to = newPosition;
		tweenerPosition.method = UITweener.Method.BounceIn;
		tweenerPosition.duration = 0.3f;
		tweenerPosition.onFinished += new UITweener.OnFinished(DestroyTweener);
		
		TweenScale tweenerScalePlay = playPanel.AddComponent<TweenScale>();
		tweenerScalePlay.from = playPanel.transform.localScale;
		tweenerScalePlay.to = playPanel.transform.localScale /2;
		tweenerScalePlay.method = UITweener.Method.EaseIn;
		tweenerScalePlay.duration = 0.1f;
		tweenerScalePlay.delay = 0.3f;
		tweenerScalePlay.onFinished += new UITweener.OnFinished(DestroyTweener);
	
		int i =0;
		foreach(GameObject rope in ropes)
		{
			if (rope.activeInHierarchy == true) 
			{
				TweenScale tweenerScale = rope.AddComponent<TweenScale>();
				// i advances only for active ropes, matching how ropeScales was filled, so the set
				// of active ropes must be the same as when the scales were recorded.
				tweenerScale.from = new Vector3(rope.transform.localScale.x, ropeScales[i++],rope.transform.localScale.z);
				tweenerScale.to = new Vector3(rope.transform.localScale.x, 0.0001f,rope.transform.localScale.z);
				tweenerScale.method = UITweener.Method.BounceIn;
				tweenerScale.duration = 0.3f;
				tweenerScale.onFinished += new UITweener.OnFinished(DestroyTweener);
			}
		}
	}
	
	/// <summary>
	/// Last step of the entry chain: removes the finished tween, turns the buttons back on and
	/// restarts the idle rotation that StartGameAnimation stopped.
	/// </summary>
	void EnableMenu(UITweener tweener)
	{
		Destroy(tweener);
		EnableButtons(true);
		playPanel.GetComponent<TweenRotation>().enabled= true;

	}
	
	
	/// <summary>
	/// Mirrors AnimationHidePlayButton: the scale returns to 1, undoing the halving, the panel
	/// drops 80 units over 0.6 s and the ropes regrow to their recorded heights; the position tween
	/// then calls EnableMenu.
	/// </summary>
	void AnimationShowPlayButton()
	{
		playPanel.transform.localScale = new Vector3(1,1,1);
		Vector3 newPosition = playPanel.transform.localPosition;
		newPosition.y -= 80;
		
		TweenPosition tweenerPosition = playPanel.AddComponent<TweenPosition>();
		tweenerPosition.from = playPanel.transform.localPosition;
		tweenerPosition.to = newPosition;
		tweenerPosition.method = UITweener.Method.BounceIn;
		tweenerPosition.duration = 0.6f;
		tweenerPosition.onFinished += new UITweener.OnFinished(EnableMenu);
		
		
		int i =0;
		foreach(GameObject rope in ropes)
		{
			if (rope.activeInHierarchy == true) 
			{
				TweenScale tweenerScale = rope.AddComponent<TweenScale>();
				tweenerScale.from = new Vector3(rope.transform.localScale.x, 0.0001f,rope.transform.localScale.z);
				tweenerScale.to = new Vector3(rope.transform.localScale.x, ropeScales[i++],rope.transform.localScale.z);
				tweenerScale.method = UITweener.Method.BounceIn;
				tweenerScale.duration = 0.6f;
				tweenerScale.onFinished += new UITweener.OnFinished(DestroyTweener);
			}
		}
		
		
		
	}
	
	/// <summary>
	/// Moves the panel up 100 units from where it is; AnimationHideBottomButtons moves it down by
	/// the same amount, so calls must alternate to keep it in place.
	/// </summary>
	void AnimationShowBottomButtons()
	{
		Vector3 newPosition = buttonPanel.transform.localPosition;
		newPosition.y +=100;
		
		TweenPosition tweenerPosition = buttonPanel.AddComponent<TweenPosition>();
		tweenerPosition.from = buttonPanel.transform.localPosition;
		tweenerPosition.to = newPosition;
		tweenerPosition.method = UITweener.Method.EaseIn;
		tweenerPosition.duration = 0.3f;
		tweenerPosition.onFinished += new UITweener.OnFinished(DestroyTweener);
	}
	
	void AnimationHideBottomButtons()
	{
		Vector3 newPosition = buttonPanel.transform.localPosition;
		newPosition.y -=100;
		
		TweenPosition tweenerPosition = buttonPanel.AddComponent<TweenPosition>();
		tweenerPosition.from = buttonPanel.transform.localPosition;
		tweenerPosition.to = newPosition;
		tweenerPosition.method = UITweener.Method.EaseIn;
		tweenerPosition.duration = 0.3f;
		tweenerPosition.onFinished += new UITweener.OnFinished(DestroyTweener);		
	}
	
    /// <summary>
    /// Removes the logo fade tween, brings back the bottom buttons and counters, restores the play
    /// panel alpha that HideLogo zeroed, allows the pad cursor and starts the play button
    /// animation.
    /// </summary>
    void StartMenuAnimation(UITweener tweener)
    {
		Destroy(tweener);
		
		AnimationShowBottomButtons();
        bill.Show();
        batteries.Show();
        candies.Show();
		playPanel.GetComponent<UIPanel>().alpha = 1.0f;
		
		padShouldBeShown = true;
        
		AnimationShowPlayButton();
        
        
    }
	

	/// <summary>
	/// Buttons are disabled and pad updates blocked first so no input lands during the animation;
	/// the rotation is stopped and the angles zeroed so the panel moves from an upright pose.
	/// </summary>
	public void StartGameAnimation()
	{
		
		EnableButtons(false);
		padShouldBeShown = false;
		blockPadUpdate = true;
		playPanel.GetComponent<TweenRotation>().enabled= false;
		playPanel.transform.localEulerAngles = Vector3.zero;
		AnimationHidePlayButton();
		AnimationHideBottomButtons();
        bill.Hide();
        batteries.Hide();
        candies.Hide();
		
		if (stickerPanel.IsOpening())
		{
			stickerPanel.ClosePanel();
		}
    }	
    
    /// <summary>
    /// Reaches only UIButtons on active children, since GetComponentsInChildren skips inactive
    /// objects by default.
    /// </summary>
    public void EnableButtons(bool enable)
    {
		UIButton[] currentButtons;
		currentButtons = gameObject.GetComponentsInChildren<UIButton>();

		foreach (UIButton button in currentButtons)
		{
			button.isEnabled = enable;
		}
    }
    
  
    /// <summary>
    /// Snaps the cursor to entry 0 and unblocks pad input. The first Show of the process only
    /// clears launch and firstTime; later calls recompute the buyable count and request the menu
    /// ad, then either consume firstTime or activate the menu and start the logo fade.
    /// </summary>
    public void Show()
    {		
		padCurrentCursorIndex 		 = 0;
		padCursor.gameObject.transform.position = padButtonsList[padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
		
		blockPadUpdate = false;
		
        if (launch)
        {
            launch = false;
            firstTime = false;
            return;
        }
		
		Managers.TAM.ComputeBuyableProductNumber();
		
		Managers.AdManager.ShowMainMenuPlacement();
		
        if (firstTime)
        {
            firstTime = false;
            return;
        }

        NGUITools.SetActive(gameObject, true);
        
        ShowLogo();
    }
    
    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }
    
    /// <summary>
    /// Steps by 0.5 and wraps past 1: 0 becomes 0.5, 0.5 becomes 1, and 1 becomes 1.5, which resets
    /// to 0. The value is shown on the sound button and saved so Start restores it.
    /// </summary>
    public void OnToggleSound()
    {
		AudioListener.volume += 0.5f;
		if (AudioListener.volume > 1)
		{
			AudioListener.volume = 0.0f;
		}
		soundButton.GetComponent<SoundButton>().SetButton(AudioListener.volume);
		
		//save choice
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SOUND_VOLUME ,AudioListener.volume);
		Managers.GameWatches.SaveWatches();	
    }
}
