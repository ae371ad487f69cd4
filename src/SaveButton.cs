/*
 * Sends a GAME_SAVE_PHOTO tracking event on each click message.
 */
using UnityEngine;

public class SaveButton : MonoBehaviour {
	void OnClick()
	{
	  TrackingManager.SendEvent("GAME_SAVE_PHOTO");
	}
}
