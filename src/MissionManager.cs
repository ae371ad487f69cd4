using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the missions of its child Mission components in child order, three at a time. A
/// finished mission is worth one experience point once validated, and every three points raise
/// PlayerLevel, the score multiplier, which unlocks the special projectiles. The progress is kept
/// in PlayerPrefs.
/// </summary>
public class MissionManager : MonoBehaviour
{
	private const int MissionSlots = 3;
	private const int XPPerLevel = 3;

	/// <summary>
	/// Candies paid to skip a mission (MissionScreen2 checks and takes them).
	/// </summary>
	public int skipCost = 1000;
	public MissionReminder missionReminder;
	/// <summary>
	/// unlockedProjectiles[i] is unlocked at PlayerLevel unlockLevels[i].
	/// </summary>
	public ProjectileType[] unlockedProjectiles = { ProjectileType.acide, ProjectileType.pigeon, ProjectileType.azote, ProjectileType.bomba };
	public int[] unlockLevels = { 2, 3, 4, 5 };

	private static readonly Dictionary<string, ProjectileType> productProjectiles = new Dictionary<string, ProjectileType>
	{
		{ "secondary_projectile_1", ProjectileType.acide },
		{ "secondary_projectile_2", ProjectileType.pigeon },
		{ "secondary_projectile_4", ProjectileType.azote },
		{ "secondary_projectile_5", ProjectileType.bomba },
	};

	private Mission[] missions;
	private List<Mission> current = new List<Mission>();
	private int nextMission;

	/// <summary>
	/// The shop products that are special projectiles, by product id.
	/// </summary>
	public Dictionary<string, ProjectileType> projTypes { get { return productProjectiles; } }
	/// <summary>
	/// Always three slots once initialised; a slot is null when every mission has been handed out.
	/// </summary>
	public List<Mission> currentMissions { get { return current; } }
	public int totalXP { get; private set; }
	public int PlayerLevel { get { return 1 + totalXP / XPPerLevel; } }
	public int CurrentXPInLevel { get { return totalXP % XPPerLevel; } }

	void Awake()
	{
		missions = GetComponentsInChildren<Mission>();
	}

	/// <summary>
	/// Loads the saved progress, or hands out the first missions on the first launch.
	/// </summary>
	public void InitMissionManager()
	{
		nextMission = PlayerPrefs.GetInt("Mission_Next");
		if (nextMission == 0)
		{
			ResetMissionProgress();
			return;
		}
		totalXP = PlayerPrefs.GetInt("Mission_XP");
		current.Clear();
		for (int i = 0; i < MissionSlots; i++)
		{
			int index = PlayerPrefs.GetInt("Mission_Slot" + i) - 1;
			Mission mission = (index >= 0 && index < missions.Length) ? missions[index] : null;
			if (mission)
			{
				int state = PlayerPrefs.GetInt("Mission_State" + i);
				mission.finished = state >= 1;
				mission.validated = state == 2;
			}
			current.Add(mission);
		}
	}

	public void StartRun()
	{
		if (missionReminder)
		{
			missionReminder.Show(current);
		}
	}

	/// <summary>
	/// Called by GameWatches on every change of a watch.
	/// </summary>
	public void WatchChanged(GameWatches.GameWatch watch)
	{
		foreach (Mission mission in current)
		{
			if (mission && !mission.finished && mission.watch == watch && mission.Check())
			{
				MissionComplete(mission, true);
			}
		}
	}

	/// <summary>
	/// Marks the mission finished and saves; notify shows the reminder with it.
	/// </summary>
	public void MissionComplete(Mission mission, bool notify)
	{
		if (!mission || mission.finished)
		{
			return;
		}
		mission.finished = true;
		SaveProgress();
		if (notify && missionReminder)
		{
			missionReminder.Show(current);
		}
	}

	/// <summary>
	/// The candies are taken by the caller.
	/// </summary>
	public void SkipMission(Mission mission)
	{
		MissionComplete(mission, false);
	}

	/// <summary>
	/// Counts the experience point of the first finished mission not counted yet.
	/// </summary>
	public void ValidateMission()
	{
		foreach (Mission mission in current)
		{
			if (mission && mission.finished && !mission.validated)
			{
				Validate(mission);
				break;
			}
		}
		SaveProgress();
	}

	/// <summary>
	/// Puts the next mission in the slot of the first finished one and returns that slot, or -1.
	/// </summary>
	public int ReplaceFirstFinishedMission()
	{
		for (int i = 0; i < current.Count; i++)
		{
			if (current[i] && current[i].finished)
			{
				Replace(i);
				SaveProgress();
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Counts and replaces every finished mission in one pass; a new mission may already be
	/// finished, so callers repeat while one is.
	/// </summary>
	public void RefreshMissions()
	{
		for (int i = 0; i < current.Count; i++)
		{
			if (current[i] && current[i].finished)
			{
				Replace(i);
			}
		}
		SaveProgress();
	}

	public void ResetMissionProgress()
	{
		totalXP = 0;
		nextMission = 0;
		current.Clear();
		for (int i = 0; i < MissionSlots; i++)
		{
			current.Add(NextMission());
		}
		SaveProgress();
	}

	/// <summary>
	/// ProjectileType.none when the level unlocks nothing.
	/// </summary>
	public ProjectileType UnlockedProjectileAtLevel(int level)
	{
		int i = Array.IndexOf(unlockLevels, level);
		return (i >= 0 && i < unlockedProjectiles.Length) ? unlockedProjectiles[i] : ProjectileType.none;
	}

	public List<ProjectileType> getUnlockedProjectiles()
	{
		List<ProjectileType> unlocked = new List<ProjectileType>();
		for (int i = 0; i < unlockedProjectiles.Length && i < unlockLevels.Length; i++)
		{
			if (unlockLevels[i] <= PlayerLevel)
			{
				unlocked.Add(unlockedProjectiles[i]);
			}
		}
		return unlocked;
	}

	public int UnlockLevelForProjectile(ProjectileType type)
	{
		int i = Array.IndexOf(unlockedProjectiles, type);
		return (i >= 0 && i < unlockLevels.Length) ? unlockLevels[i] : 0;
	}

	private void Validate(Mission mission)
	{
		mission.validated = true;
		totalXP++;
	}

	/// <summary>
	/// A lifetime mission handed out is checked at once, as its watch may already be there.
	/// </summary>
	private void Replace(int slot)
	{
		if (!current[slot].validated)
		{
			Validate(current[slot]);
		}
		Mission mission = NextMission();
		current[slot] = mission;
		if (mission && !mission.inOneRun && mission.Check())
		{
			mission.finished = true;
		}
	}

	private Mission NextMission()
	{
		if (nextMission >= missions.Length)
		{
			return null;
		}
		Mission mission = missions[nextMission++];
		mission.finished = false;
		mission.validated = false;
		return mission;
	}

	private void SaveProgress()
	{
		PlayerPrefs.SetInt("Mission_XP", totalXP);
		PlayerPrefs.SetInt("Mission_Next", nextMission);
		for (int i = 0; i < current.Count; i++)
		{
			Mission mission = current[i];
			PlayerPrefs.SetInt("Mission_Slot" + i, mission ? Array.IndexOf(missions, mission) + 1 : 0);
			PlayerPrefs.SetInt("Mission_State" + i, !mission ? 0 : (mission.validated ? 2 : (mission.finished ? 1 : 0)));
		}
		PlayerPrefs.Save();
	}
}
