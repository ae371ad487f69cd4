/*
 * A debrief-screen button that sends the player to the main menu through the debrief screen,
 * either by mouse click or by a pad handler calling ClickButton.
 */
using UnityEngine;

public class ToYourRoom : MonoBehaviour {
	public DebriefScreen debrief;
	public ToYourRoom()
	{
	}

	void OnClick() 
	{
		this.ClickButton(false);
	}
	
	public void ClickButton(bool isPadUsed)
	{
		// Mouse clicks are ignored while any of these pad buttons is held. Pad callers pass true
		// to skip this check, so a pad press is not also handled as a click.
		if(!isPadUsed && (Input.GetKey("joystick button 5") || Input.GetKey("joystick button 3") || Input.GetKey("joystick button 7") || Input.GetKey("joystick button 4") || Input.GetKey("joystick button 6") || Input.GetKey("joystick button 14") || Input.GetKey("joystick button 13") )) 
		{
			return;
		}
		debrief.GoToMainMenu();
				
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
