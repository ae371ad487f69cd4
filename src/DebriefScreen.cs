/*
 * Runs the end-of-run debrief screen. Show builds a new mission panel, picks the catcher picture
 * and a random caption, moves the panels one screen width to the right and starts a chain of
 * tweens. The caught label slides up and then calls SlideMissionsIn, which slides the mission
 * panel in. SlideToDebrief slides the mission panel out, and when it finishes SlideDebriefPanelIn
 * brings in the second panel with the candies, the score and a shop offer. When the score
 * highlight finishes, HighlightDone checks the headstart unlocks. Each frame, Update drives a
 * gamepad cursor, counts up the candies shown and updates the shop badge. Replay and GoToMainMenu
 * slide the second panel out and then reset the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebriefScreen : MonoBehaviour {
	public GameObject missionPanelPrefab;
	private MissionScreen2 missionScreen;
	public UIPanel debriefMainPanel;
	public UIPanel tweenedPanel;
	public UILabel caughtLabel;
	public UIPanel part2;
	public UITiledSprite dottedLines;
	public UIPanel continueAnchorPanel;
	public UISprite loosePicture;
	public UILabel loosePictureSubtitle;
	/// <summary>
	/// Maps each catcher to its sprite name and three captions. It is rebuilt on every Show, and
	/// Show picks captions 0 to 2, so each list needs at least three.
	/// </summary>
	public Dictionary<CatcherType,KeyValuePair<string,List<string>>> loosePictureDict;
	public UILabel runTime;
	public UILabel candiesLabel;
	/// <summary>
	/// Candy count shown in candiesLabel. While the candies panel is animating, it trails the saved
	/// total by the amount the panel still has to count up.
	/// </summary>
	int currentDisplayedCandiesCount;
	public UIPanel bottomRightPanel;
	public UIPanel gameCenterPanel;
	public UIPanel previewPanel;
	public CandiesPanel candiesPanel;
	public Bill score;
	/// <summary>
	/// Product offered in the bottom-right panel. ShowProduct sets it, it is empty when nothing can
	/// be bought, and Purchase does nothing in that case.
	/// </summary>
	string productIdToPurchase;
	/// <summary>
	/// Preview model for that product. ShowProduct destroys and replaces it on each call.
	/// </summary>
	GameObject previewObject;
	public MissionButton continueButton;
	/// <summary>
	/// Makes the shop badge recount happen only once per Show, after the candies animation ends.
	/// </summary>
	bool shopChecked;
	/// <summary>
	/// currentTime adds up seconds once the candies are done. Every timeToShake seconds the
	/// game-center button shakes for shakeDuration seconds.
	/// </summary>
	float currentTime = 0f;
	float timeToShake = 3f;
	float shakeDuration = 1f;
	public UnlockScreen unlockScreen;
	public AudioClip slideMissionsInSound;
	public AudioClip scoreSound;
	public UILabel shopBadge;
	public UIPanel shopBadgePanel;
	public HighScoreStamp highscoreStamp;

	/// <summary>
	/// Show assigns this to score.highlightDone. It shows the stamp when this run's total equals
	/// the stored MAX_SCORE watch, then always goes on to the headstart checks.
	/// </summary>
	void HighlightDone() {
		Managers.Sound.PlaySound(scoreSound);
		if (Managers.Game.totalScore == Managers.GameWatches.getWatch(GameWatches.GameWatch.MAX_SCORE, true)) {
			highscoreStamp.Show();
		}
		CheckMaxScore();
	}

	void ProgressFinished() {
		continueButton.isEnabled = true;
	}

	bool maxScoreChecked = false;
	/// <summary>
	/// Unlocks the first headstart only when all three hold: it is still locked, tier 0 has a
	/// nonzero maxScore, and the best score reaches tier 0's maxScore times the player level
	/// recorded at the previous check (at least 1). For example, a tier max of 5000 at a recorded
	/// level of 3 needs a best score of 15000. If any test fails, it goes straight to the
	/// second-headstart check instead.
	/// </summary>
	void CheckMaxScore() {
		maxScoreChecked = true;
		long maxScore = (long)Managers.GameWatches.getWatch(GameWatches.GameWatch.MAX_SCORE, true);
		if (Managers.GameWatches.getWatch(GameWatches.GameWatch.HEADSTART1_UNLOCKED, true) == 0.0f && 
		    Managers.LevelGeneration.tiers[0].maxScore != 0 &&
		    maxScore >= Managers.LevelGeneration.tiers[0].maxScore*Mathf.Max(Managers.GameWatches.getWatch(GameWatches.GameWatch.PLAYER_LEVEL_START, true),1f)) {
			Managers.GameWatches.setWatchValue(GameWatches.GameWatch.HEADSTART1_UNLOCKED, 1f);
			// Save it off
			Managers.GameWatches.SaveWatches();
			// trigger sequence
			unlockScreen.ShowHeadstart(0);
			// Subscribes only when the event has no handler yet, so UnlockedScreenClosed is not
			// added twice from here. Closing the unlock screen then leads on to
			// CheckSuperHeadstart.
			if (unlockScreen.screenClosed == null) {
				unlockScreen.screenClosed += UnlockedScreenClosed;
			}
		}
		else {
			CheckSuperHeadstart();
		}
		// Recorded after both checks, so the next first-headstart test uses the level from this
		// debrief.
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.PLAYER_LEVEL_START, Managers.MissionManager.PlayerLevel);
	}

	/// <summary>
	/// Same test for the second headstart, against tier 1. Here the threshold uses the current
	/// player level with no floor of 1: a tier max of 8000 at level 2 needs a best of 16000. The
	/// handler is attached before the screen is shown.
	/// </summary>
	void CheckSuperHeadstart() {
		long maxScore = (long)Managers.GameWatches.getWatch(GameWatches.GameWatch.MAX_SCORE, true);
		if (Managers.GameWatches.getWatch(GameWatches.GameWatch.HEADSTART2_UNLOCKED, true) == 0.0f && 
		    Managers.LevelGeneration.tiers[1].maxScore != 0 &&
		    maxScore >= Managers.LevelGeneration.tiers[1].maxScore*Managers.MissionManager.PlayerLevel) {
			Managers.GameWatches.setWatchValue(GameWatches.GameWatch.HEADSTART2_UNLOCKED, 1f);
			// Save it off
			Managers.GameWatches.SaveWatches();
			// trigger sequence
			if (unlockScreen.screenClosed == null) {
				unlockScreen.screenClosed += UnlockedScreenClosed;
			}

			unlockScreen.ShowHeadstart(1);
		}
	}

	/// <summary>
	/// Runs when the unlock screen closes, so the first headstart screen can be followed by the
	/// second one.
	/// </summary>
	void UnlockedScreenClosed () {
		CheckSuperHeadstart();
	}
	/// <summary>
	/// Edge latch for gamepad input. Any action clears it, and it is set again only once buttons 4,
	/// 5, 6, 7, 13 and 14 are all released, so a held button acts just once.
	/// </summary>
	bool canSwitchPad = false;
	/// <summary>
	/// Whether the cursor is shown on the mission stage. It follows whether padButtons[1] is
	/// enabled.
	/// </summary>
	bool padCursorActivated = false;
	public GameObject [] padButtonsPart2;
	/// <summary>
	/// One index shared by both stages: into padButtons on the mission stage and into
	/// padButtonsPart2 on the second stage. SlideDebriefPanelIn resets it to 0.
	/// </summary>
	int padCurrentCursorIndex = 0;
	public GameObject padCursor;
	/// <summary>
	/// The continue button at index 0, then the mission screen's skip buttons. Show refills it.
	/// </summary>
	List<MissionButton> padButtons = new List<MissionButton> ();

	/// <summary>
	/// Moves the gamepad cursor and presses the selected button, once per press. It works on
	/// padButtonsPart2 while part2 is active, and on padButtons otherwise. Button 14 presses;
	/// buttons 5 and 6 move forward; buttons 4 and 7 move back; both directions wrap around.
	/// </summary>
	void UpdatePad() {
		// When pad control is off, there is no cursor, or a popup owns the controls, the latch is
		// cleared. A button still held when control returns therefore does not fire.
		if (!Managers.Controls.padControlStatus || padCursor == null || Managers.Controls.padPopUpControls)
		{
			canSwitchPad = false;
			return;
		}
		

		if (!canSwitchPad && !Input.GetKey ("joystick button 4") && !Input.GetKey ("joystick button 6")
		    && !Input.GetKey ("joystick button 5") && !Input.GetKey ("joystick button 7") 
		    && !Input.GetKey ("joystick button 14") && !Input.GetKey ("joystick button 13"))
		{
			canSwitchPad = true;
		}

		if (!canSwitchPad)
			return;

		if (part2.gameObject.activeInHierarchy)
		{
			//pop up Unlock screen
			if (unlockScreen.isShown)
			{
				// While the unlock popup is shown, the cursor is hidden and only button 14 works.
				// It closes the popup and shows the cursor again.
				if (padCursor.gameObject.activeInHierarchy)
					padCursor.SetActive (false);
				if (Input.GetKey ("joystick button 14") )
				{
					canSwitchPad = false;
					unlockScreen.Hide ();
					padCursor.SetActive (true);		
				}
				return;
			}



			if (Input.GetKey ("joystick button 14") ) 
			{
				canSwitchPad = false;
				// Tries each known button component on the selected entry in turn, and the first
				// one found gets a pad click. Passing true makes ToTheShop skip its own
				// held-button check.
				if (padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<SeltaVioButton>())
					padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<SeltaVioButton>().ClickButton(true);
				else if (padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<ToTheShop>())
					padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<ToTheShop>().ClickButton(true);
				else if (padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<ToYourRoom>())
					padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<ToYourRoom>().ClickButton(true);
				else if (padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<SeltaVioShopButton>())
					padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<SeltaVioShopButton>().ClickButton(true);
				return;
			}

			else if (Input.GetKey ("joystick button 6") || Input.GetKey ("joystick button 5") ) 
			{
				canSwitchPad = false;
				// Example with three entries: moving forward from 2 goes to 0, and moving back
				// from 0 goes to 2.
				padCurrentCursorIndex++;
				if (padCurrentCursorIndex >= padButtonsPart2.Length)
				{
					padCurrentCursorIndex = 0;
				}
			}
			else if (Input.GetKey ("joystick button 4") || Input.GetKey ("joystick button 7") ) 
			{
				canSwitchPad = false;
				padCurrentCursorIndex--;
				if (padCurrentCursorIndex <0)
				{
					padCurrentCursorIndex = padButtonsPart2.Length-1;
				}
			}
			
			// Every entry needs a PadAnchor child, because the cursor is placed on it every frame.
			padCursor.gameObject.transform.position = padButtonsPart2[padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
		}
		else
		{
			//pop up Unlock screen
			if (missionScreen.unlockScreen.isShown)
			{
				// Mission stage: the cursor is hidden while the mission screen's unlock popup is
				// shown.
				padCursor.gameObject.SetActive (false);
				padCursorActivated = false;
			}
			else if (padCursorActivated != padButtons[1].isEnabled)
			{
				// Flips the cursor whenever padButtons[1]'s enabled state differs from the stored
				// flag, so the cursor appears once the first skip button becomes usable. This
				// needs at least one skip button.
				padCursor.gameObject.SetActive (!padCursorActivated);
				padCursorActivated = !padCursorActivated;		
			}

			if (Input.GetKey ("joystick button 14") ) 
			{
				canSwitchPad = false;

				// Button 14 closes the popup if it is shown. Otherwise, a disabled selection
				// passes the press to the mission screen, and an enabled one is pressed directly.
				if (missionScreen.unlockScreen.isShown)
					missionScreen.unlockScreen.Hide ();
				else if (!padButtons[padCurrentCursorIndex].isEnabled)
					missionScreen.OnPress ();
					else
						padButtons[padCurrentCursorIndex].OnPress (true);
				return;
			}
			else if (Input.GetKey ("joystick button 6") || Input.GetKey ("joystick button 5") ) 
			{
				// While the selected button is disabled, moving is refused and the latch stays
				// set. The cursor cannot leave that button until it becomes enabled.
				if (padButtons[padCurrentCursorIndex].isEnabled)
				{
					canSwitchPad = false;
					padCurrentCursorIndex++;
					if (padCurrentCursorIndex >= padButtons.Count)
					{
						padCurrentCursorIndex = 0;
					}
				}
			}
			else if (Input.GetKey ("joystick button 4") || Input.GetKey ("joystick button 7") ) 
			{
				if (padButtons[padCurrentCursorIndex].isEnabled)
				{
					canSwitchPad = false;
					padCurrentCursorIndex--;
					if (padCurrentCursorIndex <0)
					{
						padCurrentCursorIndex = padButtons.Count-1;
					}
				}
			}
			
			padCursor.gameObject.transform.position = padButtons[padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;

		}

	}

	void Update() {
		// Keeps the cursor's visibility in step with pad control before input is handled.
		if (padCursor!=null && padCursor.gameObject.activeInHierarchy && !Managers.Controls.padControlStatus)
			padCursor.SetActive (false);
		else if (padCursor!=null && !padCursor.gameObject.activeInHierarchy && Managers.Controls.padControlStatus)
			padCursor.SetActive (true);
		
		UpdatePad();
		
		// After the candies animation, the label shows the full saved count. Before that, it shows
		// the total minus what is still pending: 120 saved with 30 pending shows 90.
		if (candiesPanel.AnimationDone()) {
			currentDisplayedCandiesCount = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true);
			if (!shopChecked) {
				shopChecked = true;
				// Recounts the buyable products once. The badge text changes and pulses only when
				// the count differs from the affordableItems value that Show displayed.
				Managers.TAM.ComputeBuyableProductNumber();
				if (Managers.TAM.buyableProductNumber != Managers.Game.affordableItems) {
					shopBadge.text = Managers.TAM.buyableProductNumber.ToString();
					TweenScale tween = shopBadgePanel.GetComponent<TweenScale>();
					tween.enabled = true;
					tween.Reset();
					tween.Play(true);
				}
			}
			currentTime += Time.deltaTime;
			// With timeToShake at 3, the button shakes every three seconds once the animation is
			// done.
			if (currentTime>= timeToShake) {
				ShakeGameCenterButton();
				currentTime = 0;
			}
		}
		else {
			currentDisplayedCandiesCount = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES, true) - candiesPanel.CandiesToDisplay() ;
		}
		RefreshCandies();
	}

	void RefreshCandies() {
		candiesLabel.text = string.Format("{0}",currentDisplayedCandiesCount);
	}

	/// <summary>
	/// Shakes the first UIButton under the game-center panel by 10 on z. Does nothing if there is
	/// no such button.
	/// </summary>
	void ShakeGameCenterButton () {
		if (gameCenterPanel.GetComponentInChildren<UIButton>() != null) {
			iTween.ShakeRotation(gameCenterPanel.GetComponentInChildren<UIButton>().gameObject, new Vector3(0,0,10), shakeDuration);
		}
	
	}

	/// <summary>
	/// Adds ShowProduct to the purchase event, so a finished purchase brings up a new offer. Each
	/// call adds another handler, so it must be paired with UnSubscribeShop or ResetElements.
	/// </summary>
	public void SubscribeShop() {
		Managers.TAM.purchaseComplete += ShowProduct;
	}

	public void UnSubscribeShop() {
		Managers.TAM.purchaseComplete -= ShowProduct;
	}

	/// <summary>
	/// Builds the screen for one run; padButtons is filled again here, so each Show starts it afresh.
	/// </summary>
	public void Show() {


		// A new mission panel is created on each Show and placed under tweenedPanel.
		GameObject obj = Instantiate(missionPanelPrefab) as GameObject;
		missionScreen = obj.GetComponentInChildren<MissionScreen2>();
		missionScreen.transform.parent = tweenedPanel.transform;
		missionScreen.transform.localPosition = new Vector3(0,11,0);

		missionScreen.progressFinished += ProgressFinished;
		missionScreen.UpdateUnlockPosition ();

		// Continue stays disabled until the mission screen raises progressFinished, which calls
		// ProgressFinished.
		continueButton.isEnabled = false;
		
		// calculate right panel

		loosePictureDict = new Dictionary<CatcherType, KeyValuePair<string, List<string>>>();
		// dad
		List<string> subtitles = new List<string>();
		subtitles.Add("Off to school you go now!");
		subtitles.Add("I know you like school");
		subtitles.Add("No more escape, school time!");

		loosePictureDict[CatcherType.Dad] = new KeyValuePair<string, List<string>>("menu_lose_father",subtitles);

		// mom
		subtitles = new List<string>();
		subtitles.Add("As easy as a pie");
		subtitles.Add("You're grounded!");
		subtitles.Add("It's time to go to school!");
	
		loosePictureDict[CatcherType.Mom] = new KeyValuePair<string, List<string>>("menu_lose_mother",subtitles);

		// brother
		subtitles = new List<string>();
		subtitles.Add("School bus is here little bro");
		subtitles.Add("You think you can escape?");
		subtitles.Add("Gotcha! Now, go to school!");
		
		loosePictureDict[CatcherType.Brother] = new KeyValuePair<string, List<string>>("menu_lose_brother",subtitles);

		// sister
		subtitles = new List<string>();
		subtitles.Add("It's over little brat");
		subtitles.Add("Nobody can escape me");
		subtitles.Add("Bad hair day for you???");
		
		loosePictureDict[CatcherType.Sister] = new KeyValuePair<string, List<string>>("menu_lose_sister",subtitles);

		// papy
		subtitles = new List<string>();
		subtitles.Add("No way to escape school");
		subtitles.Add("Just in time for school!");
		subtitles.Add("Fool me no more");
		
		loosePictureDict[CatcherType.Papy] = new KeyValuePair<string, List<string>>("menu_lose_grand_father",subtitles);

		// granny
		subtitles = new List<string>();
		subtitles.Add("I can hear the bus arriving!");
		subtitles.Add("Just smile, it's school time");
		subtitles.Add("Enough is enough kid!");		
		
		loosePictureDict[CatcherType.Granny] = new KeyValuePair<string, List<string>>("menu_lose_grand_mother",subtitles);

		// swat
		subtitles = new List<string>();
		subtitles.Add("Target ready for school bus!");
		subtitles.Add("Code school activated, sir!");
		subtitles.Add("Target caught!");		
		
		loosePictureDict[CatcherType.Swat] = new KeyValuePair<string, List<string>>("menu_loose_swat",subtitles);

		// The score highlight ends in HighlightDone, which leads on to the headstart checks.
		score.highlightDone = HighlightDone;


		SubscribeShop();
		Managers.TAM.ComputeBuyableProductNumber();
		
		debriefMainPanel.gameObject.SetActive(true);
		dottedLines.gameObject.SetActive(true);

		


		CatcherType type = Managers.Game.catcherType; 
		loosePicture.spriteName = loosePictureDict[type].Key;
		// Random.Range with ints leaves out the maximum, so this picks caption 0, 1 or 2. A
		// catcher type missing from the dictionary would throw here.
		loosePictureSubtitle.text = loosePictureDict[type].Value[Random.Range(0,3)] ;
		
		// The badge starts at the stored affordable count with its pulse off. Update pulses it
		// only if the recount differs.
		shopBadge.text = Managers.Game.affordableItems.ToString();
		TweenScale tweenShopBadge = shopBadgePanel.GetComponent<TweenScale>();
		tweenShopBadge.enabled = false;

		runTime.text = Utils.FormatTime(Managers.GameWatches.getWatch(GameWatches.GameWatch.IN_GAME_TIME, false));
		

		// Clearing the stamp and the shop check lets each run show them again.
		highscoreStamp.Hide();
		shopChecked = false;

		// move panels on the right hand of the screen
		tweenedPanel.transform.localPosition = new Vector3(tweenedPanel.transform.localPosition.x +Screen.width,tweenedPanel.transform.localPosition.y,tweenedPanel.transform.localPosition.z);
		// Both panels start one screen width to the right, so their slide-in tweens bring them on
		// screen.
		part2.transform.localPosition = new Vector3(part2.transform.localPosition.x +Screen.width,part2.transform.localPosition.y,part2.transform.localPosition.z);
		
		// slide caught panel contents in
		AnimateCaughtLabel();

		// Rebuilt each time because the skip buttons belong to the newly created mission screen.
		padButtons.Clear ();
		padButtons.Add (continueButton);

		foreach (MissionButton button in missionScreen.skipButtons)
		{
			padButtons.Add (button);
		}
		
		// padCurrentCursorIndex keeps its last value, one of the same number of entries.
		padCursor.gameObject.transform.position = padButtons[padCurrentCursorIndex].gameObject.GetComponentInChildren<PadAnchor>().gameObject.transform.position;
		// Hidden here. Update and UpdatePad show it while pad control is active.
		padCursor.gameObject.SetActive (false);


		// Rating every 30 minutes
		if (AppRating.canPrompForAppRating()) {
			int gameTime = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.IN_GAME_TIME, true);
			int gameTimeNextRating = (int)Managers.GameWatches.getWatch(GameWatches.GameWatch.GAME_TIME_NEXT_RATING, true);
			// Example: at a game time of 2000 with a threshold of 1800, the prompt shows and the
			// next threshold becomes 3600.
			if (gameTime >= gameTimeNextRating) {
				Managers.GameWatches.setWatchValue(GameWatches.GameWatch.GAME_TIME_NEXT_RATING,gameTimeNextRating+1800);
				
				AppRating.promptAppRating(Localization.instance.Get("APP_RATING_GAME_TIME"));
			}
		}

		// Sends this run's room, candies, pellet pickups and uses, and headshots as strings in one
		// tracking event.
		Dictionary<string, string> missionStatus = new Dictionary<string, string>();
		missionStatus["GAME_ROOM_REACHED"] = (Managers.Game.CurrentLevelIndex).ToString();
		missionStatus["GAME_CANDIES_COLLECTED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.CANDIES_COLLECTED_IN_LAST_RUN, false)).ToString();
		missionStatus["GAME_FREEZE_COLLECTED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_NITROGEN_HIT, false)).ToString();
		missionStatus["GAME_BOMBA_COLLECTED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_BOMBA_HIT, false)).ToString();
		missionStatus["GAME_PIGEON_COLLECTED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_PIGEON_HIT, false)).ToString();
		missionStatus["GAME_ACIDE_COLLECTED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_ANTIARMOR_HIT, false)).ToString();
		missionStatus["GAME_FREEZE_USED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_NITROGEN_USED, false)).ToString();
		missionStatus["GAME_BOMBA_USED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_BOMBA_USED, false)).ToString();
		missionStatus["GAME_ACIDE_USED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_ANTIARMOR_USED, false)).ToString();
		missionStatus["GAME_PIGEON_USED"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.PELLET_PIGEON_USED, false)).ToString();
		missionStatus["GAME_HEADSHOTS"] = (Managers.GameWatches.getWatch(GameWatches.GameWatch.HIT_ENNEMY_HEAD, false)).ToString();
		TrackingManager.SendEvent("GAME_RUN_ENDED", missionStatus);
	}

	/// <summary>
	/// Replaces the offer. It picks a random buyable product, then sets the price text, the promo
	/// look, the localized title and a preview under previewPanel. With an empty id, only the old
	/// preview is removed.
	/// </summary>
	public void ShowProduct() {
		// Destroy existing preview
		if (previewObject != null) {
			Destroy(previewObject);
		}
		productIdToPurchase = Managers.TAM.GetRandomPurchasableProduct();
		if (productIdToPurchase != string.Empty) {

			// Set the localisation for the text button
			SeltaVioShopButton button = bottomRightPanel.GetComponentInChildren<SeltaVioShopButton>();
			button.GetComponentInChildren<UILabel>().text = Managers.TAM.PriceTextForProduct(productIdToPurchase);
			// A product on promo turns the button yellow and shows its old price.
			if (Managers.TAM.ProductUnderPromo(productIdToPurchase)){
				button.color = SGButtonColor.Yellow;
				button.oldPriceString =  Managers.TAM.OldPriceTextForProduct(productIdToPurchase);
				button.Refresh();
			}

			// Set the localization to display the product name
			bottomRightPanel.GetComponentInChildren<UILocalize>().key = Managers.TAM.TitleForProduct(productIdToPurchase);
			bottomRightPanel.GetComponentInChildren<UILocalize>().Localize();
			// Load preview

			GameObject obj = ResourcesLoader.GetShopPreview(Managers.TAM.FullProductId(productIdToPurchase));
			if (obj != null) {
				// Keeps the preview's local position when it is reparented and divides its scale
				// by 160; for example, a scale of 160 becomes 1.
				Vector3 pos = obj.transform.localPosition;
				obj.transform.parent = previewPanel.transform;
				obj.transform.localPosition = pos;
				obj.transform.localScale = new Vector3(obj.transform.localScale.x/160.0f,
				                                       obj.transform.localScale.y/160.0f,
				                                       obj.transform.localScale.z/160.0f);
				obj.SetActive(true);
				previewObject = obj;

			}
		}
	}

	public void Purchase() {
		if (productIdToPurchase != string.Empty) {
			Managers.TAM.Purchase(productIdToPurchase);	
		}
	}

	/// <summary>
	/// First step of the slide chain. It raises the caught label by 272, and when done the tween
	/// calls SlideMissionsIn on this object by name, so that method must keep its name.
	/// </summary>
	private void AnimateCaughtLabel() {
		
		float height = 272.0f;
		SlideIn slideIn = caughtLabel.gameObject.GetComponent<SlideIn>();
		slideIn.from = Vector3.zero;
		slideIn.to = new Vector3(0,height,0);
		slideIn.callWhenFinished = "SlideMissionsIn";
		slideIn.eventReceiver = gameObject;
		slideIn.Reset();
		slideIn.enabled = true;
	}
	
	/// <summary>
	/// Shows the mission screen and slides tweenedPanel in from one screen width to the right. When
	/// done, the tween calls Progress on the mission screen by name.
	/// </summary>
	private void SlideMissionsIn() {
		
		Managers.Sound.PlaySound(slideMissionsInSound);
		
		missionScreen.Show();
		SlideIn slideIn = tweenedPanel.gameObject.GetComponent<SlideIn>();
		slideIn.from = new Vector3(Screen.width,0,0);
		slideIn.to = new Vector3(0,0,0);
		slideIn.callWhenFinished = "Progress";
		slideIn.eventReceiver = missionScreen.gameObject;
		slideIn.Reset();
		slideIn.enabled = true;
	}

	/// <summary>
	/// Slides a widget one screen width left from where it is now. Only a call with
	/// registerForEndEvent set runs SlideDebriefPanelIn at the end, so SlideToDebrief triggers it
	/// once.
	/// </summary>
	void SlideOut(MonoBehaviour widget, bool registerForEndEvent) {
			
			SlideOut slideOut = widget.gameObject.GetComponent<SlideOut>();
			slideOut.from = widget.transform.localPosition;
			slideOut.to = new Vector3(widget.transform.localPosition.x-Screen.width,
			                         widget.transform.localPosition.y,
			                         widget.transform.localPosition.z);

			if (registerForEndEvent) {
				slideOut.callWhenFinished = "SlideDebriefPanelIn";
				slideOut.eventReceiver = gameObject;
			}
			slideOut.Reset();
			slideOut.enabled = true;
	}
	void SlideToDebrief() {
	
		SlideOut(tweenedPanel,true);
		SlideOut(caughtLabel,false);
		missionScreen.Desactivate();
	}

	/// <summary>
	/// Last step of the slide chain. It tells the popup manager the run is over, shows part2 with
	/// the cursor on its first button, and restarts the candy count from zero. It then forces the
	/// score highlight, slides part2 one screen width left and fills in the shop offer.
	/// </summary>
	void SlideDebriefPanelIn() {
		Managers.ContextualPopupManager.RunFinished();
		part2.gameObject.SetActive(true);
		padCurrentCursorIndex = 0;
		candiesPanel.ForceStartValueToZero();
		score.ForceHighlightScore();

		SlideIn slideIn = part2.gameObject.GetComponent<SlideIn>();
		slideIn.from = part2.transform.localPosition;
		slideIn.to = new Vector3(part2.transform.localPosition.x-Screen.width,
		                         part2.transform.localPosition.y,
		                         part2.transform.localPosition.z);
		
		slideIn.Reset();
		slideIn.enabled = true;
		ShowProduct();
	}

	/// <summary>
	/// Undoes Show. It removes the purchase handler, hides the panels and re-enables the controlled
	/// camera. After SlideOutPart2, part2 sits one width left of where it started; moving it one
	/// width right puts it back, and Show's offset then moves it off screen again.
	/// </summary>
	void ResetElements() {
		Managers.TAM.purchaseComplete -= ShowProduct;
		dottedLines.gameObject.SetActive(false);
		part2.gameObject.SetActive(false);
		debriefMainPanel.gameObject.SetActive(false);
		tweenedPanel.transform.localPosition = new Vector3(Screen.width,0,0);
		part2.transform.localPosition = new Vector3(part2.transform.localPosition.x +Screen.width,part2.transform.localPosition.y,part2.transform.localPosition.z);
		Managers.Controls.controlledCamera.camera.enabled = true;
	}
	/// <summary>
	/// Both exits reset the debrief before the game manager restarts the level or returns to the
	/// menu.
	/// </summary>
	void DoReplay() {
		ResetElements();
		Managers.Game.LevelRestart();
	}

	void DoGoToMainMenu() {
		ResetElements();
		Managers.Game.ReturnToMenu();
	}

	/// <summary>
	/// Slides part2 one screen width left, then calls the named method on this object. Replay and
	/// GoToMainMenu pass the method that resets the screen and restarts the level or returns to the
	/// menu.
	/// </summary>
	private void SlideOutPart2(string functionToCall) {
		SlideOut slideOut = part2.gameObject.GetComponent<SlideOut>();
		slideOut.from = part2.transform.localPosition;
		slideOut.to = new Vector3(part2.transform.localPosition.x-Screen.width,
		                         part2.transform.localPosition.y,
		                         part2.transform.localPosition.z);
		slideOut.callWhenFinished = functionToCall;
		slideOut.eventReceiver = gameObject;
		slideOut.Reset();
		slideOut.enabled = true;
	}
	
	
	void Replay() {
		SlideOutPart2("DoReplay");
	}
	
	public void GoToMainMenu() {
		SlideOutPart2("DoGoToMainMenu");
	}
}
