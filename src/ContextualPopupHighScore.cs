using UnityEngine;

/// <summary>
/// Holds after enough runs in a row without a new high score.
/// </summary>
public class ContextualPopupHighScore : ContextualPopup {
	
	public int minimumRunNbWithHighScoreNotIncreasing;
	
	public ContextualPopupHighScore()
	{
	}
	
	public override bool Check()
	{
		return Managers.ContextualPopupManager.runNbWithHighScoreNotIncreasing >= this.minimumRunNbWithHighScoreNotIncreasing;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
