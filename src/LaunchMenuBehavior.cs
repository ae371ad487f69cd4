/*
 * Treats a raycast hit as a non-pad click on the StartButton of the PlayButton object.
 */
using UnityEngine;

public class LaunchMenuBehavior : MainMenuBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void OnHitByRaycast()
	{
		StartButton startButton = GameObject.Find("PlayButton").GetComponent<StartButton>();
		startButton.ClickButton(false);
	}
}
