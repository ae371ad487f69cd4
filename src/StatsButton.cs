using UnityEngine;

public class StatsButton : MonoBehaviour {
	
	private void OnClick()
	{
		StickerPanel panel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
		if (panel.IsOpening())
		{
			ClickButton (false);
		}
	}

	public void ClickButton( bool isPadUsed )
	{
		if (!isPadUsed)
		{
			// Same pad-button guard as the sound button: a pointer click is dropped while one of
			// these buttons is held.
			if (Input.GetKey("joystick button 5") || Input.GetKey("joystick button 3") || 
			    Input.GetKey("joystick button 7") || Input.GetKey("joystick button 4")
			    || Input.GetKey("joystick button 6") || Input.GetKey("joystick button 14")
			    || Input.GetKey("joystick button 13"))
				return;
		}

		// disable main menu
		Managers.MainMenuHUD().Disable();
		
		// open stat panel
		StatsMenu statMenu = Managers.StatsMenu();
		statMenu.gameObject.SetActive(true);
		statMenu.Show();
		// Each click adds another handler, so statsHidden runs once per subscription when the menu
		// disappears.
		statMenu.statsMenuDisappeared += statsHidden;
	}
	
	private void statsHidden()
	{
		// enable main menu
		Managers.MainMenuHUD().Enable();
		
		// close stats menu
		Managers.DestroyStatsMenu();
	}
	
	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {

	}
}
