/*
 * Base score combo that a manager notifies of watch changes. Subclasses override the watch hooks
 * and report completion through scoreComboDone, and by default the total score is just comboScore.
 */
using UnityEngine;

using GameWatches;

public class ScoreCombo : MonoBehaviour 
{
	public string comboText;
	public int comboScore;
	public AudioClip sound;

	public delegate void ScoreComboDone (ScoreCombo sc);
	public ScoreComboDone scoreComboDone;

	public virtual void Reset() 
	{
	}

	public virtual int GetTotalScore()
	{
		return comboScore;
	}

	public virtual void WatchValueIncremented (GameWatch watch, float increment)
	{
	}

	public virtual void WatchValueSet (GameWatch watch, float val)
	{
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
