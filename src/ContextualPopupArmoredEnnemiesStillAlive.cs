using UnityEngine;

/// <summary>
/// Holds when at least minimumArmoredEnnemies armored enemies were alive at the loss.
/// </summary>
public class ContextualPopupArmoredEnnemiesStillAlive : ContextualPopup {
	
	public int minimumArmoredEnnemies;
	
	public ContextualPopupArmoredEnnemiesStillAlive()
	{
	}
	
	public override bool Check()
	{
	    return Managers.ContextualPopupManager.looseConditions.armoredEnnemiesStillAlive >= this.minimumArmoredEnnemies;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
