/*
 * Component whose Awake is empty, so it adds no behaviour.
 */
using UnityEngine;

public class GameCircleTexture : MonoBehaviour {
	public void Awake() {
	}
}
