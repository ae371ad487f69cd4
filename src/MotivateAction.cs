/*
 * Motivation action. Construction sets the motivate animation and a vicious face, and counts an
 * enemy action. At trigger time the game motivates this behavior and a gender-specific sound
 * plays. GetAlert returns the shared charging alert set to the motivate texture.
 */
using UnityEngine;

public class MotivateAction : TriggerAction
{ 
	public MotivateAction(Behavior _behavior, float _triggerDuration) : base(_behavior, _triggerDuration)
	{
		behavior.animator.SetInteger("actionType", (int)ActionType.MOTIVATE);
		behavior.facial.ChangeExpression(FacialExpression.VICIOUS);

		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ENNEMY_ACTION, 1);
	}
	
	// play motivate sound on "trigger time"
	public override void LaunchAction()
	{
		Managers.Game.Motivate(behavior);

		if (behavior.isFemale)
		{
			PlaySoundIfAvailable(Managers.Sound.femaleMotivate);
		}
		else
		{
			PlaySoundIfAvailable(Managers.Sound.maleMotivate);
		}
	}

	public override bool HasAlert()
	{
		return true;
	}


	public override GameObject GetAlert()
	{
		GameObject alert = Managers.FXManager.chargingAlert;
		alert.GetComponent<ChargingAlert>().SetTextureAlert(ChargingAlert.AlertType.MOTIVATE);
		return alert;
	}
}
