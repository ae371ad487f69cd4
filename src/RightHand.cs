/*
 * Hand subclass adding nothing, so it keeps the base no-op OnUpdate.
 */
using UnityEngine;

public class RightHand : Hand
{
}
