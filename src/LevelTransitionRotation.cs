/*
 * Level transition that rolls the levels about the Z axis. Setup places the next level at x 0
 * turned to 180 degrees. As switchPercentage rises from 0 to 1, SwitchLevel turns the next level
 * from 180 to 0 and the current level from 0 to 180, so at 0.5 both stand at 90.
 */
using UnityEngine;

public class LevelTransitionRotation : LevelTransition
{
public LevelTransitionRotation(GameObject _currentLevel, GameObject _nextLevel, float _transitionDuration) : base(_currentLevel, _nextLevel, _transitionDuration)
	{
	}

	override protected void SwitchLevel(float switchPercentage)
	{
		if (nextLevel != null)
			nextLevel.transform.eulerAngles = new Vector3(0, 180, Mathf.LerpAngle(180, 0, switchPercentage));
		
		if (currentLevel != null)
			currentLevel.transform.eulerAngles = new Vector3(0, 180, Mathf.LerpAngle(0, 180, switchPercentage));
	}

	override protected void SetupLevelSwitch()
	{
		if (nextLevel != null) {
			nextLevel.transform.position = new Vector3(0, nextLevel.transform.position.y, nextLevel.transform.position.z);
			nextLevel.transform.eulerAngles = new Vector3(0, 180, 180);
			Debug.Log ("Setting up level " + nextLevel);
		}
	}
}
