// Stand-in for NGUI 2.x Localization and UILocalize: texts by key from Resources/Localization/<language>.txt.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The texts of one language, read from the text asset Localization/<currentLanguage>
/// (`KEY = text` lines); a key it lacks gives back the key itself.</summary>
public class Localization : MonoBehaviour
{
	/// <summary>English; the game names its languages by code (en, fr, de, it, es, pt).</summary>
	const string DefaultLanguage = "en";

	static Localization mInstance;

	string mLanguage;
	Dictionary<string, string> mTexts = new Dictionary<string, string>();

	/// <summary>The one Localization; made on first use if the scene has none.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("_Localization");
				Object.DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null) mInstance = this;
	}

	public string currentLanguage
	{
		get
		{
			if (mLanguage == null) currentLanguage = DefaultLanguage;
			return mLanguage;
		}
		set
		{
			mLanguage = value;
			mTexts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Localization/" + value, typeof(TextAsset)) as TextAsset;
			if (asset == null) return;
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.StartsWith("//")) continue;
				mTexts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public string Get(string key)
	{
		string text;
		if (mLanguage == null) currentLanguage = DefaultLanguage;
		return key != null && mTexts.TryGetValue(key, out text) ? text : key;
	}

	public static string Localize(string key)
	{
		return instance.Get(key);
	}
}

/// <summary>Sets its label's text to the localized text of `key`, at Start and on Localize().</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	protected void Start()
	{
		Localize();
	}

	public virtual void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.instance.Get(key);
	}
}
