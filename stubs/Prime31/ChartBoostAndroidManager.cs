// Stand-in for Prime31's ChartBoostAndroidManager (Chartboost ads plug-in): the event the game listens to, never raised.
// No "more apps" page is ever asked for through ChartBoostAndroid, so nothing raises it.
public class ChartBoostAndroidManager : UnityEngine.MonoBehaviour
{
	public static event System.Action didFailToLoadMoreAppsEvent;
}
