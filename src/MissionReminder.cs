using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the current missions for displayDuration seconds: at the start of a run, when one is
/// done, and after a reset. One label per mission slot.
/// </summary>
public class MissionReminder : MonoBehaviour
{
	public List<UILabel> missionLabels;
	public float displayDuration = 4f;

	private float hideTime;

	public void Show(List<Mission> missions)
	{
		gameObject.SetActive(true);
		hideTime = Time.time + displayDuration;
		for (int i = 0; i < missionLabels.Count; i++)
		{
			Mission mission = (i < missions.Count) ? missions[i] : null;
			if (!mission)
			{
				missionLabels[i].text = Localization.Localize("EMPTY_MISSION");
			}
			else if (mission.DisplayProgression)
			{
				missionLabels[i].text = Localization.Localize(mission.missionText) + " " + mission.Progression + "%";
			}
			else
			{
				missionLabels[i].text = Localization.Localize(mission.missionText);
			}
		}
	}

	void Update()
	{
		if (Time.time >= hideTime)
		{
			gameObject.SetActive(false);
		}
	}
}
