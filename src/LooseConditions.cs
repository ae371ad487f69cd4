using System;

/// <summary>
/// How the last run was lost, recorded by ContextualPopupManager.RunLost and read by the offers
/// shown after a loss. A struct, so the manager's field always holds one.
/// </summary>
[Serializable]
public struct LooseConditions
{
	public bool caughtByArmoredEnnemy;
	public bool caughtByMotivatedEnnemy;
	public bool caughtBySwat;
	public int ennemyLifePoints;
	public int ennemiesStillAlive;
	public int armoredEnnemiesStillAlive;
}
