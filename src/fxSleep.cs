/*
 * Spawns FXManager.KOFX at the body's position, rotated -90° about X, and attaches it to the
 * current level. The effect then follows the body each frame while the body exists.
 */
using System;
using UnityEngine;

public class fxSleep : MonoBehaviour
{
	private GameObject fx;
	public Rigidbody body;

	private void Start() {
		this.fx = (GameObject)UnityEngine.Object.Instantiate(Managers.FXManager.KOFX, this.body.transform.position, Quaternion.Euler(new Vector3(-90f, 0f, 0f)));
		Managers.Game.currentLevelComponent.AttachToLevel(this.fx);
	}

	private void Update() {
		if (this.body != null) {
			this.fx.transform.position = this.body.transform.position;
		}
	}
}
