/// <summary>
/// Armour strength; an armour digit of a sequencer file (1 to 3) is cast straight to it, and 0
/// means no armour.
/// </summary>
public enum ArmorType
{
	WEAK = 1,
	MEDIUM = 2,
	STRONG = 3
}
