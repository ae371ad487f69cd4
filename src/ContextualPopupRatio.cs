/*
 * A popup condition that divides the watchOver game watch by watchUnder and compares the result
 * with completeValue using comparisonOperator. ContextualPopupMultipleRatio requires several of
 * these to pass together.
 */
using UnityEngine;

public class ContextualPopupRatio : ContextualPopup {
	
	public GameWatches.GameWatch watchOver;
	public GameWatches.GameWatch watchUnder;
	public Operator comparisonOperator;
	public float completeValue;
	

	public ContextualPopupRatio()
	{
	}
	
	public override bool Check()
	{
	    float ratio;
		// A zero on either side gives a ratio of 0 instead of dividing. For example, watchOver 0
		// and watchUnder 8 give 0, so LESS with completeValue 0.5 passes.
		if(Managers.GameWatches.getWatch(this.watchOver, true) == 0 || Managers.GameWatches.getWatch(this.watchUnder, true) == 0)
		{
			ratio = 0f;
		}
		else
		{
			ratio = Managers.GameWatches.getWatch(this.watchOver, true) / Managers.GameWatches.getWatch(this.watchUnder, true);
		}
		
	    switch(this.comparisonOperator) 
	    {
	    case Operator.EQUALS :
		// This is an exact float comparison, so EQUALS only matches when the ratio equals
		// completeValue exactly.
		if(ratio == this.completeValue)
		{
		    return true;
		}
		break;
	    case Operator.GREATER :
		if(ratio > this.completeValue)
		{
		    return true;
		}
		break;
	    case Operator.GREATER_OR_EQUAL :
		if(ratio >= this.completeValue)
		{
		    return true;
		}
		break;
	    case Operator.LESS :
		if(ratio < this.completeValue)
		{
		    return true;
		}
		break;
	    case Operator.LESS_OR_EQUAL :
		if(ratio <= this.completeValue)
		{
		    return true;
		}
		break;
	     }
		
	     return false;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
