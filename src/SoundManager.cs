/*
 * Holds audio clips assigned in the Unity inspector for game events such as catches, attacks,
 * taunts, projectile impacts by material, deaths and purchases, and plays any of them through the
 * single AudioSource attached to this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public AudioClip femaleCatchSound;
	public AudioClip maleCatchSound;

	public AudioClip onCatchStopSound;

	public AudioClip OnAttack;
	public AudioClip OnVentouseHit;
	public AudioClip OnVentouseTapped;

	public AudioClip onRallyMale;
	public AudioClip onRallyFemale;

	public AudioClip onTaunt;

	public AudioClip onArmorBreak;

	public AudioClip onBeginTension;

	public AudioClip onLaunchProjectile;

	public AudioClip firstTransitionSound;

	public AudioClip hurryUp;

	public List<AudioClip> femaleTaunts;
	
	public List<AudioClip> maleTaunts;
	
	public AudioClip maleMotivate;
	
	public AudioClip femaleMotivate;
	
	public AudioClip coonTapped;
	
	public AudioClip tazerUsed;
	
	public AudioClip projHitMarble;
	public AudioClip projHitBrick;
	public AudioClip projHitIce;
	public AudioClip projHitGlass;
	public AudioClip projHitWood;
	
	public AudioClip hideMale;
	
	public AudioClip hideFemale;
	
	public AudioClip maleDeath;

	public AudioClip femaleDeath;
	
	public AudioClip purchaseComplete;
	
	public AudioClip purchaseIncrementFeedback;

	public void PlaySound(AudioClip clip)
	{
		// An unassigned clip is skipped, so callers may pass empty fields without checking.
		if( clip )
		{
			// Play restarts the one shared source with this clip, cutting off any sound it was
			// still playing.
			audio.clip = clip;
			audio.Play();
		}
	}
}
