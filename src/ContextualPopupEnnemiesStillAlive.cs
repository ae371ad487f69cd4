using UnityEngine;

/// <summary>
/// Holds when at least minimumEnnemies enemies were still alive at the loss.
/// </summary>
public class ContextualPopupEnnemiesStillAlive : ContextualPopup {
	
	public int minimumEnnemies;
	
	public ContextualPopupEnnemiesStillAlive()
	{
	}
	
	public override bool Check()
	{
	    return Managers.ContextualPopupManager.looseConditions.ennemiesStillAlive >= this.minimumEnnemies;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
