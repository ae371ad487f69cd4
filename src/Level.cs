/*
 * Runs one playable level. It keeps lists of character spawn points, object spawn points,
 * characters and debris chunks, and passes activation, pausing and deactivation on to the
 * sequencer, slingshot, spawners and character behaviors. ConfigureLevel or
 * ConfigureRedecorationLevel runs first: each adds a SequencerGraph loaded from a text resource,
 * leaves it disabled and fills the free object spawn points, and OnActivate later enables it. In
 * redecoration mode Update counts time toward a win, and the destroyed graded items give the
 * score. OnDeactivate stops everything and strips physics components, and LevelFinished removes
 * the sequencer and its nodes.
 */
using System.Collections.Generic;
using Sequencer;
using System.Linq;
using UnityEngine;

public class Level : MonoBehaviour {
	
	/// <summary>
	/// Guards the one hurry-up sound per activation; OnActivate resets it.
	/// </summary>
	private bool hurryUpSoundPlayed = false;
	
	/// <summary>
	/// The translation transitions read width to space two levels apart along x.
	/// </summary>
	public float width;
	public float height;
	public float lenght;
	
	public bool menuLevel;
	
	/// <summary>
	/// Cap used by RegisterChunk; the list settles at maxChunks + 1 entries.
	/// </summary>
	public int maxChunks = 3000;

	public LevelEnvironment levelEnvironment;
	public Material[] lightMapMaterials;
	public Texture2D dayLightMap;
	public Texture2D nightLightMap;
	public Texture2D blendLightMap;

	public LevelDifficulty levelDifficulty;

	public List<GameObject> characters = new List <GameObject>();
	
	private List<SpawnPoint> characterSpawners = new List<SpawnPoint>();
	private List<SpawnObjectPoint> objectSpawners = new List<SpawnObjectPoint>();
	
	private List<GameObject> chunks = new List <GameObject>(30);

	private List<GameObject> spawnedObjects = new List <GameObject>();

	/// <summary>
	/// Set true by ConfigureRedecorationLevel and false by ConfigureLevel; only when it is true
	/// does Update run the timer.
	/// </summary>
	public bool RedecorationMode
	{
		private set;
		get;
	}

	/// <summary>
	/// Redecoration state: total and elapsed seconds, the number of graded destructibles, and how
	/// many of them have been destroyed.
	/// </summary>
	private float redecorationDuration;
	private float redecorationTime;
	private int redecorationItems;
	private int redecorationDestroyedItems;

	// Use this for initialization
	void Start () {
		hurryUpSoundPlayed = false;
		// Keeps Update from running until OnActivate enables the component.
		enabled = false;
	}

	public void RegisterSpawner(SpawnPoint spawner) {
		this.characterSpawners.Add(spawner);
	}
	
	public void UnregisterSpawner(SpawnPoint spawner) {
		this.characterSpawners.Remove(spawner);
	}

	public void RegisterObjectSpawner(SpawnObjectPoint spawner)
	{
		this.objectSpawners.Add(spawner);
	}
	
	public void UnregisterObjectSpawner(SpawnObjectPoint spawner)
	{
		this.objectSpawners.Remove(spawner);
	}

	public void RegisterCharacter(GameObject character) {
		characters.Add(character);
	}
	
	public void UnregisterCharacter(GameObject character) {
		characters.Remove(character);
	}

	/// <summary>
	/// A character counts as alive while its GameObject is active in the hierarchy; characters that
	/// have been deactivated stay in the list.
	/// </summary>
	public int CharactersStillAlive()	{
		int numberOfAliveCharacters = 0;
		foreach (GameObject go in characters) {
			if( go.activeInHierarchy )
				numberOfAliveCharacters++;
		}
		
		return numberOfAliveCharacters;
	}
	
	public int CharactersStillArmored() {
		int counter = 0;
		foreach (GameObject go in characters) {
			// Counts active characters whose Behavior reports armor.
			if( go.activeInHierarchy && go.GetComponent<Behavior>().IsArmored() )
				counter++;
		}
		
		return counter;
	}
	
	/// <summary>
	/// Reparents every registered character under this level.
	/// </summary>
	public void AttachCharactersToLevel() {
		foreach (GameObject go in characters) {
			go.transform.parent = gameObject.transform;
		}
	}
	
	public void AttachToLevel(GameObject go) {
		go.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// Order: the timer in Update, the sequencer if one was added, the slingshot, the spawners,
	/// then each character's behavior.
	/// </summary>
	public void OnActivate() {
		enabled = true;
		hurryUpSoundPlayed = false;

		SequencerGraph sequencer = gameObject.GetComponent <SequencerGraph>();
		
		if( sequencer != null )
			sequencer.enabled = true;
		
		Managers.Game.controls.CreateSlingshot();
		
		foreach (SpawnPoint spawner in characterSpawners) {
			spawner.OnActivate();
		}
		
		foreach( GameObject character in characters ) {
			character.GetComponent<Behavior>().OnActivate();
		}

	}
	
	public void PauseCharacters( bool pause )
	{
		if (pause) {
			foreach (GameObject character in characters) {
				character.GetComponent<Behavior>().OnDeactivate();
			}		
		} else {
			foreach (GameObject character in characters) {
				character.GetComponent<Behavior>().OnActivate();
			}					
		}
	}
	
	/// <summary>
	/// Mirrors OnActivate in the same order and then destroys every physics component under the
	/// level.
	/// </summary>
	public void OnDeactivate() {
		enabled = false;

		SequencerGraph sequencer = gameObject.GetComponent <SequencerGraph>();
		
		if( sequencer != null )
			sequencer.enabled = false;
		
		Managers.Game.controls.DestroySlingshot();
		
		foreach (SpawnPoint spawner in characterSpawners) {
			spawner.OnDeactivate();
		}

		foreach( GameObject character in characters ) {
			character.GetComponent<Behavior>().OnDeactivate();
		}

		DeactivateColliders();
	}
	
	/// <summary>
	/// Each Destroy call takes effect at the end of the frame.
	/// </summary>
	public void DeactivateColliders() {

		foreach (Rigidbody rigidbody in gameObject.GetComponentsInChildren<Rigidbody>()) {
			// A CharacterJoint needs a Rigidbody on its object, so the joint is scheduled for
			// destruction before the rigidbody.
			if (rigidbody.gameObject.GetComponent<CharacterJoint>() != null) {
				Destroy(rigidbody.gameObject.GetComponent<CharacterJoint>());
			}
			Destroy(rigidbody);
		}
		
		foreach (Collider collider in gameObject.GetComponentsInChildren<Collider>()) {
			Destroy(collider);
		}
	}

	public void Update() {
		if( Managers.Game == null )
			return;

		// Time only advances while the game does not report the level finished.
		if (RedecorationMode) {
			if (Managers.Game.IsLevelFinished() == false) {
				redecorationTime += Time.deltaTime;
				// The hurry-up sound plays once, six seconds before the end; with a duration of 60
				// it plays on the first frame at or past 54 s.
				if (redecorationTime >= (redecorationDuration - 6) && hurryUpSoundPlayed == false) {
					hurryUpSoundPlayed = true;
					Managers.Sound.PlaySound(Managers.Sound.hurryUp);
				}
				// LevelWon is called on each frame that reaches the duration while the level is
				// not yet reported finished.
				if (redecorationTime >= redecorationDuration) {
					Managers.Game.LevelWon();
				}
			}
		}
	}

	public void ProjectileLaunched() {
		foreach (GameObject character in characters) {
			if(character.GetComponent<Behavior>() != null)
				character.GetComponent<Behavior>().ProjectileLaunched();
		}
	}
	
	public void RegisterChunk(GameObject chunk) {
		// With maxChunks 3000, a call made at 3001 entries drops the oldest entry before adding,
		// so the list stays at 3001.
		if (chunks.Count > maxChunks) {
			GameObject oldChunk = chunks[0];
			// The oldest chunk keeps its GameObject and only loses its rigidbody and collider,
			// leaving it as inert scenery.
			if(oldChunk.gameObject) {
				if(oldChunk.rigidbody) {
					Destroy(oldChunk.rigidbody);
				}
				if(oldChunk.collider) {
					Destroy(oldChunk.collider);
				}
			}
			chunks.RemoveAt(0);
		}
		chunks.Add(chunk);
	}
	
	public void Motivate(Behavior _behavior) {
		// Works on a copy so that removing the caller does not change the registered list.
		List<GameObject> _characters = new List<GameObject>(this.characters);
		_characters.Remove(_behavior.gameObject);
		
		// Boosts one other character picked at random; nothing happens when the caller is the only
		// character.
		if (_characters.Count > 0)
			_characters[Random.Range (0, _characters.Count)].GetComponent<Behavior>().Boost();
	}
	
	private CharacterArchetype RandomRallyCharacterArchetype() {
		// The integer Random.Range excludes its upper bound, so rand is 0 or 1, giving RANGED or
		// SUPPORT with equal chance.
		int rand = Random.Range (0, 2);
		switch (rand) {
		case 0:
			return CharacterArchetype.RANGED;
		case 1:
			return CharacterArchetype.SUPPORT;
		default:
			return CharacterArchetype.NONE;
		}
	}
	
	public Behavior Rally(SpawnPoint spawn, SeltaVio.Path path) {
		// InstantiateLevelEnemy already registers the character, so the rally character counts
		// among this level's characters.
		GameObject rally = InstantiateLevelEnemy(ResourcesLoader.GetRallyCharacterName(), RandomRallyCharacterArchetype(), "0, 0, 0, 0");
		
		rally.GetComponent<Behavior>().isRallyCharacter = true;
		
		spawn.Spawn(rally, path);
		
		return rally.GetComponent<Behavior>();
	}

	public float StartSpeedForArchetype(CharacterArchetype archetype)
	{
		switch (archetype) {
			case CharacterArchetype.NONE:		return Managers.Game.startSpeedNormal;
			case CharacterArchetype.FAST:		return Managers.Game.startSpeedHigh;
			case CharacterArchetype.STEALTH:	return Managers.Game.startSpeedLow;
			case CharacterArchetype.RANGED:		return Managers.Game.startSpeedNormal;
			case CharacterArchetype.RALLY:		return Managers.Game.startSpeedNormal;
			case CharacterArchetype.SUPPORT:	return Managers.Game.startSpeedNormal;
		}
		
		// Archetypes without a case get a start speed of 0.
		return 0;
	}

	/// <summary>
	/// Gets the character from ResourcesLoader, sets its archetype, the start speed for that
	/// archetype and its armor from the string, and registers it.
	/// </summary>
	public GameObject InstantiateLevelEnemy (string enemyName, CharacterArchetype archetype, string armor)
	{
		GameObject enemy = ResourcesLoader.GetCharacter (enemyName);
		
		Behavior behavior = enemy.GetComponent<Behavior>();
		
		behavior.archetype = archetype;
		behavior.StartSpeed = StartSpeedForArchetype(archetype);
		
		behavior.Protect (armor);
		
		RegisterCharacter(enemy);
		
		return enemy;
	}
	
	/// <summary>
	/// Returns the first registered spawner whose GameObject name matches, or null if none does.
	/// </summary>
	public SpawnPoint GetSpawnPoint(string spawnPointName) {
		foreach( SpawnPoint point in characterSpawners ) {
			if(point.name == spawnPointName)
				return point;
		}
		
		return null;
	}

	public SpawnObjectPoint GetObjectSpawnPoint(string spawnPointName)
	{
		foreach( SpawnObjectPoint point in objectSpawners ) {
			if(point.name == spawnPointName)
				return point;
		}
		
		return null;
	}
	
	public int GetRedecorationRemainingTime()
	{
		// The int cast truncates toward zero: 60 - 12.7 gives 47, and an overrun of 0.2 s still
		// gives 0.
		return ((int)(redecorationDuration - redecorationTime));
	}
	
	public float GetRedecorationScore()
	{
		Debug.Log("Nb Obj Destroy : " + redecorationDestroyedItems);
		// Fraction of graded items destroyed: 9 of 12 gives 0.75, and a level with no graded items
		// scores 0.
		return ((redecorationItems > 0) ? ((float)redecorationDestroyedItems / (float)redecorationItems) : 0.0f);
	}
	
	/// <summary>
	/// Only items that count toward the grade are tallied, matching the count taken in
	/// ConfigureRedecorationLevel.
	/// </summary>
	public void ItemDestroy(Destructible destructibleItem)
	{
		if (destructibleItem.ignoreInRedecorationGrade == false)
			redecorationDestroyedItems++;
	}

	public void ConfigureRedecorationLevel (float _redecorationDuration, bool spawnCoon) {
		
		RedecorationMode = true;
		redecorationDuration = _redecorationDuration;
		// Both counters start from zero so that a previous configuration leaves no trace in the
		// score.
		redecorationItems = redecorationDestroyedItems = 0;
		
		var sequencer = gameObject.AddComponent <SequencerGraph>();
		
		Debug.Log("Loading sequencer sequencer-redecorate");
		
		// Redecoration always uses this one sequencer file, unlike ConfigureLevel, which picks
		// from a list.
		var txtAsset = (TextAsset) Resources.Load("Sequencer/Files/sequencer-redecorate");

		sequencer.LoadFromString(txtAsset.text);

		// The sequencer stays disabled until OnActivate enables it.
		sequencer.enabled = false;

		// Spawn points claimed by the sequencer as bonus points are excluded from object
		// generation.
		GenerateObjects(spawnCoon, sequencer.GetBonusSpawnPoints());

		// Counting happens after GenerateObjects, so it covers whatever Destructible components
		// lie under the level at that moment.
		Destructible[] destructibles = gameObject.GetComponentsInChildren<Destructible>();
		redecorationItems = 0;
		for (int i = 0; i < destructibles.Length; i++)
		{
			if (destructibles[i].ignoreInRedecorationGrade == false)
				redecorationItems++;
		}
		Debug.Log("Nb Obj : " + redecorationItems);
	}

	public void ConfigureLevel (LevelDifficulty _levelDifficulty, bool spawnCoon) {
		
		RedecorationMode = false;
		
		levelDifficulty = _levelDifficulty;
		
		if (_levelDifficulty.SequencerFiles.Count > 0) {
			
			var sequencers = _levelDifficulty.SequencerFiles;
			
			var index = 0;
			
			// A sequencer file index set on the game manager takes precedence; with -1, one of the
			// files is picked at random, for example 0 to 2 for three files.
			if (Managers.Game.sequencerFileIndex != -1) {
				index = Managers.Game.sequencerFileIndex;
			}
			else {
				index = Random.Range(0, sequencers.Count);
			}
			
			var sequencer = gameObject.AddComponent <SequencerGraph>();
			
			Debug.Log("Loading sequencer " + sequencers[index]);
			
			var txtAsset = (TextAsset) Resources.Load("Sequencer/Files/" + sequencers[index]);

			sequencer.LoadFromString(txtAsset.text);

			sequencer.enabled = false;

			GenerateObjects(spawnCoon, sequencer.GetBonusSpawnPoints());
		}
		else
		{
			// With no sequencer files, no sequencer is added and no objects are generated.
			Debug.LogError("Invalid Sequencer Pool Index");
		}
	}
	
	/// <summary>
	/// Removes the sequencer component and every GameObject under the level that holds a
	/// SequencerNode.
	/// </summary>
	public void LevelFinished() {
		Destroy(gameObject.GetComponent (typeof (SequencerGraph)));
		var items = gameObject.GetComponentsInChildren<SequencerNode>();
		foreach (SequencerNode item in items)
		{
			Destroy(item.gameObject);
		}
	}

	public void ResetMainMenu() {
		
		foreach( GameObject character in characters ) {
			Destroy(character);
		}
		
		// Clearing the list stops later counts and lookups from touching the destroyed characters.
		characters.Clear();
	}

	/// <summary>
	/// Fills object spawn points that the sequencer has not claimed, optionally placing one coon
	/// first.
	/// </summary>
	private void GenerateObjects (bool spawnCoon, List<SpawnObjectPoint> lockedSpawners) {
		
		// Except also drops duplicate entries from the result.
		var freeSpawners = this.objectSpawners.Except(lockedSpawners).ToList();
		
		if (spawnCoon) {
			
			var spawnPoints = new List<SpawnObjectPoint>(freeSpawners);
			
			// Only spawners with coonToggle set may receive the coon.
			spawnPoints.RemoveAll(delegate (SpawnObjectPoint spawnPoint)
			{ 
				return !spawnPoint.coonToggle;
			});
			
			if(spawnPoints.Count > 0)
			{
				var randIndex = Random.Range(0, spawnPoints.Count);
				spawnPoints[randIndex].SpawnCoon();
				// The spawner that received the coon leaves the free list, so it spawns no object
				// below.
				freeSpawners.Remove(spawnPoints[randIndex]);
			}
			else
				Debug.Log ("Not enough Coon spawner");
		 }

		foreach( SpawnObjectPoint spawnPoint in freeSpawners ) {
			
			// Spawners that report done or have objectToggle off are skipped; each spawner
			// receives the objects spawned so far, and a null result is not recorded.
			if( !spawnPoint.IsDone() && spawnPoint.objectToggle ) {
				var spawnedObject = spawnPoint.SpawnObject(spawnedObjects);
				if (spawnedObject != null)
					spawnedObjects.Add(spawnedObject);
			}
		}
	}

	public List<Behavior> GetCharactersAround(Vector3 position, Behavior behavior) {
		List<Behavior> behaviors = new List<Behavior>();
		foreach (GameObject character in characters) {
			// Skips the caller's own character; the distance must be strictly below the game's
			// kill radius.
			if (character != behavior.gameObject && Vector3.Distance (character.transform.position, position) < Managers.Game.toyzerKillRadius)
				behaviors.Add (character.GetComponent<Behavior>());
		}
		
		return behaviors;
	}

}
