/*
 * Counts elapsed time and stops once it reaches the wait duration; a zero duration stops on the
 * first update.
 */
using UnityEngine;

public class WaitAction : Action
{
	private float waitDuration;
	private float waitTime;

	public WaitAction(Behavior _behavior, float _waitDuration) : base(_behavior)
	{
		waitDuration = _waitDuration;
	}

	public override void Update(float dt)
	{
		waitTime += dt;
		if (waitTime >= waitDuration)
		{
			Stop();
		}
	}
}
