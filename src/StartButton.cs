using UnityEngine;

/// <summary>
/// The menu's Play button: hides the menu, opens the door and brings in the menu characters, whose
/// path ends in the MENU_ATTACK that starts the run. Works once per menu.
/// </summary>
public class StartButton : MonoBehaviour
{
	private bool clicked = false;

	void OnClick()
	{
		ClickButton(false);
	}

	/// <summary>
	/// A touch click is dropped while a pad button is held, as for the other menu buttons.
	/// </summary>
	public void ClickButton(bool isPadUsed)
	{
		if (!isPadUsed)
		{
			if (Input.GetKey("joystick button 5") || Input.GetKey("joystick button 3") ||
			    Input.GetKey("joystick button 7") || Input.GetKey("joystick button 4") ||
			    Input.GetKey("joystick button 6") || Input.GetKey("joystick button 14") ||
			    Input.GetKey("joystick button 13"))
				return;
		}
		if (clicked)
		{
			return;
		}
		clicked = true;

		Managers.MainMenuHUD().StartGameAnimation();
		GameObject.Find("menu_portes").GetComponent<Door>().Open();
		// Spawned for each Play, as Level.ResetMainMenu destroys them when the menu is left; each
		// spawn point of the menu is named after its character's model.
		Level menu = Managers.Game.currentLevelComponent;
		foreach (SpawnPoint spawner in menu.GetComponentsInChildren<SpawnPoint>())
		{
			spawner.Spawn(menu.InstantiateLevelEnemy(spawner.name, CharacterArchetype.NONE, "0,0,0,0"), spawner.GetComponentInChildren<SeltaVio.Path>());
		}
	}
}
