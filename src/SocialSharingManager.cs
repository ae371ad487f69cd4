// Stand-in for the Facebook and Twitter sharing plug-in: logs the post and calls back; posts nowhere.
using UnityEngine;

/// <summary>
/// Posts to Facebook and Twitter. The callback runs only when the post went out: never before
/// initManager, nor without a network.
/// </summary>
public class SocialSharingManager : MonoBehaviour
{
	public delegate void PostedDelegate();

	private bool initialized = false;

	public void initManager()
	{
		initialized = true;
	}

	public void FacebookPostText(string text, PostedDelegate posted)
	{
		Post("Facebook", text, posted);
	}

	public void TwitterPostText(string text, PostedDelegate posted)
	{
		Post("Twitter", text, posted);
	}

	/// <summary>
	/// imageFileName is a file of the persistent data folder, written before the call.
	/// </summary>
	public void FacebookPostImage(string imageFileName, PostedDelegate posted)
	{
		if (!Utils.PersistantFileExists(imageFileName))
		{
			Debug.Log("Facebook: no image " + imageFileName);
			return;
		}
		Post("Facebook", Utils.PersistantFilePath(imageFileName), posted);
	}

	private void Post(string network, string content, PostedDelegate posted)
	{
		if (!initialized || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log(network + ": not posted");
			return;
		}
		Debug.Log(network + ": posted " + content);
		if (posted != null)
		{
			posted();
		}
	}
}
