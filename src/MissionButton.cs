using UnityEngine;

/// <summary>
/// A mission screen button (skip, continue): a press sends method to target's object, as
/// SeltaVioButton does. The pad presses it with OnPress(true).
/// </summary>
public class MissionButton : UIButton
{
	public MonoBehaviour target;
	public string method;

	public override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);
		if (isPressed && isEnabled && target != null && !string.IsNullOrEmpty(method))
		{
			target.SendMessage(method);
		}
	}
}
