/*
 * Passes watch increments and value sets on to every listed combo, awards score when a combo
 * reports completion or a streak advances, and queues text feedback. Start sets each combo's
 * callbacks to point at this manager, so combos can report only after Start has run. Update shows
 * queued messages one at a time, and only while no message is playing. FeedbackDone hides the
 * label so the next message can play.
 */
using UnityEngine;
using System.Collections.Generic;

using GameWatches;

public class ScoreCombosManager : MonoBehaviour 
{
	public List<ScoreCombo> combos;

	public UILabel feedback;
	List<string> feedbackQueue = new List<string>();
	bool feedbackPlaying = false;

	float timeSinceLastBonus;

	public void WatchValueIncremented (GameWatch watch, float increment)
	{
		foreach (ScoreCombo sc in combos)
		{
			sc.WatchValueIncremented(watch, increment);
		}
	}

	public void WatchValueSet (GameWatch watch, float val)
	{
		foreach (ScoreCombo sc in combos)
		{
			sc.WatchValueSet(watch, val);
		}
	}

	void ScoreComboDone (ScoreCombo sc)
	{
		// A completion arriving less than 0.1 seconds after the last awarded one is dropped with
		// no score or feedback. The timer resets only when a bonus is kept.
		if (timeSinceLastBonus < 0.1f) return;
		timeSinceLastBonus = 0;

		Managers.Game.increaseScore(sc.GetTotalScore());

		feedbackQueue.Add(sc.comboText+"\n+"+sc.GetTotalScore().ToString());

		if (sc.sound != null)
		{
			audio.clip = sc.sound;
			audio.Play();
		}

		Managers.GameHUD().HighlightScore();
	}

	void StreakProgress (StreakWatchCheck swc, int count)
	{
		Managers.Game.increaseScore(swc.GetTotalScore());

		// The streak text shows the multiplier, e.g. count 3 with comboScore 10 gives "X3" and
		// "+30". Streak progress does not go through the 0.1 second throttle.
		feedbackQueue.Add(swc.comboText+" X"+count.ToString()+"\n+"+swc.GetTotalScore().ToString());

		if (swc.sound != null)
		{
			audio.clip = swc.sound;
			audio.Play();
		}
	}

	// Use this for initialization
	void Start () 
	{
		foreach (ScoreCombo sc in combos)
		{
			sc.scoreComboDone = ScoreComboDone;

			StreakWatchCheck swc = sc as StreakWatchCheck;
			if (swc != null)
			{
				swc.streakProgress = StreakProgress;
			}
		}
	}

	void FeedbackDone ()
	{
		feedback.gameObject.SetActive(false);
		feedbackPlaying = false;
	}

	void PlayFeedback (string text)
	{
		feedbackPlaying = true;
		feedback.gameObject.SetActive(true);
		feedback.text = text;

		foreach (UITweener tw in feedback.gameObject.GetComponents<UITweener>())
		{
			tw.Reset();
			tw.Play(true);
		}
	}

	public void PlayerCaught ()
	{
		foreach (ScoreCombo sc in combos)
		{
			StreakWatchCheck swc = sc as StreakWatchCheck;
			if (swc != null)
			{
				swc.EndStreak();
			}
		}
	}

	public void Reset ()
	{
		foreach (ScoreCombo sc in combos)
		{
            sc.Reset();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		timeSinceLastBonus += Time.deltaTime;

		if (!feedbackPlaying && feedbackQueue.Count > 0)
		{
			PlayFeedback(feedbackQueue[0]);
			feedbackQueue.RemoveAt(0);
		}
	}

	public void StopFeedbacks()
	{
		feedbackPlaying = false;
		feedbackQueue.Clear();
		feedback.gameObject.SetActive(false);
	}
}
