/// <summary>
/// What a character does at an ActionPoint; written as an int to the Animator parameter
/// "actionType". NO_ACTION marks a point without an action, NONE resets the animator.
/// </summary>
public enum ActionType
{
	NO_ACTION,
	NONE,
	WAIT,
	ATTACK,
	MENU_ATTACK,
	RALLY,
	MOTIVATE,
	HIDE_DOWN,
	HIDE_LEFT,
	HIDE_RIGHT,
	TAUNT,
	CATCH,
	JUMPCATCH,
	PREPARE,
	TAZED
}
