/*
 * Plays one of three random taunts, with a matching expression and sound, for the trigger
 * duration.
 */
using UnityEngine;

public class TauntAction : TriggerAction
{
	private int tauntType;
	private bool soundPlayed;

	public TauntAction(Behavior _behavior, float _triggerDuration) : base(_behavior, _triggerDuration)
	{
		behavior.animator.SetInteger("actionType", ((int)ActionType.TAUNT));
		// Integer Random.Range excludes the max, so tauntType is 0, 1 or 2 and indexes the taunt
		// sound arrays.
		tauntType = Random.Range(0, 3);
		behavior.animator.SetInteger("tauntType", tauntType);
		if (tauntType == 0) {
			behavior.facial.ChangeExpression(FacialExpression.ANGRY);
		} else {
			behavior.facial.ChangeExpression(FacialExpression.VICIOUS);
		}
	}

	private void PlaySound(int tauntType)
	{
		if(behavior.isFemale)
		{
			PlaySoundIfAvailable(Managers.Sound.femaleTaunts[tauntType]);					
		}
		else 
		{
			PlaySoundIfAvailable(Managers.Sound.maleTaunts[tauntType]);
		}
	}

	public override void Update(float dt)
	{
		if (!soundPlayed)
		{
			PlaySound(tauntType);
			soundPlayed = true;
		}
		
		triggerTime += dt;
		if (triggerTime >= triggerDuration)
		{
			// Reaching the duration calls Interrupt instead of TriggerDone, so LaunchAction never
			// runs and actionState goes to CLEAN.
			Interrupt();
			return;
		}
	}

	public override void LaunchAction()
	{
		
	}
}
