/*
 * Play state: on activation it plays music, makes the loaded room current, enables controls and
 * HUD, and introduces any coon. Each frame it adds to the in-game time watch.
 */
using UnityEngine;

public class GameplayState : GameState
{
	public override void OnActivate ()
	{
		base.OnActivate ();

		// Disable play haven -- must not appear while playing
		PlayHaven.PlayHavenManager.instance.gameObject.SetActive (false);

		Managers.MusicManager.PlayMusic (musicFile);
		
		// Must run before the coon lookup, since it swaps the new room in as currentLevel.
		Managers.Game.LevelStart();
		Managers.Decals.LevelStart();

		Managers.Game.EnableControls ();

		Managers.GameHUD().Show();

		Coon coon = Managers.Game.currentLevel.GetComponentInChildren<Coon>();
		if (coon != null) {
			StarringPanel.ActiveInstance().IntroduceCoonIfNecessary(coon);
		}
	}
	
	public override void OnDeactivate ()
	{
		base.OnDeactivate ();
		
		Managers.Decals.LevelStop();
		Managers.Game.LevelStop();

		Managers.GameHUD( ).Hide( );
	}
	
	public override void OnUpdate ()
	{
        //GameWatch (temps en jeux)
        Managers.GameWatches.incrementWatch( GameWatches.GameWatch.IN_GAME_TIME, Time.deltaTime);
    }
}
