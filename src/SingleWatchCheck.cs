/*
 * Reports completion through scoreComboDone each time the watched variable is set to a value that
 * passes the comparison with completeValue under the configured operator.
 */
using UnityEngine;

using GameWatches;

public class SingleWatchCheck : ScoreCombo 
{
	public GameWatch watchedVariable;
	public Mission.Operator comparisonOperator;
	public int completeValue;

	/// <summary>
	/// Puts valToCheck on the left of the comparison with completeValue, e.g. GREATER with
	/// completeValue 5 accepts 6 but not 5. An operator without a case here yields false.
	/// </summary>
	public bool Check(float valToCheck)
	{
		switch (comparisonOperator)
		{
		case Mission.Operator.EQUALS: 
			if (valToCheck == completeValue)
				return true;
			break;
		case Mission.Operator.GREATER: 
			if (valToCheck > completeValue)
				return true;
			break;
		case Mission.Operator.GREATER_OR_EQUAL: 
			if (valToCheck >= completeValue)
				return true;
			break;
		case Mission.Operator.LESS: 
			if (valToCheck < completeValue)
				return true;
			break;
		case Mission.Operator.LESS_OR_EQUAL: 
			if (valToCheck <= completeValue)
				return true;
			break;
		}
		
		return false;
	}

	public override void WatchValueIncremented (GameWatch watch, float increment)
	{
		if (watch == watchedVariable)
		{
			throw new System.NotImplementedException ("Not needed yet");
		}
	}

	public override void WatchValueSet (GameWatch watch, float val)
	{
		if (watch == watchedVariable)
		{
			if (Check(val))
			{
				scoreComboDone(this);
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
