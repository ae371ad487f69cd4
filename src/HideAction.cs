/*
 * Hiding action at an action point. The character alternates animator actionState between 1, held
 * for hideDuration, and 2, held for checkDuration, until triggerDuration has passed; the action
 * then interrupts itself. If the point has a hide object, its destroyed delegate calls Discover,
 * which also interrupts, and Interrupt unhooks that delegate. LaunchAction does nothing, so the
 * trigger only ends the hiding.
 */
using UnityEngine;

public class HideAction : TriggerAction  {
	private float hideTime = 0f;
	private float checkTime = 0f;
	private bool soundPlayed = false;
	
	public HideAction(Behavior _behavior, float _triggerDuration, ActionType hideType) : base(_behavior, _triggerDuration)
	{
		behavior.animator.SetInteger("actionType", (int)hideType);
		behavior.facial.ChangeExpression(FacialExpression.VICIOUS);

		// currentPathPoint must be an ActionPoint here, or the cast throws.
		Destructible hideObject = ((ActionPoint)behavior.currentPathPoint).hideObject;
		if (hideObject != null)
		{
			hideObject.destroyedDelegate += Discover;
		}

		hideTime = 0f;
		checkTime = 0f;
	}
	
	public override void Update(float dt)
	{
		if (!soundPlayed)
		{
			if (behavior.isFemale)
				PlaySoundIfAvailable(Managers.Sound.hideFemale);
			else
				PlaySoundIfAvailable(Managers.Sound.hideMale);

			soundPlayed = true;
		}
		
		// The time limit is checked before the state switch, so the last frame does not advance
		// the peek or check timers.
		triggerTime += dt;
		
		if (triggerTime >= triggerDuration)
		{
			Interrupt();

			return;
		}
		
		// Any actionState other than 1 or 2 leaves both timers untouched.
		switch (behavior.animator.GetInteger("actionState"))
		{
			case 1:
				// quick peek
				hideTime += dt;
				if (hideTime >= behavior.hideDuration)
				{
					behavior.animator.SetInteger("actionState", 2);
					hideTime = 0f;
				}
				break;
			case 2:
				checkTime += dt;
				if (checkTime >= behavior.checkDuration)
				{
					behavior.animator.SetInteger("actionState", 1);
					checkTime = 0f;
				}
				break;
		}
	}

    public override void Interrupt()
    {
        base.Interrupt();

		// Unsubscribes from the hide object of the current path point, so this matches the
		// constructor's subscription only while the point is unchanged.
		Destructible hideObject = ((ActionPoint)behavior.currentPathPoint).hideObject;
        if (hideObject != null)
        {
            hideObject.destroyedDelegate -= Discover;
        }
    }
	
	// make sure he finish his hide habit
	public void ForceHide()
	{
		// A nonzero checkTime means the check phase is running: jumping it to its full length ends
		// it on the next Update. Otherwise, with hideDuration 2 and hideTime 1.8, hideTime drops
		// to 1.5, leaving 0.5 s of hiding.
		if (checkTime != 0f)
		{
			checkTime = behavior.checkDuration;
		}
		else if (behavior.hideDuration - hideTime < 0.3f)
		{
			// 0.3s that the character watches
			hideTime -= 0.3f; // make him last a little longer
		}
	}
	
	public void Discover()
	{
        Interrupt();
	}

	// do nothing, we need to hide not "react"
	public override void LaunchAction(){}
}
