/*
 * Final action for a character who catches the player. Start sets the catch animation and a
 * vicious face. Update plays a gender-specific catch sound once, then waits for half a second of
 * accumulated dt. It then asks the toyzer controls, only once, to choose an action for this
 * behavior. Stopping plays a stop sound before the expression resets.
 */
using UnityEngine;

// action for final actions
public class CatchAction : Action {
	/// <summary>
	/// Seconds of summed Update time before ChooseAction is called; with dt 0.25 it fires on the
	/// second Update.
	/// </summary>
	private float saveMeTimeUntilDisplay = 0.5f;

	private float saveMeTime;
	private bool saveMeScreenDisplayed;
	private bool soundPlayed;

	public CatchAction(Behavior _behavior) : base(_behavior)
	{}

    public override void Start()
	{
		base.Start();
		behavior.animator.SetInteger("actionType", (int)ActionType.CATCH);
		behavior.facial.ChangeExpression(FacialExpression.VICIOUS);
	}

	public override void Stop()
	{
		PlaySoundIfAvailable(Managers.Sound.onCatchStopSound);

		base.Stop();
	}

	private void PlaySound()
	{
		soundPlayed = true;

		if (behavior.isFemale)
			PlaySoundIfAvailable(Managers.Sound.femaleCatchSound);
		else
			PlaySoundIfAvailable(Managers.Sound.maleCatchSound);		
	}

	// when update is called, character is not attacked anymore
	// wait for catch to be over or win!
	public override void Update(float dt)
	{
		if (!soundPlayed)
		{
			PlaySound();
		}

        if(!saveMeScreenDisplayed)
		{
			saveMeTime += dt;
            if(saveMeTime >= saveMeTimeUntilDisplay)
            {
                Managers.Game.controls.toyzer.ChooseAction(behavior);
                saveMeScreenDisplayed = true;
            }
        }
    }
}
