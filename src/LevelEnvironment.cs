public enum LevelEnvironment
{
	Bedroom,
	Kitchen,
	Bathroom,
	Library
}
