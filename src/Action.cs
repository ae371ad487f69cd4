/*
 * Base for character actions. The constructor calls the virtual Start, which clears done and turns
 * the behavior toward the player. Stop or Interrupt then set done, and IsDone reports it to
 * callers.
 */
using UnityEngine;

// base class of an action method
public abstract class Action {
	protected Behavior behavior;
	private bool done;
	public AudioSource audio;

	public Action(Behavior _behavior)
	{
		behavior = _behavior;
		Start();
	}

	public virtual void Start()
	{
		done = false;
		behavior.FacePlayer();
	}

	public virtual void Stop()
	{
		done = true;
		behavior.facial.ResetExpression();
	}

    // force stop
    public virtual void Interrupt()
	{
		done = true;
	}

	public bool IsDone()
	{
		return done;
	}


	public abstract void Update(float dt);


	public void PlaySoundIfAvailable(AudioClip clip)
	{
		if (audio && clip)
		{
			audio.clip = clip;
			audio.Play();
		}
	}
}
