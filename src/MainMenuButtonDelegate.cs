/*
 * Carries out the main menu action chosen by a button tag: toggling the options sticker, the
 * more-games and stats placements, the credits screen and the reset confirmation. Clicks arrive
 * from the UI through OnClick or from the pad cursor through ClickButton(true), and most actions
 * look up the Sticker panel by name and act only while it is open.
 */
using UnityEngine;

public class MainMenuButtonDelegate : MonoBehaviour {

	public MainMenuButtonTag buttonTag;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Toggles the sticker either way and selects main entry 5 and sticker entry 0 for the pad
	/// cursor.
	/// </summary>
	void OpenCloseOptionsSticker()
	{
		StickerPanel stickerPanel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
		if(stickerPanel.IsOpening())
		{
			stickerPanel.ClosePanel();
		}
		else
		{
			stickerPanel.OpenPanel();
		}
		Managers.MainMenuHUD().ResetPadCursorIndex(5, 0);
	}
	
	void OpenMoreGames()
    {
		StickerPanel stickerPanel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
		if(stickerPanel.IsOpening())
		{
			stickerPanel.ClosePanel();
		}
		Managers.MainMenuHUD().ResetPadCursorIndex(3, 0);
        // Without network access an error popup is shown instead of the placement.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {		
			Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_ERROR,null,null,Localization.instance.Get("INTERNET_ERROR"));		
        }
        else
        {
            Managers.AdManager.ShowMoreGamesPlacement();
        }
	}
	
	void OpenStats()
	{
		StickerPanel stickerPanel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
		if(stickerPanel.IsOpening())
		{
			TrackingManager.SendEvent("MENU_OPEN_STATS");
            Managers.AdManager.ShowOpenStatsPlacement();
		}
	}
	
	void OpenCredits()
	{
		StickerPanel stickerPanel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
		if(stickerPanel.IsOpening())
		{
			Managers.MainMenuHUD().Disable();
			Managers.GOCredits.SetActive(true); 
			Managers.CreditsScreen.Show(); 
		}
	}
	
	/// <summary>
	/// The menu stays disabled while the popup is up; both the confirm and the dismiss callbacks
	/// enable it again.
	/// </summary>
	void OpenResetPopup() 
	{
		StickerPanel stickerPanel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
		if(stickerPanel.IsOpening())
		{
			Managers.MainMenuHUD().Disable();
			Managers.CreatePopupPanel().Show(PopupPanel.PopupPanelType.POPUP_RESETGAME, new PopupPanel.PopupConfirmedDelegate(OpenResetButton), new PopupPanel.PopupDismissedDelegate(CancelResetButton));
		}
	}
	
	void OpenResetButton()
	{
		Managers.MainMenuHUD().Enable();
		Managers.MissionManager.ResetMissionProgress();
        Managers.MissionManager.missionReminder.Show(Managers.MissionManager.currentMissions);
		Managers.ContextualPopupManager.Reset();
		Managers.GameWatches.Reset();
		// Sets the volume to 0.5 in the saved watches, on the sound button and in the audio
		// listener, so all three agree after the reset.
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.SOUND_VOLUME, 0.5f);
		Managers.MainMenuHUD().soundButton.GetComponent<SoundButton>().SetButton(0.5f);
		AudioListener.volume = 0.5f;
		Managers.TAM.setDefaultValues();
	}
	
	void CancelResetButton()
	{
		Managers.MainMenuHUD().Enable();
	}
	
    
	void OnClick()
	{
		ClickButton(false);
	}
	
	/// <summary>
	/// With isPadUsed false the call returns while any of the seven pad buttons used by the cursor
	/// is held, so only the pad path, which passes true, acts on those presses. Tags without a case
	/// do nothing.
	/// </summary>
	public void ClickButton(bool isPadUsed)
	{
		if (isPadUsed == false)
		{
			if ( 	Input.GetKey( "joystick button 5" ) 	||
					Input.GetKey( "joystick button 3" ) 	||
					Input.GetKey( "joystick button 7" ) 	||
					Input.GetKey( "joystick button 4" ) 	||
					Input.GetKey( "joystick button 6" ) 	||
					Input.GetKey( "joystick button 14" )	||
					Input.GetKey( "joystick button 13" )
				)
			{
				return;
			}
		}
		switch(buttonTag)
		{
			case MainMenuButtonTag.MAIN_MENU_MORE_GAMES :	
				this.OpenMoreGames();
				break;
			
			case MainMenuButtonTag.MAIN_MENU_STATS:
				this.OpenStats();
				break;
			
			case MainMenuButtonTag.MAIN_MENU_CREDITS:
				this.OpenCredits();
				break;
			
			case MainMenuButtonTag.MAIN_MENU_SOUND:
				//Put in onTap because of the slider compatibility of the mobile.
				break;
				
			case MainMenuButtonTag.MAIN_MENU_OPTIONS:
				this.OpenCloseOptionsSticker();
				break;
			
		case MainMenuButtonTag.MAIN_MENU_RESET: 
				this.OpenResetPopup();
				break;
				
		}
	}
}
