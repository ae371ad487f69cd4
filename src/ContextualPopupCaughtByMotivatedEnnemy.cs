using UnityEngine;

/// <summary>
/// Holds when the catching enemy was boosted.
/// </summary>
public class ContextualPopupCaughtByMotivatedEnnemy : ContextualPopup {
	
	public ContextualPopupCaughtByMotivatedEnnemy()
	{
	}
	
	public override bool Check()
	{
		return Managers.ContextualPopupManager.looseConditions.caughtByMotivatedEnnemy;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
