/// <summary>
/// Index of an armour slot in Behavior.armor; ResourcesLoader.InstantiateArmorSet fills the slots
/// by these numbers.
/// </summary>
public enum ArmorLocation
{
	HEAD = 0,
	CHEST = 1,
	PUBIS = 2,
	LEFT_ARM = 3,
	RIGHT_ARM = 4,
	LEFT_LEG = 5,
	RIGHT_LEG = 6
}
