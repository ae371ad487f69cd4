using UnityEngine;

public class LeaderboardButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only reports the open; the leaderboard itself is handled elsewhere.
	/// </summary>
	void OnClick() {
		TrackingManager.SendEvent("GAME_OPEN_LEADERBOARD");
	}
}
