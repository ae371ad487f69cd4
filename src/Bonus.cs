/*
 * Base class for pickups: a hit plays the destroy sound, Disappear frees the sequencer slot and
 * destroys the object, and StartBlinking switches Update into a flashing mode driven by the effect
 * manager's timings.
 */
using System.Collections;
using UnityEngine;

public abstract class Bonus:InteractiveObject
{
	public enum BonusType {none=0, bomba=1, antiarmor=2, pigeon=3, nitrogen=4, battery=5, candy=6, goldcandy=7};
	
	public AudioClip destroySound;	// Sonorisation du kill
	
	public SequencerBonus bonusNode;
	
	
	// Blinking management
	private float blinkTimeAccum;
	private float blinkTotalTimeAccum;
	private float nextBlinkAt;
	private bool hidden;
	private float hiddenTime;
	public bool isBlinking { get; private set; }
	/// <summary>
	/// Blinking starts hidden, so the first phase is a blank spell of blinkBlankTime before the
	/// first visible window.
	/// </summary>
	public void StartBlinking()
	{
		isBlinking = true;
		blinkTimeAccum = 0;
		blinkTotalTimeAccum = 0;
		nextBlinkAt = Managers.FXManager.initialBlinkWindow;
		hidden = true;
		hiddenTime = 0;
		renderer.enabled = false;
	}
	
	public override ArrayList BeenHit(ContactPoint contactPoint, Vector3 force, float damage, ProjectileType projectileType)
	{
		AudioSource.PlayClipAtPoint(destroySound, transform.position);
		return null;
	}
	
	public void Disappear()
	{
		bonusNode.BonusIsGone();
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Visible spells last nextBlinkAt and blank spells blinkBlankTime; each hide multiplies
	/// nextBlinkAt by blinkTimeDecreaseFactor, so a 1 s window with factor 0.5 gives visible spells
	/// of 1, 0.5 and 0.25 s.
	/// </summary>
	public override void Update()
	{
		if (isBlinking)
		{
			blinkTimeAccum += Time.deltaTime;
			blinkTotalTimeAccum += Time.deltaTime;
			hiddenTime += Time.deltaTime;
			if (hidden)
			{
				if (hiddenTime >= Managers.FXManager.blinkBlankTime)
				{
					renderer.enabled = true;
					hidden = false;
					// Reset so the visible spell is timed from the moment the object reappears.
					blinkTimeAccum = 0;
				}
			}
			else 
			{
				if (blinkTimeAccum >= nextBlinkAt)
				{
					hidden = true;
					hiddenTime = 0;
					renderer.enabled = false;
					nextBlinkAt = nextBlinkAt*Managers.FXManager.blinkTimeDecreaseFactor;
				}
			}
		}
		
		base.Update();
	}
}
