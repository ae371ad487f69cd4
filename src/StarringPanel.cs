using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The "Starring" card of the game HUD: the first time the coon, the Swat or a special pellet
/// appears, it shows that newcomer (label STARRING_&lt;NAME&gt; localized, sprite starring_&lt;name&gt;)
/// for duration seconds, once the card on screen has had its time. Who has been introduced is kept
/// in PlayerPrefs.
/// </summary>
public class StarringPanel : MonoBehaviour
{
	public GameObject panel;
	public UILabel title;
	public UISprite picture;
	public float duration = 3.0f;

	private float timeLeft = 0;
	private Queue<string> waiting = new Queue<string>();
	private static StarringPanel instance;

	/// <summary>
	/// The panel of the current game HUD (created if needed).
	/// </summary>
	public static StarringPanel ActiveInstance()
	{
		if (instance == null)
			instance = Managers.GameHUD().GetComponentInChildren<StarringPanel>();
		return instance;
	}

	public void IntroduceCoonIfNecessary(Coon coon)
	{
		Introduce("COON");
	}

	public void IntroduceSwatIfNecessary(Behavior swat)
	{
		Introduce("SWAT");
	}

	/// <summary>
	/// Only the special ammunition pellets; candies and batteries need no introduction.
	/// </summary>
	public void IntroducePelletIfNecessary(Bonus.BonusType type)
	{
		switch (type)
		{
		case Bonus.BonusType.bomba:
		case Bonus.BonusType.antiarmor:
		case Bonus.BonusType.pigeon:
		case Bonus.BonusType.nitrogen:
			Introduce(type.ToString().ToUpper());
			break;
		}
	}

	private void Introduce(string newcomer)
	{
		string key = "STARRING_" + newcomer;
		if (PlayerPrefs.GetInt(key) != 0 || waiting.Contains(key))
			return;
		waiting.Enqueue(key);
		if (timeLeft <= 0)
			ShowNext();
	}

	private void ShowNext()
	{
		string key = waiting.Dequeue();
		PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.Save();

		title.text = Localization.instance.Get(key);
		picture.spriteName = key.ToLower();
		panel.SetActive(true);
		timeLeft = duration;
	}

	private void Update()
	{
		if (timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0 && waiting.Count > 0)
				ShowNext();
			else if (timeLeft <= 0)
				panel.SetActive(false);
		}
	}
}
