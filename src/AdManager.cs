using UnityEngine;
using PlayHaven;

/// <summary>
/// Ad placements at the moments of the menus, shown through PlayHaven; the "more games" page comes
/// from ChartBoost. Once the stop-ads pack is bought (STOP_AD_PACK_BOUGHT) no placement is shown;
/// the pages the player asks for himself (more games, a video for free candies) still open.
/// </summary>
public class AdManager : MonoBehaviour
{
	public void ShowGameLaunchPlacement()
	{
		ShowPlacement("game_launch");
	}

	/// <summary>
	/// Back in the menu: PlayHaven, switched off while playing, may show again.
	/// </summary>
	public void ShowMainMenuPlacement()
	{
		PlayHavenManager.instance.gameObject.SetActive(true);
		ShowPlacement("main_menu");
	}

	public void ShowOpenShopPlacement()
	{
		if (ShowPlacement("open_shop"))
		{
			// The shop clears the input held while the ad was up.
			Shop shop = (Shop)FindObjectOfType(typeof(Shop));
			if (shop)
			{
				shop.wasAdShown = true;
			}
		}
	}

	public void ShowCloseShopPlacement()
	{
		ShowPlacement("close_shop");
	}

	public void ShowOpenStatsPlacement()
	{
		ShowPlacement("open_stats");
	}

	public void ShowOpenMissionsPlacement()
	{
		ShowPlacement("open_missions");
	}

	public void ShowMoreGamesPlacement()
	{
		ChartBoostAndroid.showMoreApps();
	}

	/// <summary>
	/// Asks for the rewarded video; the reward comes only from the ad network's success callback.
	/// </summary>
	public void FreeCandies()
	{
		PlayHavenManager.instance.ContentRequest("free_candies");
	}

	private bool ShowPlacement(string placement)
	{
		if (Managers.GameWatches.getWatch(GameWatches.GameWatch.STOP_AD_PACK_BOUGHT) > 0)
		{
			return false;
		}
		PlayHavenManager.instance.ContentRequest(placement);
		return true;
	}
}
