using UnityEngine;

/// <summary>
/// Holds when the catcher was of the Swat type.
/// </summary>
public class ContextualPopupCaughtBySwat : ContextualPopup {
	
	public ContextualPopupCaughtBySwat()
	{
	}
	
	public override bool Check()
	{
		return Managers.ContextualPopupManager.looseConditions.caughtBySwat;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
