using UnityEngine;

/// <summary>
/// Where enemies enter a room. It registers with the Level it belongs to, which finds it by name
/// for the sequencer; its SeltaVio.Path children are the paths its enemies walk.
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	private Level level;

	private void Awake()
	{
		// The room's own Level, not the current one: the next room registers while it loads.
		level = NGUITools.FindInParents<Level>(gameObject);
		level.RegisterSpawner(this);
	}

	private void OnDestroy()
	{
		if (level)
			level.UnregisterSpawner(this);
	}

	public void OnActivate()
	{
		enabled = true;
	}

	public void OnDeactivate()
	{
		enabled = false;
	}

	/// <summary>
	/// Null when no child path has that name.
	/// </summary>
	public SeltaVio.Path PathWithName(string pathName)
	{
		foreach (SeltaVio.Path path in GetComponentsInChildren<SeltaVio.Path>())
		{
			if (path.name == pathName)
				return path;
		}
		return null;
	}

	/// <summary>
	/// Puts a character made by Level.InstantiateLevelEnemy (still inactive) on the first point of
	/// the path, gives it the room's difficulty, activates it, then gives it the equipment its
	/// archetype acts with. The character stays a root object: hits find it through transform.root.
	/// </summary>
	public void Spawn(GameObject character, SeltaVio.Path path)
	{
		Behavior behavior = character.GetComponent<Behavior>();
		PathPoint first = path.pathPoints[0];

		character.transform.position = first.transform.position;
		character.transform.rotation = transform.rotation;
		behavior.spawnPoint = this;
		behavior.spawnPath = path;
		behavior.SetPathPoint(first);

		LevelDifficulty difficulty = level.levelDifficulty;
		if (difficulty != null)
		{
			behavior.DeltaSpeedMultiplier = difficulty.enemiesDeltaSpeedMultiplier;
			behavior.actionDuration = difficulty.enemiesActionDuration;
			behavior.hideDuration = difficulty.enemiesHideDuration;
			behavior.checkDuration = difficulty.enemiesCheckDuration;
		}

		// Active first, so that the alert finds the head; still before Start, which puts the
		// equipment in the hand.
		character.SetActive(true);
		switch (behavior.archetype)
		{
		case CharacterArchetype.RANGED:
			behavior.Equip(ResourcesLoader.InstantiateWeapon(), Managers.FXManager.introAttackAlert);
			break;
		case CharacterArchetype.RALLY:
			behavior.Equip(ResourcesLoader.InstantiateTalkieWalkie(), Managers.FXManager.introRallyAlert);
			break;
		case CharacterArchetype.SUPPORT:
			behavior.Equip(ResourcesLoader.InstantiateVuvuzela(), Managers.FXManager.introMotivateAlert);
			break;
		}
	}
}
