/*
 * Plays the prepare animation for a fixed time, then lets the toyzer choose the behavior's next
 * action before stopping. Its empty Interrupt means interruptions are ignored.
 */
using UnityEngine;

public class PrepareCatchAction : Action
{
	private float prepareDuration;
	private float prepareTime;

	public PrepareCatchAction(Behavior _behavior, float _prepareDuration) : base(_behavior)
	{
		Managers.Game.WaitForFinish(true);
		behavior.animator.SetInteger("actionType", ((int)ActionType.PREPARE));
		prepareDuration = _prepareDuration;
	}

	public override void Update(float dt)
	{
		prepareTime += dt;
		if (prepareTime >= prepareDuration)
		{
			Stop();
		}
	}

	public override void Stop ()
	{
		Managers.Game.controls.toyzer.ChooseAction(behavior);
		base.Stop();
	}

	public override void Interrupt()
	{}
}
