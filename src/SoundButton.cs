/*
 * Sound toggle button that forwards presses only while the pause menu exists or the main menu
 * sticker is open. It also shows the icon that matches the current volume.
 */
using UnityEngine;

public class SoundButton : UIButton {

	// members
	public UISprite CheckMark;
	
	public UISprite	SoundLow;
	public UISprite	SoundUp;
	
	// members
	public bool isMainMenuButton = true;
	
	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {

	}

	private void OnPress(bool isPressed)
	{
		if (Managers.Pause != null)
		{
			ClickButton (isPressed, false);
		}
		else
		{
			StickerPanel panel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
			if (panel.IsOpening())
			{
				ClickButton (isPressed, false);
			}
		}
	}
	
	public void ClickButton(bool isPressed, bool isPadUsed)
	{
		if (!isPadUsed)
		{
			// Pointer presses are dropped while any of these joystick buttons is held; pad-driven
			// calls skip this check.
			if (Input.GetKey("joystick button 5") || Input.GetKey("joystick button 3") || 
			    Input.GetKey("joystick button 7") || Input.GetKey("joystick button 4")
			    || Input.GetKey("joystick button 6") || Input.GetKey("joystick button 14")
			    || Input.GetKey("joystick button 13"))
				return;
		}

		base.OnPress (isPressed);

		// Only the press-down edge toggles sound, through either the main menu or the pause menu.
		if(isPressed)
		{
			if(isMainMenuButton)
			{
				Managers.MainMenuHUD().OnToggleSound();
			}
			else if(Managers.Pause)
			{
				Managers.Pause.OnToggleSound();
			}
		}
	}
	
	public void SetButton( float volume )
	{
		// Only exactly 1, 0.5 and 0 change the icons; any other volume leaves them as they are.
		if(volume == 1)
		{
			SoundUp.gameObject.SetActive(true);
			SoundLow.gameObject.SetActive(false);
			CheckMark.gameObject.SetActive(false);
		}
		else if(volume == .5f)
		{
			SoundUp.gameObject.SetActive(false);
			SoundLow.gameObject.SetActive(true);
			CheckMark.gameObject.SetActive(false);
		}
		if(volume == 0)
		{
			SoundUp.gameObject.SetActive(false);
			SoundLow.gameObject.SetActive(false);
			CheckMark.gameObject.SetActive(true);
		}
	}
}
