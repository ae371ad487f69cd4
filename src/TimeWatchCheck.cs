/*
 * Rewards reaching valToReach through summed increments of the watched variable within timeToReach
 * seconds. Each increment that does not complete the target opens a new window holding its own
 * remaining time and running sum. Update expires windows whose time has run out.
 */
using UnityEngine;
using System.Collections.Generic;

using GameWatches;

public class TimeWatchCheck : ScoreCombo 
{
	public class TimeAndValue
	{
		public float timeLeft;
		public float val;
		
		public TimeAndValue (float timeLeft, float val)
		{
			this.timeLeft = timeLeft;
			this.val = val;
		}
	}

	public GameWatch watchedVariable;
	public int valToReach;
	public float timeToReach;
	List<TimeAndValue> values = new List<TimeAndValue> ();
	
	bool finished;

	public override void WatchValueIncremented (GameWatch watch, float increment)
	{
		if (watch == watchedVariable)
		{
			// Every open window gains the increment. The first window to reach the target fires
			// the combo, and then all windows are cleared, so one increment awards at most once.
			foreach (TimeAndValue tv in values)
			{
				tv.val += increment;

				if (tv.val >= valToReach)
				{
					finished = true;
					scoreComboDone(this);
					break;
				}
			}

			if (finished)
			{
				finished = false;
				values.Clear();
			}
			else if (increment >= valToReach)
			{
				// this increment alone reaches the target
				scoreComboDone(this);
			}
			else
			{
				// add a new one
				values.Add(new TimeAndValue(timeToReach, increment));
			}
		}
	}

	public override void WatchValueSet (GameWatch watch, float val)
	{
		if (watch == watchedVariable)
		{
			throw new System.NotImplementedException ("Not needed yet");
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public override void Reset()
	{
		values.Clear();
	}

	// Update is called once per frame
	void Update () 
	{
		if (values.Count == 0) return;
	
		List<int> toRemove = new List<int> ();
		int i = 0;
		foreach (TimeAndValue tv in values)
		{
			// decrement timers
			tv.timeLeft -= Time.deltaTime;

			// remove timers at 0
			if (tv.timeLeft <= 0)
			{
				toRemove.Add(i);
			}

			i++;
		}

		// remove timers
		for (i = toRemove.Count-1 ; i >= 0 ; i--)
		{
			values.RemoveAt(toRemove[i]);
		}
	}
}
