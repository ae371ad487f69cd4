using UnityEngine;

public class StartupState : GameState
{
	private void Start()
	{
	}
	
	/// <summary>
	/// Any scene object named "level" sends the game straight to gameplay; otherwise the menu
	/// opens.
	/// </summary>
	public override void OnActivate()
	{
		//check if we should got straight to gameplay and if so, switch states
		if(GameObject.Find("level"))
		{
			//the level is setup in the scene
			Managers.Game.SetState(typeof(GameplayState));

		}
		else
		{
			//switch to the menu state
			Managers.Game.SetState(typeof(MenuState));
		}
	}
	
	public override void OnDeactivate()
	{
	}
	
	public override void OnUpdate()
	{

	}
}
