/*
 * Base for level transitions that hold the current level, the next level and a duration.
 */
using UnityEngine;

public abstract class LevelTransition
{
	public GameObject nextLevel;

	protected GameObject currentLevel;

	protected float transitionDuration;

	protected float transitionTime;

	public bool done;

	protected abstract void SwitchLevel(float switchPercentage);

	protected abstract void SetupLevelSwitch();

	public LevelTransition()
	{
		this.nextLevel = null;
		this.currentLevel = null;
		this.transitionDuration = 0f;
		this.transitionTime = 0f;
		this.done = false;
	}

	public LevelTransition(GameObject _currentLevel, GameObject _nextLevel, float _transitionDuration)
	{
		this.currentLevel = _currentLevel;
		this.nextLevel = _nextLevel;
		this.transitionDuration = _transitionDuration;
		this.transitionTime = 0f;
		this.done = false;
		// SetupLevelSwitch runs here, inside the base constructor, so a subclass override runs
		// before the subclass constructor body has set anything.
		this.SetupLevelSwitch();
	}

	public void Update(float dt)
	{
	}
}
