using UnityEngine;

/// <summary>
/// Holds when the enemy that caught the player was armored.
/// </summary>
public class ContextualPopupCaughtByArmoredEnnemy : ContextualPopup {
	
	public ContextualPopupCaughtByArmoredEnnemy()
	{
	}
	
	public override bool Check()
	{
		return Managers.ContextualPopupManager.looseConditions.caughtByArmoredEnnemy;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
