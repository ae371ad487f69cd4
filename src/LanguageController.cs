/*
 * Loads the file for the language chosen in the inspector when the scene starts.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour
{
    public Language currentLanguage = Language.English;

    private void Start()
    {
        LanguageManager.LoadLanguageFile(this.currentLanguage);
    }
}
