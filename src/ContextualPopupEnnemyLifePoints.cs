using UnityEngine;

/// <summary>
/// Holds when the catching enemy had at least minimumLifePoints life points.
/// </summary>
public class ContextualPopupEnnemyLifePoints : ContextualPopup {
	
	public int minimumLifePoints;
	
	public ContextualPopupEnnemyLifePoints()
	{
	}
	
	public override bool Check()
	{
		return Managers.ContextualPopupManager.looseConditions.ennemyLifePoints >= this.minimumLifePoints;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
