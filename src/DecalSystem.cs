using UnityEngine;

/// <summary>
/// The impact decals of the current room (Edelweiss decal projectors held by each Destructible):
/// kept while a room is played, dropped with the object they lie on.
/// </summary>
public class DecalSystem : MonoBehaviour
{
	public void LevelStart()
	{
		enabled = true;
	}

	public void LevelStop()
	{
		enabled = false;
	}

	public void ObjectDestroyed(Destructible destructible)
	{
		destructible.decals.Clear();
	}
}
