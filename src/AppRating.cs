// Stand-in for the store's rating prompt: logs the message; shows no dialog, opens no store.
using UnityEngine;

/// <summary>
/// The "rate this game" prompt. Rating needs the store, so it is offered only online; the callers
/// space the prompts with the *_NEXT_RATING watches.
/// </summary>
public static class AppRating
{
	public static bool canPrompForAppRating()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void promptAppRating(string message)
	{
		Debug.Log("App rating: " + message);
	}
}
