/*
 * A sequencer node that, once enabled, looks up a spawn point and a named path in the parent
 * Level. It creates an enemy from the model, archetype and armor code given as parameters, links
 * the enemy's behavior back to this node, and spawns it on the path. CharacterIsDead fires the
 * "dead" output.
 */
using System.Collections;
using UnityEngine;
using SeltaVio;

public class SequencerCharacter : SequencerNode {
    private string armor = string.Empty;
    private string spawnPoint = string.Empty;
    private string spawnPath = string.Empty;
    private string model = string.Empty;
    private string archetype = string.Empty;

    void Start ()
    {
		Level level = ((Level) transform.parent.GetComponent(typeof(Level)));
		SpawnPoint sp = level.GetSpawnPoint (spawnPoint);
		SeltaVio.Path path = sp.PathWithName (spawnPath);
		
		CharacterArchetype archetypeEnum = GetArchetype ();
        GameObject enemyObject = level.InstantiateLevelEnemy (model, archetypeEnum, armor);
		enemyObject.GetComponent<Behavior>().sequencerNode = this;
		sp.Spawn (enemyObject, path);
    }

    public string GetSpawnPoint() {
        return spawnPoint;
    }

    public string GetSpawnPath() {
        return spawnPath;
    }

    /// <summary>
    /// Missing or unknown archetype strings map to NONE; matching is exact and case-sensitive.
    /// </summary>
    private CharacterArchetype GetArchetype () {
        if (archetype == "Fast") {
            return CharacterArchetype.FAST;
        }

        if (archetype == "Stealth") {
            return CharacterArchetype.STEALTH;
        }

        if (archetype == "Ranged") {
            return CharacterArchetype.RANGED;
        }

        if (archetype == "Rally") {
            return CharacterArchetype.RALLY;
        }

        if (archetype == "Support") {
            return CharacterArchetype.SUPPORT;
        }

        return CharacterArchetype.NONE;
    }
	
    // Update is called once per frame
    void Update () {

    }
	
	public override void SetParameters(System.Collections.Hashtable parameters)
	{
		if (parameters["armor"] != null) {
			armor = (string)parameters["armor"];
		} else {
            // Without an armor parameter the code "0,0,0,0" is used, so the field always holds
            // four comma-separated values.
            armor = "0,0,0,0";
        }

		if (parameters["spawnPoint"] != null) {
			spawnPoint = (string)parameters["spawnPoint"];
		}

		if (parameters["spawnPath"] != null) {
			spawnPath = (string)parameters["spawnPath"];
		}

        if (parameters["archetype"] != null) {
			archetype = (string) parameters["archetype"];
        }
		
		if (parameters["model"] != null) {
			model = (string) parameters["model"];
		}
	}
	
	/// <summary>
	/// SequencerGraph wires this "dead" output into an input of the exit node.
	/// </summary>
	public void CharacterIsDead()
	{
		TriggerOutput("dead");
	}
}
