/// <summary>
/// Projectiles of the slingshot. Each name is also the name of the prefab under
/// Resources/Projectiles/ (ResourcesLoader.GetProjectile).
/// </summary>
public enum ProjectileType
{
	none,
	prefabChewingBullet,
	golf,
	tennis,
	billard,
	baseball,
	bomba,
	acide,
	azote,
	pigeon
}
