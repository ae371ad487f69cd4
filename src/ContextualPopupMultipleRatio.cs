using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only when every ratio in the list holds; an empty list always holds.
/// </summary>
public class ContextualPopupMultipleRatio : ContextualPopup {
	
	public List <ContextualPopupRatio> ratios;
	
    public ContextualPopupMultipleRatio()
	{
	}
	
    public override bool Check()
	{
	   foreach (ContextualPopup ratio in ratios) 
	   {
		  if(!ratio.Check())
	      {
		    return false;
	      }
	   }
		
	   return true;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
