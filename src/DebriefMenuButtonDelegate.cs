/*
 * Handles a debrief-screen button according to its buttonTag. The Facebook and Twitter tags log a
 * tracking event and post a localized message carrying the game's total score, with ScorePosted as
 * the completion callback, and the Options tag toggles the sticker panel.
 */
using UnityEngine;

public class DebriefMenuButtonDelegate : MonoBehaviour
{
	public DebriefMenuButtonTag buttonTag;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Looks the panel up by the object name StickerDebrief on every call and flips it: it closes
	/// the panel while IsOpening reports true and opens it otherwise.
	/// </summary>
	private void OpenCloseOptionsSticker()
	{
		StickerDebriefPanel stickerPanel = GameObject.Find("StickerDebrief").GetComponent<StickerDebriefPanel>();
		if (stickerPanel.IsOpening())
		{
			stickerPanel.ClosePanel();
		}
		else
		{
			stickerPanel.OpenPanel();
		}
	}

	public void OnClick()
	{
		string message = string.Format(Localization.Localize("SHARE_SCORE_FACEBOOK"), Managers.Game.totalScore);
		if (this.buttonTag != DebriefMenuButtonTag.DEBRIEF_MENU_FACEBOOK)
		{
			if (this.buttonTag != DebriefMenuButtonTag.DEBRIEF_MENU_TWITTER)
			{
				if (this.buttonTag == DebriefMenuButtonTag.DEBRIEF_MENU_OPTIONS)
				{
					this.OpenCloseOptionsSticker();
				}
			}
			else
			{
				TrackingManager.SendEvent("GAME_SHARE_TWITTER");
				Managers.SocialSharing.TwitterPostText(message, new SocialSharingManager.PostedDelegate(this.ScorePosted));
			}
		}
		else
		{
			TrackingManager.SendEvent("GAME_SHARE_FACEBOOK");
			Managers.SocialSharing.FacebookPostText(message, new SocialSharingManager.PostedDelegate(this.ScorePosted));
		}
	}

	public void ScorePosted()
	{
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.SCORE_SHARED, 1f);
	}
}
