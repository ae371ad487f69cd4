using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special projectiles picked up in pellets during a run, one stock watch per type of
/// Pellet.availableTypes. Using one loads the slingshot with ammosPerBonus shots of it.
/// </summary>
public class BonusInventory : MonoBehaviour
{
	public int ammosPerBonus = 1;

	private static readonly Dictionary<ProjectileType, GameWatches.GameWatch> stockWatches = new Dictionary<ProjectileType, GameWatches.GameWatch>
	{
		{ ProjectileType.acide, GameWatches.GameWatch.PELLET_ANTIARMOR_COUNT },
		{ ProjectileType.bomba, GameWatches.GameWatch.PELLET_BOMBA_COUNT },
		{ ProjectileType.azote, GameWatches.GameWatch.PELLET_NITROGEN_COUNT },
		{ ProjectileType.pigeon, GameWatches.GameWatch.PELLET_PIGEON_COUNT },
	};

	private static readonly Dictionary<ProjectileType, GameWatches.GameWatch> collectedWatches = new Dictionary<ProjectileType, GameWatches.GameWatch>
	{
		{ ProjectileType.acide, GameWatches.GameWatch.PELLET_ANTIARMOR_HIT },
		{ ProjectileType.bomba, GameWatches.GameWatch.PELLET_BOMBA_HIT },
		{ ProjectileType.azote, GameWatches.GameWatch.PELLET_NITROGEN_HIT },
		{ ProjectileType.pigeon, GameWatches.GameWatch.PELLET_PIGEON_HIT },
	};

	public ProjectileType[] AvaibleProjectile
	{
		get { return Pellet.availableTypes; }
	}

	/// <summary>
	/// The watch holding how many bonuses of the type are in stock.
	/// </summary>
	public GameWatches.GameWatch GetWatchForType(ProjectileType type)
	{
		return stockWatches[type];
	}

	/// <summary>
	/// A run starts with an empty stock.
	/// </summary>
	public void StartRun()
	{
		foreach (GameWatches.GameWatch watch in stockWatches.Values)
		{
			Managers.GameWatches.setWatchValue(watch, 0);
		}
	}

	public void AddBonus(ProjectileType type)
	{
		Managers.GameWatches.incrementWatch(stockWatches[type], 1);
		Managers.GameWatches.incrementWatch(collectedWatches[type], 1);
	}

	/// <summary>
	/// Does nothing when none of the type is left.
	/// </summary>
	public void UseBonus(ProjectileType type)
	{
		if (Managers.GameWatches.getWatch(stockWatches[type]) < 1)
		{
			return;
		}
		Managers.GameWatches.incrementWatch(stockWatches[type], -1);
		Managers.Game.SetProjectile(type, ammosPerBonus);
	}
}
