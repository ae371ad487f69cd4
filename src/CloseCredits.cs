using UnityEngine;

public class CloseCredits : MonoBehaviour
{
    // Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	/// <summary>
	/// Re-enables the main menu before hiding the credits, as the gamepad exit does.
	/// </summary>
	void OnClick()
	{
       	Managers.MainMenuHUD().Enable();
		Managers.CreditsScreen.Hide();
	}
}
