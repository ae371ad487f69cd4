/*
 * Menu version of the attack. It uses the same animation and angry face, but counts no action and
 * shows no alert. At trigger time it shoots at speed 20, starts the run and plays the first
 * transition sound.
 */
using UnityEngine;

public class AttackMenuAction : TriggerAction {

	public AttackMenuAction(Behavior _behavior, float _triggerDuration) : base(_behavior, _triggerDuration)
	{
		behavior.animator.SetInteger("actionType", (int)ActionType.ATTACK);
		behavior.facial.ChangeExpression(FacialExpression.ANGRY);
	}
	
	// play attack clip on "trigger time"
	public override void LaunchAction()
	{
		PlaySoundIfAvailable(Managers.Sound.OnAttack);

		behavior.ShootWithSpeed(20f);

        Managers.Game.StartRun();
	    Managers.Sound.PlaySound(Managers.Sound.firstTransitionSound);
    }

	public override bool HasAlert()
	{
		return false;
	}
}
