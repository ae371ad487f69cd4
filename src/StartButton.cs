using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The menu's Play button: hides the menu, opens the door and wakes the menu characters, whose
/// path ends in the MENU_ATTACK that starts the run. Works once per menu.
/// </summary>
public class StartButton : MonoBehaviour
{
	private bool clicked = false;

	/// <summary>
	/// Level.ResetMainMenu destroys the menu characters when the menu is left: copies made at the
	/// first Play, kept inactive in the menu, come in at the next ones.
	/// </summary>
	private static List<GameObject> menuCharacters;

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
		Level menu = Managers.Game.currentLevelComponent;
		if (menuCharacters == null)
		{
			menuCharacters = new List<GameObject>();
			foreach (GameObject character in menu.characters)
			{
				GameObject copy = (GameObject)Instantiate(character);
				copy.SetActive(false);
				copy.name = character.name;
				copy.transform.parent = menu.transform;
				menuCharacters.Add(copy);
			}
		}
		else
		{
			foreach (GameObject copy in menuCharacters)
			{
				GameObject character = (GameObject)Instantiate(copy);
				character.name = copy.name;
				character.transform.parent = menu.transform;
				menu.RegisterCharacter(character);
				character.SetActive(true);
			}
		}
		foreach (GameObject character in menu.characters)
		{
			character.GetComponent<Behavior>().OnActivate();
		}
	}
}
