/*
 * Counts increments of the watched variable as a multiplier capped at 9 and reports each step
 * through streakProgress. The multiplier drops back to zero when any interruptor watch is
 * incremented, or when EndStreak or Reset is called.
 */
using UnityEngine;
using System.Collections.Generic;

using GameWatches;

public class StreakWatchCheck : ScoreCombo 
{
	public GameWatch watchedVariable;

	public List<GameWatch> streakInterruptors;
	
	public delegate void StreakProgress (StreakWatchCheck sc, int progress);
	public StreakProgress streakProgress;

	int multiplier;

	/// <summary>
	/// The score scales with the streak, e.g. multiplier 4 and comboScore 25 give 100.
	/// </summary>
	public override int GetTotalScore()
	{
		return multiplier*comboScore;
	}

	public override void WatchValueIncremented (GameWatch watch, float increment)
	{
		if (watch == watchedVariable)
		{
			multiplier = Mathf.Min(multiplier+1, 9);

			if (streakProgress != null)
				streakProgress(this, multiplier);
		}
		else if (streakInterruptors.Contains(watch))
		{
			EndStreak();
		}
	}

	public override void WatchValueSet (GameWatch watch, float val)
	{
		if (watch == watchedVariable)
		{
			throw new System.NotImplementedException ("Not needed yet");
		}
	}

	public void EndStreak ()
	{
		Reset();
	}

	public override void Reset ()
	{
		multiplier = 0;
	}

	// Use this for initialization
	void Start () 
	{
		multiplier = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
