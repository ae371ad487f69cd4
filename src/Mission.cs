using UnityEngine;

/// <summary>
/// One mission, set up on the MissionManager prefab: it is done when the watch compared to value
/// with the operator holds. The watch is read as the lifetime total, or as the value of the
/// current run when inOneRun is set. MissionManager keeps finished and validated.
/// </summary>
public class Mission : MonoBehaviour
{
	public enum Operator
	{
		EQUALS,
		LESS,
		LESS_OR_EQUAL,
		GREATER,
		GREATER_OR_EQUAL
	}

	/// <summary>
	/// Localization key of the text shown for the mission.
	/// </summary>
	public string missionText;
	public GameWatches.GameWatch watch;
	public Operator comparisonOperator = Operator.GREATER_OR_EQUAL;
	public float value;
	public bool inOneRun;

	/// <summary>
	/// Reached; stays set until the mission is replaced, whatever the watch does afterwards.
	/// </summary>
	[HideInInspector]
	public bool finished;
	/// <summary>
	/// Its experience point has been counted.
	/// </summary>
	[HideInInspector]
	public bool validated;

	/// <summary>
	/// A percentage only means something for a count that goes up to the value.
	/// </summary>
	public bool DisplayProgression
	{
		get { return comparisonOperator == Operator.GREATER || comparisonOperator == Operator.GREATER_OR_EQUAL; }
	}

	/// <summary>
	/// 0 to 100; 100 only once finished, so a screen that ticks at 100 always finds the mission
	/// finished.
	/// </summary>
	public int Progression
	{
		get
		{
			if (finished)
			{
				return 100;
			}
			if (!DisplayProgression || value <= 0)
			{
				return 0;
			}
			return Mathf.Clamp((int)(CurrentValue() * 100 / value), 0, 99);
		}
	}

	public bool Check()
	{
		float current = CurrentValue();
		switch (comparisonOperator)
		{
		case Operator.EQUALS:
			return current == value;
		case Operator.LESS:
			return current < value;
		case Operator.LESS_OR_EQUAL:
			return current <= value;
		case Operator.GREATER:
			return current > value;
		default:
			return current >= value;
		}
	}

	private float CurrentValue()
	{
		return Managers.GameWatches.getWatch(watch, !inOneRun);
	}
}
