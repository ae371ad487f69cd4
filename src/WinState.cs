using UnityEngine;

/// <summary>
/// Entered once a won room has ended (GameManager.Update). When the next room has loaded (it
/// started loading at the win) the run moves on to it. If the room left was a redecoration room,
/// its grade is shown first on the redecoration screen, whose Continue button moves on.
/// </summary>
public class WinState : GameState
{
	public GameObject redecorationScreenPrefab;

	private bool leftRedecorationRoom;
	private RedecorationScreen redecorationScreen;
	private GameObject screenObject;

	public override void OnActivate()
	{
		base.OnActivate();
		// currentLevel is still the room just won; LevelStart replaces it later.
		leftRedecorationRoom = Managers.Game.currentLevelComponent.RedecorationMode;
		Managers.Game.gameObject.GetComponentInChildren<LevelTransitionState>().currentTransitionType = LevelTransitionType.TRANSITION_TRANSLATION;
		if (leftRedecorationRoom)
		{
			Managers.PolaroidCamera.TakePolaroidAfter();
			// The grade screen credits this room; the room-cleaned screen would credit the room
			// before it a second time.
			LevelTransitionState.levelRestarted = true;
		}
	}

	public override void OnUpdate()
	{
		if (!Managers.Game.levelLoaded || redecorationScreen != null)
			return;

		if (leftRedecorationRoom)
		{
			screenObject = Instantiate(redecorationScreenPrefab) as GameObject;
			redecorationScreen = screenObject.GetComponentInChildren<RedecorationScreen>();
			redecorationScreen.Show();
		}
		else
		{
			Managers.Game.SetState(typeof(LevelTransitionState));
		}
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		if (redecorationScreen != null)
		{
			redecorationScreen.hideAnimationFinished += DestroyScreen;
			redecorationScreen.Hide();
			redecorationScreen = null;
		}
	}

	private void DestroyScreen()
	{
		Destroy(screenObject);
	}
}
