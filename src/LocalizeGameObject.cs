using UnityEngine;

/// <summary>
/// Art that differs by language: one child object per language, and only the one of the current
/// language (English for any other) is shown. MainMenu may switch them again after Awake.
/// </summary>
public class LocalizeGameObject : MonoBehaviour
{
	public GameObject en;
	public GameObject fr;
	public GameObject de;
	public GameObject it;
	public GameObject es;
	public GameObject pt;

	void Awake()
	{
		GameObject[] objects = { en, fr, de, it, es, pt };
		string[] codes = { "en", "fr", "de", "it", "es", "pt" };
		int shown = System.Array.IndexOf(codes, Localization.instance.currentLanguage);
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i] != null)
			{
				objects[i].SetActive(i == System.Math.Max(shown, 0));
			}
		}
	}
}
