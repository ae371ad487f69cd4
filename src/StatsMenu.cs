using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The statistics screen: statLabels[i] shows the lifetime total of statWatches[i], IN_GAME_TIME
/// as a time. Closed by CloseClicked (the close button) or pad button 13.
/// </summary>
public class StatsMenu : MonoBehaviour
{
	public delegate void StatsMenuDisappeared();
	public StatsMenuDisappeared statsMenuDisappeared;

	public List<UILabel> statLabels;
	public List<GameWatches.GameWatch> statWatches;

	public void Show()
	{
		for (int i = 0; i < statLabels.Count && i < statWatches.Count; i++)
		{
			float value = Managers.GameWatches.getWatch(statWatches[i]);
			statLabels[i].text = (statWatches[i] == GameWatches.GameWatch.IN_GAME_TIME) ? Utils.FormatTimeWithHours(value) : ((int)value).ToString();
		}
	}

	public void CloseClicked()
	{
		gameObject.SetActive(false);
		if (statsMenuDisappeared != null)
		{
			statsMenuDisappeared();
		}
	}

	void Update()
	{
		if (Input.GetKey("joystick button 13"))
		{
			CloseClicked();
		}
	}
}
