/*
 * Plays the redecoration result in stages: a grade sprite, a grade annotation and a candy bonus.
 * Show reads the grade from Managers.Game and credits the bonus to the candy watches. It then
 * hides the grade, annotation and bonus panels, drops the bottom buttons and fades the rest in.
 * The main fade's callback IsShown tweens the three panels, and their finish callbacks play the
 * grade sounds and slide the buttons back up. Hide fades everything out, and IsHidden deactivates
 * the panel and calls hideAnimationFinished.
 */
using UnityEngine;

public class RedecorationScreen: MonoBehaviour
{
	public delegate void HideAnimationFinished();
	
	public UIPanel mainPanel;
	
	public UITexture polaroidBefore;
	public UITexture polaroidAfter;
	
	public UIFilledSprite gradeImage;
	public UILabel bonusValueLabel;
	public UILabel annotationLabel;
	
	public UIPanel annotationPanel;
	public UIPanel gradePanel;
	public UIPanel bonusPanel;
	
	
	public AudioClip showSound;
	public AudioClip gradeAppearanceSound;
	public AudioClip gradeRewardSoundBad;
	public AudioClip gradeRewardSoundAverage;
	public AudioClip gradeRewardSoundGood;
	
	public GameObject bottomButtonsPanel;
	
	public HideAnimationFinished hideAnimationFinished;

	/// <summary>
	/// Grade read in Show; AnnotationShown uses it to pick the reward sound.
	/// </summary>
	private RedecorationGrade grade;
	
	/// <summary>
	/// Callback of the main fade. It starts the tweens of the three panels that Show kept at alpha
	/// 0. Handlers are set, not added, so a later Show does not repeat them.
	/// </summary>
	public void IsShown(UITweener tweener)
	{
		gradePanel.GetComponent<TweenScale>().Reset();
		gradePanel.GetComponent<TweenScale>().enabled = true;
		gradePanel.GetComponent<TweenScale>().onFinished = GradeShown;
		gradePanel.GetComponent<TweenAlpha>().Reset();
		gradePanel.GetComponent<TweenAlpha>().enabled = true;
		
		annotationPanel.GetComponent<TweenScale>().Reset();
		annotationPanel.GetComponent<TweenScale>().enabled = true;
		annotationPanel.GetComponent<TweenScale>().onFinished = AnnotationShown;
		annotationPanel.GetComponent<TweenAlpha>().Reset();
		annotationPanel.GetComponent<TweenAlpha>().enabled = true;
		
		bonusPanel.GetComponent<TweenScale>().Reset();
		bonusPanel.GetComponent<TweenScale>().enabled = true;
		bonusPanel.GetComponent<TweenAlpha>().Reset();
		bonusPanel.GetComponent<TweenAlpha>().enabled = true;
		bonusPanel.GetComponent<TweenAlpha>().onFinished = ShowButtons;

		// Destroys the first TweenAlpha found on this screen's own GameObject once the fade-in has
		// handed over to the panel tweens.
		Destroy(gameObject.GetComponent<TweenAlpha>());
	}
	
	public void AnnotationShown(UITweener tweener)
	{
		// A and B play the good sound, C and D the average one, and E and F the bad one; any other
		// grade plays nothing.
		switch (grade)
		{
			case RedecorationGrade.REDECORATION_GRADE_A:
			case RedecorationGrade.REDECORATION_GRADE_B:
				Managers.Sound.PlaySound(gradeRewardSoundGood);
				break;
			case RedecorationGrade.REDECORATION_GRADE_C:
			case RedecorationGrade.REDECORATION_GRADE_D:
				Managers.Sound.PlaySound(gradeRewardSoundAverage);
				break;
			case RedecorationGrade.REDECORATION_GRADE_E:
			case RedecorationGrade.REDECORATION_GRADE_F:
				Managers.Sound.PlaySound(gradeRewardSoundBad);
				break;
		}
	}
	
	public void GradeShown(UITweener tweener)
	{
		Managers.Sound.PlaySound(gradeAppearanceSound);
	}
	
	public void TweenFinished(UITweener tweener)
	{
		Destroy(tweener);
	}
	
	public void AddFadeIn(GameObject gameObject, UITweener.OnFinished del)
	{
		// Each call adds a new TweenAlpha component rather than reusing one; TweenFinished is
		// passed where the tween only needs removing when it ends.
		TweenAlpha tween = gameObject.AddComponent<TweenAlpha>();
		tween.enabled = true;
		tween.from = 0;
		tween.to = 1;
		tween.duration = 0.3f;
		tween.onFinished += del;
	}
	
	public void ShowButtons(UITweener tweener)
	{
		// Starts from the current position, so it pairs with HideButtons: a panel at y = -200
		// drops to -340 in Show and tweens back to -200 here.
		var targetPos = bottomButtonsPanel.transform.localPosition;
		targetPos.y += 140;
		var tween = bottomButtonsPanel.AddComponent<TweenPosition>();
		tween.from = bottomButtonsPanel.transform.localPosition;
		tween.to = targetPos;
		tween.method = UITweener.Method.EaseIn;
		tween.duration = 0.3f;
		tween.onFinished += TweenFinished;
	}
	
	public void HideButtons()
	{
		// Moves at once, with no tween, so the buttons are already out of place when the fade-in
		// starts.
		var targetPos = bottomButtonsPanel.transform.localPosition;
		targetPos.y -= 140;
		bottomButtonsPanel.transform.localPosition = targetPos;
	}
	
	public void Show()
	{
		// Re-arms ContinuePressed for this showing.
		Managers.Game.ContinueButtonActivated = false;
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.REDECORATED_A_ROOM, 1);
		annotationPanel.alpha = 0;
		gradePanel.alpha = 0;
		bonusPanel.alpha = 0;
		HideButtons();
		AddFadeIn(mainPanel.gameObject, IsShown);
		// GetComponentsInChildren also returns mainPanel's own UIPanel, so mainPanel gets a second
		// fade whose end only destroys that tween. The three staged panels are skipped because
		// IsShown animates them.
		UIPanel[] panels = mainPanel.gameObject.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel panel in panels)
		{
			if (panel == annotationPanel || panel == gradePanel || panel == bonusPanel)
				continue;
			
			AddFadeIn(panel.gameObject, TweenFinished);
		}
		
		Managers.Sound.PlaySound(showSound);

		grade = Managers.Game.GetRedecorationGrade();
		// The multiplier is cast to int before multiplying. A grade bonus of 30 gives 30 with a
		// multiplier of 1.5 and 60 with 2.0.
		int bonus = Managers.Game.GetRedecorationGradeBonus(grade) * (int)Managers.CandiesMultiplier();
		gradeImage.spriteName = Managers.Game.GetRedecorationGradeSprite(grade);
		bonusValueLabel.text = "+ " + bonus;
		annotationLabel.text = Managers.Game.GetRedecorationGradeAnnotation(grade);

		// The bonus is credited as soon as Show runs, before any animation plays.
		Managers.GameWatches.incrementWatch (GameWatches.GameWatch.CURRENT_CANDIES, bonus);
		Managers.GameWatches.incrementWatch (GameWatches.GameWatch.CANDY_COLLECTED, bonus);
		Managers.GameWatches.incrementWatch (GameWatches.GameWatch.CANDIES_COLLECTED_IN_LAST_RUN, bonus);
	}
	
	public void IsHidden(UITweener tweener)
	{
		Destroy(gameObject.GetComponent<TweenAlpha>());
		mainPanel.gameObject.SetActive(false);
		
		if(hideAnimationFinished != null)
		{
			hideAnimationFinished();
		}
	}
	
	public void AddFadeOut(GameObject gameObject, UITweener.OnFinished del)
	{
		TweenAlpha tween = gameObject.AddComponent<TweenAlpha>();
		tween.enabled = true;
		tween.from = 1;
		tween.to = 0;
		tween.duration = 0.3f;
		tween.onFinished += del;
	}
	
	public void Hide()
	{
		// Every panel under mainPanel, mainPanel included, gets its own 0.3 second fade-out, and
		// only the main one's finish runs IsHidden.
		AddFadeOut(mainPanel.gameObject, IsHidden);
		UIPanel[] panels = mainPanel.gameObject.GetComponentsInChildren<UIPanel>();
		
		foreach (UIPanel panel in panels)
		{
			AddFadeOut(panel.gameObject, TweenFinished);
		}
	}
	
	public void ContinuePressed()
	{
		// Repeated presses are ignored until the next Show clears the flag.
		if (Managers.Game.ContinueButtonActivated)
			return;
		Managers.Game.ContinueButtonActivated = true;
		Managers.Game.SetState(typeof(LevelTransitionState));
	}
	
	private void Update()
	{
		if(Managers.Controls.padControlStatus)
		{
			// Pad button 14 clicks the first SeltaVioButton under the bottom panel, on every
			// frame it is held.
			if(Input.GetKey("joystick button 14"))
			{
				if(bottomButtonsPanel.gameObject.GetComponentInChildren<SeltaVioButton>())
				bottomButtonsPanel.gameObject.GetComponentInChildren<SeltaVioButton>().ClickButton(true);
			}
		}
	}
	
}
