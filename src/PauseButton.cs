/*
 * Pauses the game on click while in game, or on joystick button 3 when pad controls are on.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
	
	/// <summary>
	/// Holding the button pauses only once; it must be released first.
	/// </summary>
	private bool canSwitchPad;
	
	void OnClick() {
		if(Managers.Game.isInGame())
            Managers.PauseGame();
	}
	
	void Update()
	{
		if(!canSwitchPad && !Input.GetKey("joystick button 3")) {
			canSwitchPad = true;
		}
		if(canSwitchPad && Managers.Controls.padControlStatus && Managers.Game.isInGame() && Input.GetKey("joystick button 3")) {
			canSwitchPad = false;
			Managers.PauseGame();
		}
	}
}
