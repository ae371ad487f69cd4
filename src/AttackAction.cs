/*
 * Enemy attack action. Construction sets the attack animation and an angry face, and counts an
 * enemy action. When the trigger time is reached, LaunchAction plays the attack sound and makes
 * the behavior shoot. GetAlert returns the shared charging alert with its attack texture set.
 */
using UnityEngine;

public class AttackAction : TriggerAction {

	public AttackAction(Behavior _behavior, float _triggerDuration) : base(_behavior, _triggerDuration)
	{
		behavior.animator.SetInteger("actionType", (int)ActionType.ATTACK);
		behavior.facial.ChangeExpression(FacialExpression.ANGRY);

		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ENNEMY_ACTION, 1);
	}
	
	// play attack clip on "trigger time"
	public override void LaunchAction()
	{
		PlaySoundIfAvailable(Managers.Sound.OnAttack);
		behavior.Shoot();
	}

	public override bool HasAlert()
	{
		return true;
	}

	public override GameObject GetAlert()
	{
		GameObject alert = Managers.FXManager.chargingAlert;
		alert.GetComponent<ChargingAlert>().SetTextureAlert(ChargingAlert.AlertType.ATTACK);
		return alert;
	}
}
