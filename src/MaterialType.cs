/// <summary>
/// What an InteractiveObject is made of; it picks the impact sound of a projectile.
/// </summary>
public enum MaterialType
{
	BRICK,
	GLASS,
	ICE,
	MARBLE,
	WOOD
}
