/*
 * MoveAction whose speed is passed as a walk speed; it adds no behavior of its own.
 */
using UnityEngine;

public class WalkAction : MoveAction
{
	public WalkAction(Behavior _behavior, Vector3 _desiredPosition, float walkSpeed, bool _shouldDecelerate, bool _towardsCatchPoint) : base(_behavior, _desiredPosition, walkSpeed, _shouldDecelerate, _towardsCatchPoint)
	{}
}
