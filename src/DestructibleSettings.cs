/*
 * Holds the sounds for a destructible object, set in the inspector: one for a hit and one for its
 * explosion.
 */
using UnityEngine;

public class DestructibleSettings : MonoBehaviour
{
    public AudioClip hitSound;
    public AudioClip explosionSound;
}
