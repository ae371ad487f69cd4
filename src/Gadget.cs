/// <summary>
/// The equipped gadget is stored as this number in the EQUIPED_GADGET watch, 0 for none.
/// </summary>
public enum Gadget
{
	NONE = 0,
	TRAJECTORY = 1
}
