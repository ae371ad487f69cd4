/// <summary>
/// Body part hit, written as an int to the Animator parameter "collisionType". Behavior writes 0
/// there when no hit is playing, so the parts start at 1.
/// </summary>
public enum CharacterLocation
{
	HEAD = 1,
	CHEST,
	PUBIS,
	LEFT_ARM,
	RIGHT_ARM,
	LEFT_LEG,
	RIGHT_LEG
}
