/// <summary>
/// Slides the next level up into the current level's place while the current level moves up by the
/// same distance, using two TweenPosition components. The distance is half of each level's height
/// added together, so levels of height 10 and 6 give 8. Only the next level's tween reports
/// completion, by calling TransitionFinished on the game state object.
/// </summary>
public class LevelTransitionUp : LevelTransition
{
	protected float levelDistance;

	public LevelTransitionUp(UnityEngine.GameObject _currentLevel, UnityEngine.GameObject _nextLevel, float _transitionDuration)
		: base(_currentLevel, _nextLevel, _transitionDuration)
	{
		// Recomputes the same distance that SetupLevelSwitch already set when the base constructor
		// ran.
		this.levelDistance = this.nextLevel.GetComponent<Level>().height / 2f;
		if (this.currentLevel)
		{
			this.levelDistance += this.currentLevel.GetComponent<Level>().height / 2f;
		}
	}

	protected override void SwitchLevel(float switchPercentage)
	{
	}

	protected override void SetupLevelSwitch()
	{
		this.levelDistance = this.nextLevel.GetComponent<Level>().height / 2f;
		if (this.currentLevel)
		{
			this.levelDistance += this.currentLevel.GetComponent<Level>().height / 2f;
		}
		// Places the next level one distance below its own current y, with x set to 0, before
		// either tween runs.
		this.nextLevel.transform.position = new UnityEngine.Vector3(0f, this.nextLevel.transform.position.y - this.levelDistance, this.nextLevel.transform.position.z);
		UnityEngine.Debug.Log("Setting up level " + this.nextLevel.ToString());
		// With a duration of 1, characterTransitionRatio is 0.1 and levelTransitionTime is 0.8, so each
		// tween lasts 0.9.
		float characterTransitionRatio = 0.2f * this.transitionDuration / 2f;
		float levelTransitionTime = this.transitionDuration - 2f * characterTransitionRatio;
		TweenPosition tweenPosition = this.currentLevel.AddComponent("TweenPosition") as TweenPosition;
		tweenPosition.enabled = true;
		tweenPosition.duration = levelTransitionTime + characterTransitionRatio;
		tweenPosition.method = UITweener.Method.EaseOut;
		tweenPosition.from = new UnityEngine.Vector3(this.currentLevel.transform.position.x, this.currentLevel.transform.position.y, this.currentLevel.transform.position.z);
		tweenPosition.to = new UnityEngine.Vector3(this.currentLevel.transform.position.x, this.currentLevel.transform.position.y + this.levelDistance, this.currentLevel.transform.position.z);
		TweenPosition tweenPosition2 = this.nextLevel.AddComponent("TweenPosition") as TweenPosition;
		tweenPosition2.enabled = true;
		tweenPosition2.duration = levelTransitionTime + characterTransitionRatio;
		tweenPosition2.callWhenFinished = "TransitionFinished";
		tweenPosition2.eventReceiver = Managers.Game.State.gameObject;
		tweenPosition2.method = UITweener.Method.EaseOut;
		// The next level tweens from one distance below the current level's starting position up
		// to that position, keeping its own z.
		tweenPosition2.from = new UnityEngine.Vector3(this.currentLevel.transform.position.x, this.currentLevel.transform.position.y - this.levelDistance, this.nextLevel.transform.position.z);
		tweenPosition2.to = new UnityEngine.Vector3(this.currentLevel.transform.position.x, this.currentLevel.transform.position.y, this.nextLevel.transform.position.z);
	}
}
