using UnityEngine;

/// <summary>
/// The save of the candies earned, kept beside the watches in PlayerPrefs; it is written with the
/// next PlayerPrefs.Save.
/// </summary>
public class SaveSystem
{
	private const string CandiesKey = "Save_Candies";

	public void IncreaseCandies(int candies)
	{
		PlayerPrefs.SetInt(CandiesKey, PlayerPrefs.GetInt(CandiesKey) + candies);
	}
}
