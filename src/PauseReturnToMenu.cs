using UnityEngine;

public class PauseReturnToMenu : MonoBehaviour {
	public Pause pause;
	public PauseReturnToMenu()
	{
	}

	void OnClick() 
	{
		this.ClickButton(false);

	}
	
	/// <summary>
	/// Asks for confirmation before leaving; a click made while a pad button is held is ignored.
	/// </summary>
	public void ClickButton(bool isPadUsed)
	{
		if(!isPadUsed && (Input.GetKey("joystick button 5") || Input.GetKey("joystick button 3") || Input.GetKey("joystick button 7") || Input.GetKey("joystick button 4") || Input.GetKey("joystick button 6") || Input.GetKey("joystick button 14") || Input.GetKey("joystick button 13") )) 
		{
			return;
		}
		
		PopupPanel popupPanel = Managers.CreatePopupPanel();
		popupPanel.Show(PopupPanel.PopupPanelType.POPUP_MAINMENU, new PopupPanel.PopupConfirmedDelegate(this.GoToMainMenu), null, string.Empty);
	}
	
	/// <summary>
	/// Same teardown as restart; the SaveMe menu must be gone before ResumeGame or it would be
	/// re-enabled.
	/// </summary>
	private void GoToMainMenu() {
		// And make sure to get rid of rush resources !
		Managers.Game.ResetCandiesCountAfterGiveUp();
		// If necessary, close the SaveMeMenu
		if ( Managers.IsSaveMeMenuShown() ){
			Managers.Controls.toyzer.CleanUpAfterScreenClosed();
			Managers.DestroySaveMeMenu();
		}
		// Then close the pause (no need to divide the Managers.Controls.PauseInputs call between pause & saveMe)
		this.pause.ResumeGame();
		
		Managers.MusicManager.StopMusic(true);
		Managers.Game.DisableControls();
		// Characters are attached back to the level before returning to the menu.
		Managers.Game.currentLevelComponent.AttachCharactersToLevel();
		Managers.Game.ReturnToMenu();
		
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
