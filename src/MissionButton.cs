using UnityEngine;

/// <summary>
/// A mission screen button (skip, continue): a press sends method to target. The pad presses it
/// with OnPress(true).
/// </summary>
public class MissionButton : UIButton
{
	public GameObject target;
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
