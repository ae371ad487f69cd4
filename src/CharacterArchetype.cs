/// <summary>
/// Enemy kind named by the "archetype" of a sequencer Character node; it sets the start speed, the
/// equipment and the actions the enemy may take.
/// </summary>
public enum CharacterArchetype
{
	NONE,
	FAST,
	STEALTH,
	RANGED,
	RALLY,
	SUPPORT
}
