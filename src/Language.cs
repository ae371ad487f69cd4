/// <summary>
/// The languages the game ships (LanguageManager maps each to its file code).
/// </summary>
public enum Language
{
	English,
	French,
	German,
	Italian,
	Spanish,
	Portuguese
}
