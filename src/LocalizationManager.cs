/*
 * Loads the default language at Start and, before each lookup, reloads it whenever the language
 * last loaded differs from defaultLanguage.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour 
{
    public Language defaultLanguage = Language.English;
    private Language lastUsedLanguage = Language.English;
    
    private void Start()
    {
        LanguageManager.LoadLanguageFile(defaultLanguage);
        lastUsedLanguage = defaultLanguage;
    }
    
    public string LocalizedString(string key)
    {
        // If defaultLanguage is changed at runtime, the new file loads on the next call instead of
        // on the next Start.
        if (lastUsedLanguage != defaultLanguage)
        {
            LanguageManager.LoadLanguageFile(defaultLanguage);
            lastUsedLanguage = defaultLanguage;
        }
        return LanguageManager.GetText(key);
    }
}
