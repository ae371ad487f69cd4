/*
 * Ends a lost run: it fades the music out, saves the watches, closes the run and shows a debrief
 * screen built from a prefab, which is destroyed when the state deactivates.
 */
using UnityEngine;

public class LoseState : GameState 
{
	public GameObject debriefScreenPrefab;
	private DebriefScreen debriefScreen;
	
	
	public override void OnActivate()
	{
		base.OnActivate();
		Managers.MusicManager.StopMusic(true);
		Managers.GameWatches.SaveWatches();
		Managers.GameWatches.EndRun();
		GameObject goDebriefScr = Instantiate(debriefScreenPrefab) as GameObject;
		// Searched among the children, because the component need not sit on the prefab's root.
		debriefScreen = goDebriefScr.GetComponentInChildren<DebriefScreen>();
		debriefScreen.Show();
	}
	
	
	public override void OnDeactivate()
	{
		base.OnDeactivate();
		Destroy(debriefScreen.gameObject);
	}
	
	
	public override void OnUpdate() 
	{
	}
}
