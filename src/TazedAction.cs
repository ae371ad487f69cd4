/*
 * Keeps a character in the tazed animation for a set time while showing tazer effects. Start
 * re-enables player controls and plays the effect, sound and tazer animation. Stop applies the
 * tazer hit to the behavior and removes the effect.
 */
using UnityEngine;

public class TazedAction : Action
{
	private float tazedDuration;
	private float tazedTime;
	private GameObject tazFeedback;

	public TazedAction(Behavior _behavior, float _tazedDuration) : base(_behavior)
	{
		tazedDuration = _tazedDuration;
	}

	public override void Start()
	{
		base.Start();
		
		Managers.Game.controls.EnableControls();
		behavior.animator.SetInteger("actionType", ((int)ActionType.TAZED));

		behavior.facial.ChangeExpression(FacialExpression.PUBIS_HIT);
			
		// The effect is spawned at the character and oriented along the direction from the world
		// origin to its position.
		tazFeedback = GameObject.Instantiate(Managers.FXManager.tazerFX, behavior.gameObject.transform.position, Quaternion.LookRotation(behavior.gameObject.transform.position)) as GameObject;
		Managers.Sound.PlaySound(Managers.Sound.tazerUsed);
		Managers.Game.controls.AnimateTazer();
	}

	public override void Stop()
	{
		base.Stop();
		behavior.TakeTazer();
		GameObject.Destroy(tazFeedback);
	}

	public override void Update(float dt)
	{
		tazedTime += dt;
		if (tazedTime >= tazedDuration)
		{
			Stop();
		}
	}
}
