using UnityEngine;

/// <summary>
/// Loads the effects that characters wear, from Resources/FX SeltaVio/. Each call returns a new
/// instance.
/// </summary>
public class CharacterLoader : ResourcesLoader
{
	public static GameObject LoadBoostFX()
	{
		return InstantiateBoostFX();
	}

	/// <summary>
	/// The ice around a frozen character: a root with a FreezeBlock child.
	/// </summary>
	public static GameObject LoadFreezeFX()
	{
		return LoadGameObject("FX SeltaVio/FX_Freeze");
	}

	/// <summary>
	/// The burst of ice shards when a FreezeBlock breaks.
	/// </summary>
	public static GameObject LoadGlassesFX()
	{
		return LoadGameObject("FX SeltaVio/FX_Glasses");
	}
}
