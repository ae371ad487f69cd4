/*
 * Inspector-tuned settings for generating levels: redecoration durations and grade thresholds, the
 * tier list, and a cycling table of coon spawn chances.
 */
using System;
using System.Collections.Generic;
using SeltaVio;
using UnityEngine;

public class LevelGeneration : MonoBehaviour {

	public bool	log = false;

	public int redecorationModeCycle;

	public float redecorationDurationStart;
	public float redecorationDurationMin;
	public float redecorationDurationReduction;

	public float[] redecorationGradeLevels;

	public List<TierLoop> tiers;


	public float[] coonSpawnChances;
	private int coonSpawnChancesIdx;
	
	/// <summary>
	/// A failed roll moves on to the next chance in the table and wraps past the end, while a
	/// success goes back to the first; with {0.1, 0.5}, a failure at 0.1 makes the next roll
	/// against 0.5.
	/// </summary>
	public bool SpawnCoon() {
		if (UnityEngine.Random.Range(0.0f, 1.0f) <= coonSpawnChances[coonSpawnChancesIdx]) {
			coonSpawnChancesIdx = 0;
			return true;
		}
		else {
			coonSpawnChancesIdx++;
			if (coonSpawnChancesIdx >= coonSpawnChances.GetLength(0))
				coonSpawnChancesIdx = 0;
			
			return false;
		}
	}
}
