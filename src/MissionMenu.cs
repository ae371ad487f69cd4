/*
 * Hosts a mission panel instantiated from a prefab and adds gamepad navigation over its skip
 * buttons. Awake builds the panel and places the cursor, and Start moves past empty button slots.
 * Each frame, Update keeps the selection on a button that has a PadAnchor, shows or hides the
 * cursor, and maps pad buttons to moving between skip buttons, pressing them, dismissing the
 * unlock screen or closing. canSwitchPad works as a latch, so a held button acts only once.
 */
using UnityEngine;
using System;

public class MissionMenu : MonoBehaviour {
	
	public delegate void MissionScreenDisappeared();
	/// <summary>
	/// Called by CloseClicked after the menu object is deactivated, only when a listener has been
	/// assigned.
	/// </summary>
	public MissionMenu.MissionScreenDisappeared missionScreenDisappeared;
	
	public UnityEngine.GameObject missionPanelPrefab;
	
	private MissionScreen2 missionScreen;
	
	/// <summary>
	/// Set false whenever a press is acted on, and set true again only once every navigation button
	/// is released.
	/// </summary>
	private bool canSwitchPad;
	private bool padCursorActivated;
	private int padCurrentCursorIndex;
	
	public UnityEngine.GameObject padCursor;
	
	public MissionMenu()
	{
	}

	public void CloseClicked() {
		base.gameObject.SetActive(false);
		if (this.missionScreenDisappeared != null) {
			this.missionScreenDisappeared();
		}
	}
	
	private void Awake() {
		
		/*
			Instantiate the missionPanelPrefab, extract its MissionScreen2 component,
			parent it to the current window in order to show it, then update the 
			position of the MissionScreen2 and place the pad cursor.
			
			Instatiating it allow us to reuse the code that show the available missions.
		*/
		
		GameObject missionPanel = UnityEngine.Object.Instantiate(this.missionPanelPrefab) as UnityEngine.GameObject;
		this.missionScreen = missionPanel.GetComponentInChildren<MissionScreen2>();
		this.missionScreen.transform.parent = base.gameObject.transform;
		this.missionScreen.transform.localPosition = new Vector3(0.0f, -17.33f, 0.0f);
		this.missionScreen.UpdateUnlockPosition();

		// padCurrentCursorIndex is still 0 here, so the cursor starts on the first skip button's
		// PadAnchor.
		this.padCursor.gameObject.transform.position = this.missionScreen.skipButtons[padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
		
	}

	// Use this for initialization
	void Start () {
		// Skips leading null slots. For example, if slots 0 and 1 are null the index ends at 2.
		// Once the index reaches 3, the cursor is turned off and the index goes back to 0.
		while(this.missionScreen.skipButtons[padCurrentCursorIndex] == null)
		{
		   padCurrentCursorIndex++;
		   if(padCurrentCursorIndex>=3)
		   {
				
			    this.padCursorActivated=false;
				this.padCurrentCursorIndex=0;
				break;
		   }
		}
		
		
	}
	
	public void Show() {
		
		/*
			Call the Show method of the MissionScreen2 instance and then update its display.
			This will only show the available missions. 
		*/
		
		this.missionScreen.Show();
		this.missionScreen.Progress();
		
	}
	
	private void CheckNextAvailablePadIndex()
	{
		// When the selected button has no PadAnchor, the selection jumps to the first button that
		// has one. If no button has one, the cursor is deactivated.
		if(this.padCursorActivated && this.missionScreen.skipButtons[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>() == null)
			{
				foreach(MissionButton skipButton in this.missionScreen.skipButtons)
			    {
				  if(skipButton.gameObject.GetComponentInChildren<PadAnchor>() != null)
					{
						this.padCurrentCursorIndex = this.missionScreen.skipButtons.IndexOf(skipButton);
						return;
					}
			    }
				
				this.padCursorActivated=false;
			}
		
	}
	
	void Update () {

		
		this.CheckNextAvailablePadIndex();
		
		
		// The cursor is shown only while pad control is on and the cursor is activated. Checking
		// the current state first means SetActive is called only on a change.
		if(this.padCursor != null && this.padCursor.gameObject.activeInHierarchy && (!Managers.Controls.padControlStatus || !this.padCursorActivated) )
		{
			this.padCursor.SetActive(false);
		}
		else
		if(this.padCursor != null && !this.padCursor.gameObject.activeInHierarchy && Managers.Controls.padControlStatus && this.padCursorActivated)
		{
		 	this.padCursor.SetActive(true);
		}
		
		// canSwitchPad is cleared here, so a button still held when pad focus returns must be
		// released before it acts.
		if( !Managers.Controls.padControlStatus  || this.padCursor == null || Managers.Controls.padPopUpControls)
		{
			this.canSwitchPad = false;
			return;
		}
		
		// The latch rearms only when buttons 4, 6, 14 and 13 are all released, so each press moves
		// or clicks exactly once.
		if( !this.canSwitchPad &&
			!Input.GetKey("joystick button 4") && 
			!Input.GetKey("joystick button 6") &&
			!Input.GetKey("joystick button 14") && 
			!Input.GetKey("joystick button 13") 
			) 
		{
			this.canSwitchPad = true;	
		}
			
		
		// Keep the cursor state in line with the selected button
		if(this.padCursorActivated != this.missionScreen.skipButtons[this.padCurrentCursorIndex].isEnabled)
		{
			this.padCursorActivated = !this.padCursorActivated;
		}
				
		
		if( !this.canSwitchPad )
		{
			return;	
		}
		
		
		// Button 14 hides the unlock screen if it is open. Otherwise, a disabled selected button
		// passes the press to the mission screen, and an enabled one is pressed only while the
		// cursor is visible.
		if(Input.GetKey("joystick button 14"))
		{
			this.canSwitchPad = false;
			
			if(this.missionScreen.unlockScreen.isShown)
			{
				this.missionScreen.unlockScreen.Hide();
			}
			else
			if(!this.missionScreen.skipButtons[this.padCurrentCursorIndex].isEnabled)
			{
				this.missionScreen.OnPress();
			}
			else
						
			if(this.padCursor.gameObject.activeInHierarchy)
			{
				this.missionScreen.skipButtons[this.padCurrentCursorIndex].OnPress(true);	
			}
			
			 return;
		}
		
		// Button 13 follows the same first two cases as button 14, but in the last case it closes
		// the menu.
		if(Input.GetKey("joystick button 13"))
		{
			this.canSwitchPad = false;
			
			if(this.missionScreen.unlockScreen.isShown)
			{
				this.missionScreen.unlockScreen.Hide();
			}
			else
			if(!this.missionScreen.skipButtons[this.padCurrentCursorIndex].isEnabled)
			{
				this.missionScreen.OnPress();
			}
			else
			{
				this.CloseClicked();
			}
			
			return;
				
		}
		
		
		// Button 6 moves right and button 4 moves left, both wrapping around. With three skip
		// buttons, index 2 moves right to 0 and index 0 moves left to 2. The selection only moves
		// from an enabled button while the cursor is visible.
		if(Input.GetKey("joystick button 6") && this.missionScreen.skipButtons[this.padCurrentCursorIndex].isEnabled && this.padCursor.gameObject.activeInHierarchy )
		{
			this.canSwitchPad = false;
			this.padCurrentCursorIndex++;
			if(this.padCurrentCursorIndex>=this.missionScreen.skipButtons.Count)
			{
				this.padCurrentCursorIndex=0;
			}
			
		}
		else
		if(Input.GetKey("joystick button 4") && this.missionScreen.skipButtons[this.padCurrentCursorIndex].isEnabled  && this.padCursor.gameObject.activeInHierarchy)
		{
			this.canSwitchPad = false;
			this.padCurrentCursorIndex--;
			if(this.padCurrentCursorIndex< 0 )
			{
				this.padCurrentCursorIndex=this.missionScreen.skipButtons.Count - 1;
			}					
		}
		
		// Repositions the cursor every frame it is visible, so it follows the selection and any
		// movement of the anchors.
		if(this.missionScreen.skipButtons[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>() != null && this.padCursor.gameObject.activeInHierarchy)
		{
			this.padCursor.gameObject.transform.position = this.missionScreen.skipButtons[this.padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
		}
		
	}
}
