using UnityEngine;

/// <summary>
/// Click target that hides the referenced unlock screen.
/// </summary>
public class PromoCodeUnlockScreenClose : MonoBehaviour
{

	public PromoCodeUnlockScreen screen = null;

	void OnClick ()
	{
		screen.Hide ();
	}

		// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
