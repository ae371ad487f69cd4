using UnityEngine;

public class PauseRestartButton : MonoBehaviour {
	public Pause pause;
	
	public PauseRestartButton() {
	}
	
	void OnClick() 
	{
		this.ClickButton(false);
	}
	
	/// <summary>
	/// Asks for confirmation before restarting; a click made while a pad button is held is ignored.
	/// </summary>
	public void ClickButton(bool isPadUsed)
	{
		if(!isPadUsed && (Input.GetKey("joystick button 5") || Input.GetKey("joystick button 3") || Input.GetKey("joystick button 7") || Input.GetKey("joystick button 4") || Input.GetKey("joystick button 6") || Input.GetKey("joystick button 14") || Input.GetKey("joystick button 13") )) 
		{
			return;
		}
		
		PopupPanel popupPanel = Managers.CreatePopupPanel();
		popupPanel.Show(PopupPanel.PopupPanelType.POPUP_REPLAY, new PopupPanel.PopupConfirmedDelegate(this.RestartConfirmed), null, string.Empty);
	}

	/// <summary>
	/// The SaveMe menu is cleaned up before ResumeGame so resume does not re-show it; then the
	/// level restarts.
	/// </summary>
	public void RestartConfirmed() {
		// And make sure to get rid of rush resources !
		Managers.Game.ResetCandiesCountAfterGiveUp();
		// If necessary, close the SaveMeMenu
		if ( Managers.IsSaveMeMenuShown() ){
			Managers.Controls.toyzer.CleanUpAfterScreenClosed();
			Managers.DestroySaveMeMenu();
		}
		// Then close the pause (no need to divide the Managers.Controls.PauseInputs call between pause & saveMe)
		this.pause.ResumeGame();
		// Restart the level
		Managers.Game.LevelRestart();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
