/*
 * Opens the shop from the main menu, by click or pad, after closing the sticker, selecting main
 * entry 1 for the pad cursor and disabling the menu; ClickButton ignores clicks while a pad button
 * is held, as the other menu buttons do.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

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
	
		Managers.MainMenuHUD().ResetPadCursorIndex(1, 0);
	
        Managers.MainMenuHUD().Disable();
		// lazy instanciate the store
		Managers.OpenShop().Show();
	}
}
