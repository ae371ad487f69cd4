/*
 * Shows the room-cleared banner with its candy bonus, or a head-start image instead when
 * Managers.Game.mustShowGuiHeadStart is set. Show fades the panel in and credits the bonus to the
 * candy watches. Hide either closes at once or fades out, and IsHidden then removes the alpha
 * tweens, deactivates the panel and calls hideAnimationFinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomCleanedScreen: MonoBehaviour
{
	public delegate void HideAnimationFinished();
	
	public GameObject mainPanel;
	public UILabel titleLabel;
	public UILabel bonusLabel;
	
	public UISprite candySprite;

	public UITexture headStart;
	public UITexture megaHeadStart;
	
	public ParticleSystem HeadStartFx;
	
	public ParticleSystem candyGlow;
	
	public HideAnimationFinished hideAnimationFinished;
	
	public void Show()
	{
		mainPanel.SetActive(true);
		TweenAlpha tween = mainPanel.gameObject.AddComponent<TweenAlpha>();
		tween.enabled = true;
		tween.from = 0;
		tween.to = 1;
		tween.duration = 0.3f;
		
		// A nonzero value shows the head-start image, adding the mega image and a 50 unit drop
		// when it is 2; the flag is reset to 0 so the image shows once. The candy bonus below is
		// credited in either mode.
		int mode = Managers.Game.mustShowGuiHeadStart;
		if (mode != 0)
		{
			headStart.alpha = 1;
			megaHeadStart.alpha = mode == 2 ? 1 : 0; 

			titleLabel.alpha = 0;
			bonusLabel.alpha = 0;
			candyGlow.Stop();
			candySprite.alpha = 0;

			Vector3 offset = new Vector3(0, mode == 2 ? -50 : 0, 0);
			headStart.transform.localPosition = offset;
			HeadStartFx.Play();
			
			Managers.Game.mustShowGuiHeadStart = 0;
		}
		else
		{
			headStart.alpha = 0;
			megaHeadStart.alpha = 0;
			titleLabel.alpha = 1;
			bonusLabel.alpha = 1;
			
			candyGlow.Play();
			candySprite.alpha = 1;
		}
		
		// With CurrentLevelIndex 4, level is 3; with candyBonusPerRoom 10 and a multiplier of 2,
		// the bonus is 10 * 3 * 2 = 60, and the multiplier is truncated to int first.
		int level = Managers.Game.CurrentLevelIndex - 1;
		Localization localization = Localization.instance;
		titleLabel.text = string.Format(localization.Get("ROOM_CLEANED_TITLE"), level);
		int candiesBonus = Managers.Game.candyBonusPerRoom * level * (int)Managers.CandiesMultiplier();
		bonusLabel.text = "+ " + candiesBonus;
		
		Managers.GameWatches.incrementWatch (GameWatches.GameWatch.CURRENT_CANDIES, candiesBonus);
		Managers.GameWatches.incrementWatch (GameWatches.GameWatch.CANDY_COLLECTED, candiesBonus);
		Managers.GameWatches.incrementWatch (GameWatches.GameWatch.CANDIES_COLLECTED_IN_LAST_RUN, candiesBonus);
	}

  public void Hide()
  {
    Hide(0f);
  }

  public void Hide(float duration)
  {
    if (duration <= 0) {
      mainPanel.GetComponent<UIPanel>().alpha = 0f;
      IsHidden();
    } else {
      TweenAlpha tween = mainPanel.gameObject.AddComponent<TweenAlpha>();
      tween.enabled = true;
      tween.from = 1;
      tween.to = 0;
      tween.duration = duration;
      // The tween calls IsHidden by name on eventReceiver, so renaming that method stops the fade
      // from completing the hide.
      tween.callWhenFinished = "IsHidden";
      tween.eventReceiver = gameObject;
    }
  }
	
	private void IsHidden()
  	{
		CleanTweens();
	    mainPanel.SetActive(false);
		if(hideAnimationFinished != null)
		{
			hideAnimationFinished();
		}
	}
	
	private void CleanTweens()
	{
		// Destroys every TweenAlpha on mainPanel, the fade-in added by Show included, so tweens do
		// not pile up across shows.
		List<TweenAlpha> tweens = new List<TweenAlpha>();
		tweens.AddRange(this.mainPanel.gameObject.GetComponents<TweenAlpha>());
		tweens.ForEach((TweenAlpha tw) => {
			Destroy(tw);
		});
	}
}
