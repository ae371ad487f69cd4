using UnityEngine;

/// <summary>
/// Per-character settings: the sound played when the character is hit.
/// </summary>
public class CharacterSettings : MonoBehaviour
{
	public AudioClip hitSound;

	public void PlayHitSound()
	{
		AudioSource.PlayClipAtPoint(hitSound, transform.position);
	}
}
