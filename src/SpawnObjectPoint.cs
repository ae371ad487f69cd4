using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place in a room for an object: the coon, a random object of the room's Environment, or the
/// bonus a sequencer Bonus node asks for. What it spawns becomes its child. It registers with the
/// Level it belongs to.
/// </summary>
public class SpawnObjectPoint : MonoBehaviour
{
	public bool objectToggle = true;
	public bool coonToggle = false;

	private Level level;
	private bool done = false;

	private void Awake()
	{
		level = NGUITools.FindInParents<Level>(gameObject);
		level.RegisterObjectSpawner(this);
	}

	private void OnDestroy()
	{
		if (level)
			level.UnregisterObjectSpawner(this);
	}

	public bool IsDone()
	{
		return done;
	}

	public void SpawnCoon()
	{
		Place(ResourcesLoader.GetCoon());
	}

	/// <summary>
	/// A random object of the room's Environment that is not in the room yet; null when none is
	/// left.
	/// </summary>
	public GameObject SpawnObject(List<GameObject> alreadySpawned)
	{
		List<GameObject> candidates = new List<GameObject>(level.GetComponentInChildren<Environment>().objects);
		candidates.RemoveAll(delegate (GameObject candidate)
		{
			return alreadySpawned.Exists(delegate (GameObject spawned) { return spawned != null && spawned.name == candidate.name; });
		});
		if (candidates.Count == 0)
			return null;

		GameObject prefab = candidates[Random.Range(0, candidates.Count)];
		GameObject spawnedObject = (GameObject)Instantiate(prefab);
		spawnedObject.name = prefab.name;
		return Place(spawnedObject);
	}

	/// <summary>
	/// Loads Resources/Bonus/&lt;type&gt;, e.g. Bonus/candy.
	/// </summary>
	public GameObject SpawnBonus(Bonus.BonusType type)
	{
		return Place((GameObject)Instantiate(Resources.Load("Bonus/" + type, typeof(GameObject))));
	}

	private GameObject Place(GameObject spawned)
	{
		spawned.transform.parent = transform;
		spawned.transform.localPosition = Vector3.zero;
		spawned.transform.localRotation = Quaternion.identity;
		done = true;
		return spawned;
	}
}
