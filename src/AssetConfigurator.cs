using UnityEngine;

/// <summary>
/// Marks the asset configuration prefab that Managers instantiates and exposes as AssetConfig;
/// nothing reads a setting from it.
/// </summary>
public class AssetConfigurator : MonoBehaviour
{
}
