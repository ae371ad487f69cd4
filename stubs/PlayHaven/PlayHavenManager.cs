// Stand-in for PlayHaven.PlayHavenManager (PlayHaven ads SDK): logs the content and purchase tracking it is asked for, shows nothing.
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenManager : MonoBehaviour
	{
		static PlayHavenManager _instance;

		// The scene's manager, or one made on first use.
		public static PlayHavenManager instance
		{
			get {
				if (_instance == null)
					_instance = new GameObject("PlayHavenManager").AddComponent<PlayHavenManager>();
				return _instance;
			}
		}

		void Awake()
		{
			_instance = this;
		}

		public void ContentRequest(string placement)
		{
			Debug.Log("PlayHaven: content request " + placement + " (nothing shown)");
		}

		public void ProductPurchaseTrackingRequest(Purchase purchase, PurchaseResolution resolution)
		{
			Debug.Log("PlayHaven: purchase tracking " + purchase.productIdentifier + " x" + purchase.quantity + " " + resolution);
		}
	}
}
