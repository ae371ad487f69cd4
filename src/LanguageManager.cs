/// <summary>
/// Loads a language file and gives its texts, through the NGUI Localization that shows the UI
/// texts, so both read the same file (Localization/en, fr, de, it, es, pt).
/// </summary>
public static class LanguageManager
{
	private static readonly string[] fileCodes = { "en", "fr", "de", "it", "es", "pt" };

	public static void LoadLanguageFile(Language language)
	{
		Localization.instance.currentLanguage = fileCodes[(int)language];
	}

	/// <summary>
	/// A key missing from the file gives the key itself.
	/// </summary>
	public static string GetText(string key)
	{
		return Localization.instance.Get(key);
	}
}
