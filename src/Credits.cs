using UnityEngine;

public class Credits : MonoBehaviour 
{
	public UIDraggablePanel panel;
	public float speed;
	public UIPanel creditsPanel;

    // Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	bool skipFrame = false;

	/// <summary>
	/// Scrolling runs only on every other frame, because a frame that scrolls clears skipFrame and
	/// the next frame sets it again. With speed 30 at 60 FPS, each scrolling frame moves 0.5, about
	/// 15 per second.
	/// </summary>
	void Update ()
	{	
		if (skipFrame)
		{	
			// Pad buttons are read only on scrolling frames. Exit is checked first, and buttons 4
			// and 6 scroll at 20 times speed in opposite directions.
			if(Managers.Controls.padControlStatus)
			{
	    		if(Input.GetKey("joystick button 13"))
	    		{
	       			Managers.MainMenuHUD().Enable();
					Managers.CreditsScreen.Hide();
					return;
	    		}
	    		
	    		if(Input.GetKey("joystick button 4"))
				{
					skipFrame = false;
					panel.Scroll(Time.deltaTime * 20 * -speed);
					return;
				}
				
				if(Input.GetKey("joystick button 6"))
				{
					skipFrame = false;
					panel.Scroll(Time.deltaTime * 20 * speed);
					return;
				}
			}
			
			skipFrame = false;
			panel.Scroll(Time.deltaTime*speed);
		}
		else
		{
			skipFrame = true;
		}
	}

	public void Show()
	{
		creditsPanel.gameObject.SetActive(true);
	}

	public void Hide()
	{
		creditsPanel.gameObject.SetActive(false);
		Managers.GOCredits.SetActive(false);
	}
}
