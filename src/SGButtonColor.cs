public enum SGButtonColor
{
	Green,
	Yellow,
	Orange,
	Blue
}
