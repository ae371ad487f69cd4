public enum SGSkin
{
	CLASSIC,
	HALLOWEEN
}
