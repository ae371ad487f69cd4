using UnityEngine;

/// <summary>
/// Entered instead of GameplayState when the transition leads into a redecoration room: takes the
/// "before" polaroid of the intact room, shows the briefing for briefDuration seconds, then plays.
/// </summary>
public class RedecorationBriefState : GameState
{
	public GameObject briefScreenPrefab;
	public float briefDuration = 3.0f;

	private GameObject briefScreen;
	private float timeLeft;

	public override void OnActivate()
	{
		base.OnActivate();
		Managers.PolaroidCamera.TakePolaroidBefore();
		briefScreen = Instantiate(briefScreenPrefab) as GameObject;
		timeLeft = briefDuration;
	}

	public override void OnUpdate()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			Managers.Game.SetState(typeof(GameplayState));
		}
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		Destroy(briefScreen);
	}
}
