/*
 * Opens the missions screen from the main menu, by click or pad, after closing the sticker and
 * disabling the menu; when the missions screen reports it has disappeared, the menu is enabled
 * again and the screen destroyed.
 */
using UnityEngine;

public class MissionsButton : MonoBehaviour
{
	void OnClick()
	{
		ClickButton(false);
	}
	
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
		
		StickerPanel stickerPanel = GameObject.Find("Sticker").GetComponent<StickerPanel>();
		if(stickerPanel.IsOpening())
		{
			stickerPanel.ClosePanel();
		}
	
		Managers.MainMenuHUD().ResetPadCursorIndex(4, 0);
		
        Managers.MainMenuHUD().Disable();
			
		MissionMenu missionScreen = Managers.MissionMenu();
		missionScreen.gameObject.SetActive(true);
		missionScreen.Show();
		
		// Subscribes only when no handler is attached, so repeated clicks on the same screen do
		// not register missionsHidden twice.
		if(missionScreen.missionScreenDisappeared == null)
		{
			missionScreen.missionScreenDisappeared += new MissionMenu.MissionScreenDisappeared(missionsHidden);
		}
		
		TrackingManager.SendEvent("MENU_OPEN_MISSIONS");
		
		Managers.AdManager.ShowOpenMissionsPlacement();
	}
	
	// Event method call with MissionScreen when it gets an event from the exit button
	private void missionsHidden()
	{
        Managers.MainMenuHUD().Enable();
        Managers.DestroyMissionMenu();
	}
}
