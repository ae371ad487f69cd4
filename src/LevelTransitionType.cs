/// <summary>
/// How LevelTransitionState moves from one room to the next.
/// </summary>
public enum LevelTransitionType
{
	TRANSITION_TRANSLATION,
	TRANSITION_ROTATION,
	TRANSITION_TRANSLATION_BACK,
	TRANSITION_UP
}
