/*
 * Base for the states that GameManager.SetState switches between: optional hooks and a per-frame
 * update.
 */
using UnityEngine;

public abstract class GameState : MonoBehaviour
{
	public virtual void OnActivate()
	{
		
	}
	
	public AudioClip onActivateSound;
	public string musicFile;
	
	
	public virtual void OnDeactivate()
	{
		
	}
	
	public AudioClip onDeactivateSound;
	
	public abstract void OnUpdate();
}
