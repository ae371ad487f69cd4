using System;
using UnityEngine;

namespace GameWatches
{
	/// <summary>
	/// The store of every GameWatch. Each watch has a lifetime total, loaded when this wakes and
	/// written to PlayerPrefs by SaveWatches, and a value for the current run, which StartRun clears
	/// and which only moves between StartRun and EndRun. Every change is passed on to the score
	/// combos and to the missions.
	/// </summary>
	public class GameWatches : MonoBehaviour
	{
		private const string KeyPrefix = "Watch_";

		private static readonly GameWatch[] allWatches = (GameWatch[])Enum.GetValues(typeof(GameWatch));

		private float[] totals;
		private float[] runValues;
		private bool inRun = false;

		void Awake()
		{
			totals = new float[allWatches.Length];
			runValues = new float[allWatches.Length];
			foreach (GameWatch watch in allWatches)
			{
				totals[(int)watch] = PlayerPrefs.GetFloat(KeyPrefix + watch);
			}
		}

		/// <summary>
		/// total true reads the lifetime value, false the value of the current (or last) run.
		/// </summary>
		public float getWatch(GameWatch watch, bool total = true)
		{
			return total ? totals[(int)watch] : runValues[(int)watch];
		}

		public void setWatchValue(GameWatch watch, float value)
		{
			totals[(int)watch] = value;
			if (inRun)
			{
				runValues[(int)watch] = value;
			}
			if (Managers.ScoreComboManager != null)
			{
				Managers.ScoreComboManager.WatchValueSet(watch, value);
			}
			WatchChanged(watch);
		}

		public void incrementWatch(GameWatch watch, float increment = 1)
		{
			totals[(int)watch] += increment;
			if (inRun)
			{
				runValues[(int)watch] += increment;
			}
			if (Managers.ScoreComboManager != null)
			{
				Managers.ScoreComboManager.WatchValueIncremented(watch, increment);
			}
			WatchChanged(watch);
		}

		/// <summary>
		/// Sets the value only when it is above the lifetime total, so a record is never lowered.
		/// </summary>
		public void setWatchIfGreater(GameWatch watch, float value)
		{
			if (value > totals[(int)watch])
			{
				setWatchValue(watch, value);
			}
		}

		public void StartRun()
		{
			Array.Clear(runValues, 0, runValues.Length);
			inRun = true;
		}

		/// <summary>
		/// The run values keep what the run reached, for the debrief, until the next StartRun.
		/// </summary>
		public void EndRun()
		{
			inRun = false;
		}

		/// <summary>
		/// No watch is kept per room: a room change counts in ROOMS_VISITED, which the caller
		/// increments, and the run goes on.
		/// </summary>
		public void RoomChanged()
		{
		}

		/// <summary>
		/// Wipes every value, settings included, and saves the wiped values.
		/// </summary>
		public void Reset()
		{
			Array.Clear(totals, 0, totals.Length);
			Array.Clear(runValues, 0, runValues.Length);
			SaveWatches();
		}

		public void SaveWatches()
		{
			foreach (GameWatch watch in allWatches)
			{
				PlayerPrefs.SetFloat(KeyPrefix + watch, totals[(int)watch]);
			}
			PlayerPrefs.Save();
		}

		private void WatchChanged(GameWatch watch)
		{
			if (Managers.MissionManager != null)
			{
				Managers.MissionManager.WatchChanged(watch);
			}
		}
	}
}
