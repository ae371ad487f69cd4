/*
 * A sequencer node that, once enabled, spawns a bonus of a named type at a level spawn point and
 * registers itself on it. With a positive duration it counts time each frame. The bonus starts
 * blinking when the FX manager's blink window is reached and disappears after the full duration.
 * BonusIsGone fires the "gone" output.
 */
using UnityEngine;
using System.Collections;

public class SequencerBonus : SequencerNode
{
    private float duration;
    private float accum;
    private GameObject bonusObject;
    private string spawnPoint = string.Empty;
    private string bonusType = string.Empty;

    void Start()
    {
        // The graph that attaches this node sits on the same GameObject as Level, which is why the
        // parent holds it.
        Level level = transform.parent.GetComponent<Level>();
        SpawnObjectPoint spawnObject = level.GetObjectSpawnPoint(spawnPoint);
        if (spawnObject == null)
        {
            Debug.LogError("No spawn point named " + spawnPoint);
            return;
        }

        Bonus.BonusType type = GetBonusType();
        bonusObject = spawnObject.SpawnBonus(type);
		bonusObject.GetComponent<Bonus>().bonusNode = this;
		
		StarringPanel.ActiveInstance().IntroducePelletIfNecessary(type);
    }

    public string GetObjectSpawnPoint()
    {
        return spawnPoint;
    }

    /// <summary>
    /// Matching is exact and case-sensitive; any other string logs an error and returns none.
    /// </summary>
    private Bonus.BonusType GetBonusType()
    {
        if (bonusType == "bomba")
        {
            return Bonus.BonusType.bomba;
        }

        if (bonusType == "pigeon")
        {
            return Bonus.BonusType.pigeon;
        }

        if (bonusType == "antiarmor")
        {
            return Bonus.BonusType.antiarmor;
        }

        if (bonusType == "nitrogen")
        {
            return Bonus.BonusType.nitrogen;
        }

		if (bonusType == "battery")
        {
            return Bonus.BonusType.battery;
        }
		
		if (bonusType == "candy")
        {
            return Bonus.BonusType.candy;
        }

		if (bonusType == "goldcandy")
        {
            return Bonus.BonusType.goldcandy;
        }

        Debug.LogError("Invalid bonus type");
        return Bonus.BonusType.none;
    }

    void Update()
    {
        if (bonusObject != null && (duration > 0))
        {
            accum += Time.deltaTime;
            
			FXManager fxManager = Managers.FXManager;
            
			// Example: duration 10 and blinkDuration 2 start blinking at 8 seconds, and the
			// isBlinking check keeps StartBlinking to one call.
			if ( (accum >= (duration - fxManager.blinkDuration)) && !(bonusObject.GetComponent<Bonus>().isBlinking))
            {
				bonusObject.GetComponent<Bonus>().StartBlinking();
			}
			
			if (accum > duration)
            {
                bonusObject.GetComponent<Bonus>().Disappear();
                // Clearing the reference stops all further counting by this node.
                bonusObject = null;
            }
        }
    }

    public override void SetParameters(System.Collections.Hashtable parameters)
    {
        if (parameters["spawnPoint"] != null)
        {
            spawnPoint = (string)parameters["spawnPoint"];
        }

        if (parameters["bonusType"] != null)
        {
            bonusType = (string)parameters["bonusType"];
        }

        if (parameters["duration"] != null)
        {
            // ToString lets the value parse whatever type the parsed table holds. Without this
            // parameter duration stays 0 and the bonus never expires here.
            duration = float.Parse(parameters["duration"].ToString());
        }
    }

    public void BonusIsGone()
    {
        TriggerOutput("gone");
    }
	
	public string GetSpawnPoint () {
		return spawnPoint;
	}
}
