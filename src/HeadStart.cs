/*
 * A head-start button that spends a small or big head start, depending on big, when it is clicked
 * or when the matching pad button is held. It then tells the HUD to stop the head-start offer.
 */
using UnityEngine;

public class HeadStart : MonoBehaviour {
	public bool big;
	public HeadStart()
	{
	}
	
	void OnClick()
	{
		Managers.Game.HeadStartUse(this.big);
		Managers.GameHUD().StopHeadStart(null);
			
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Managers.Controls.padControlStatus && Managers.Controls.padHeadStartControls)
		{
			// Pad button 8 fires only the small instance and button 9 only the big one.
			// padHeadStartControls is cleared first, so a held button does not fire again on later
			// frames.
			if((Input.GetKey("joystick button 8") && !big) || (Input.GetKey("joystick button 9") && big))
			{
				Managers.Controls.padHeadStartControls = false;
				Managers.Game.HeadStartUse(big);
				Managers.GameHUD().StopHeadStart(null);
			}
		
		}
	}
}
