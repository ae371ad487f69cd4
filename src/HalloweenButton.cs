/*
 * Toggles the game's skin between CLASSIC and HALLOWEEN and keeps this button showing the theme a
 * click would switch to. Start only sets the sprite and label key from the current skin.
 * ClickButton changes the skin and refreshes the label, then makes every ElementModifier in the
 * scene reapply its look, restarts the Coon in the current level and updates the main menu logo.
 */
using System;
using UnityEngine;

public class HalloweenButton : MonoBehaviour
{
	public UISprite BackgroundButton;

	public UILocalize LabelButton;

	private void Start()
	{
		if (Managers.Game.skinManager.currentSkin == SGSkin.CLASSIC)
		{
			this.BackgroundButton.spriteName = "menu_icon_theme_halloween";
			this.LabelButton.key = "MAIN_MENU_HALLOWEEN";
		}
		else
		{
			this.BackgroundButton.spriteName = "menu_icon_theme_base";
			this.LabelButton.key = "MAIN_MENU_CLASSIC";
		}
	}

	private void OnClick()
	{
		this.ClickButton(false);
	}

	public void ClickButton(bool isPadUsed)
	{
		// A mouse or touch click (isPadUsed false) is ignored while any of these joystick buttons
		// is held, so in that case only a call with isPadUsed true can toggle the skin.
		if (!isPadUsed && (Input.GetKey("joystick button 5") || Input.GetKey("joystick button 3") || Input.GetKey("joystick button 7") || Input.GetKey("joystick button 4") || Input.GetKey("joystick button 6") || Input.GetKey("joystick button 14") || Input.GetKey("joystick button 13")))
		{
			return;
		}
		if (Managers.Game.skinManager.currentSkin == SGSkin.CLASSIC)
		{
			Managers.Game.skinManager.currentSkin = SGSkin.HALLOWEEN;
			this.BackgroundButton.spriteName = "menu_icon_theme_base";
			this.LabelButton.key = "MAIN_MENU_CLASSIC";
		}
		else
		{
			Managers.Game.skinManager.currentSkin = SGSkin.CLASSIC;
			this.BackgroundButton.spriteName = "menu_icon_theme_halloween";
			this.LabelButton.key = "MAIN_MENU_HALLOWEEN";
		}
		this.LabelButton.Localize();
		Debug.Log("SKIN: " + Managers.Game.skinManager.currentSkin);
		ElementModifier[] modifiers = (ElementModifier[])UnityEngine.Object.FindSceneObjectsOfType(typeof(ElementModifier));
		foreach (ElementModifier elementModifier in modifiers)
		{
			elementModifier.Change();
		}
		Managers.Game.currentLevel.GetComponentInChildren<Coon>().Start();
		Managers.MainMenuHUD().UpdateLogoHalloween();
	}
}
