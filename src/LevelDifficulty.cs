/*
 * Serializable data describing progression. A tier holds environments, each environment lists its
 * normal levels and its redecoration levels, and each normal level carries enemy speed and timing
 * tuning plus the sequencer files from which Level.ConfigureLevel picks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelInfo
{
	public int levelIndex;

	[HideInInspector]
	public bool alreadyDone;
}

[Serializable]
public class LevelDifficulty : LevelInfo
{
	public float enemiesDeltaSpeedMultiplier = 1.0f;
	public float enemiesActionDuration;
	public float enemiesHideDuration;
	public float enemiesCheckDuration;
	
	public List<string> SequencerFiles;
}

[Serializable]
public class EnvironmentDesc
{
	public List<LevelDifficulty> levels;
	public List<LevelInfo> redecorateLevels;
	public bool Loopable = true;
	public LevelEnvironment	EnvironementName;
}

[Serializable]
public class TierLoop
{
	public string name;
	public int maxScore;
	public EnvironmentDesc[] environnements;
}
