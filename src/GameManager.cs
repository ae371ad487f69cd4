/*
 * Runs the game loop: it picks each room, loads it additively and configures it, tracks score and
 * play statistics, and switches between the child GameState components. A run begins with
 * StartRun, which after a short delay resets the per-run watches and waits for loadNextLevel and
 * InitLevel to flag the room as loaded before entering the transition state. Winning, losing,
 * restarting and buying a head start all pass through LevelFinished. After levelFinishedDuration,
 * Update saves the watches and switches to WinState or LoseState. loadNextLevel walks through
 * tiers, environments and rooms, placing randomly drawn redecoration rooms after each
 * environment's normal rooms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{

	public bool StartButtonActivated;

	/// <summary>
	/// Caches components on this same GameObject; DoStartRun calls into bonusInventory.
	/// </summary>
	void Awake( ) {
		bonusInventory = gameObject.GetComponent<BonusInventory>( );
		skinManager = gameObject.GetComponent<SkinManager>( );
	}

	void Start()
	{

		// Other managers are read in Start, which Unity runs after every Awake.
		controls = Managers.Controls;
		levelGeneration = Managers.LevelGeneration;
		polaroidCamera = Managers.PolaroidCamera;

		// Redecoration rooms start with this duration, and InitLevel shortens it after each one.
		redecorationDuration = levelGeneration.redecorationDurationStart;
		// Normally the menu room becomes both levelMenu and the current level, and the game enters
		// MenuState. With skipStart, an object named level that is already in the scene is used
		// directly and no state is set.
		if(!skipStart)
		{
		levelMenu = currentLevel = GameObject.Find("levelMenu");
		currentLevelComponent = currentLevel.GetComponent<Level>();
		addWall();
		
		SetState(typeof(MenuState));

		}
		else
		{
			currentLevel = GameObject.Find("level");
			currentLevelComponent = currentLevel.GetComponent<Level>();
		}
	}

	private void ResetScore()
	{
		totalScore = 0;
	}

	/// <summary>
	/// Puts progression back at tier 0, environment 0, room 0 and clears the score. firstLaunch
	/// makes the next loadNextLevel keep levelIdx at 0 instead of incrementing it. levelWon true is
	/// only a default until the next finish overwrites it.
	/// </summary>
	public void Reset()
	{
		redecorationMode = false;
		redecorationDuration = levelGeneration.redecorationDurationStart;

		tierIdx = 0;
		environmentIndex = 0;
		levelIdx = 0;
		sequencerFileIndex = -1;


	
		currentLevelIdx = 0;



		levelWon = true;
		firstLaunch = true;


		ResetScore();
	}

	/// <summary>
	/// Polls once per frame until InitLevel sets levelLoaded. It then snapshots the candy count so
	/// a give-up can restore it, and starts the forward translation transition.
	/// </summary>
	IEnumerator StartLevelWhenLoaded() {
		// Attend que le niveau soit totalement chargé pour commencer à jouer.
		while (!levelLoaded) {
			yield return null;
		}
		candiesCountAtStart = (int) Managers.GameWatches.getWatch(GameWatches.GameWatch.CURRENT_CANDIES);
		Managers.Game.gameObject.GetComponentInChildren<LevelTransitionState>().currentTransitionType = LevelTransitionType.TRANSITION_TRANSLATION;
		Managers.Game.SetState(typeof(LevelTransitionState));
	}

	/// <summary>
	/// The snapshot already excludes any head-start price, and it includes values added through
	/// addToCandiesCountAtStart.
	/// </summary>
	public void ResetCandiesCountAfterGiveUp() {
		Managers.GameWatches.setWatchValue (GameWatches.GameWatch.CURRENT_CANDIES, candiesCountAtStart);
	}

	/// <summary>
	/// Resets progression, stops every character and sends the backward transition toward the menu
	/// room. The loop walks a copy of the character list, so it is unaffected if StopAction changes
	/// the level's list.
	/// </summary>
	public void ReturnToMenu() 
	{
		Reset();
		// Stop des toyzers
		foreach (GameObject toyzerObj in new List<GameObject>(Managers.Game.currentLevelComponent.characters))
		{
			Behavior toyzer = toyzerObj.GetComponent<Behavior>();
			toyzer.StopAction();
		}
		Managers.Controls.toyzer.ResetToyzerCount();
		
		nextLevel = levelMenu;
		Managers.Game.gameObject.GetComponentInChildren<LevelTransitionState>().currentTransitionType = LevelTransitionType.TRANSITION_TRANSLATION_BACK;
		Managers.Game.SetState(typeof(LevelTransitionState));

	
	}

	/// <summary>
	/// The logo hides at once, and the run itself starts 0.4 s later through BlockWait.
	/// </summary>
	public void StartRun()
	{
		Managers.MainMenuHUD().HideLogo();
		StartCoroutine(BlockWait());
	}

	IEnumerator BlockWait()
	{
		yield return new WaitForSeconds(0.4f);
		DoStartRun();
	}

	/// <summary>
	/// Updates the per-run statistics, counting a game started with zero batteries separately. It
	/// resets controls, missions, watches, bonuses and combo, then leaves StartLevelWhenLoaded
	/// waiting until InitLevel sets levelLoaded.
	/// </summary>
	private void DoStartRun()
	{
		Managers.TAM.ComputeBuyableProductNumber();
		affordableItems = Managers.TAM.buyableProductNumber;

		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.GAMES_PLAYED, 1f);

		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.CANDIES_COLLECTED_IN_LAST_RUN, 0f);
		Managers.GameWatches.setWatchValue(GameWatches.GameWatch.BATTERIES_COLLECTED_IN_LAST_RUN, 0f);
		if ( ((int) Managers.GameWatches.getWatch(GameWatches.GameWatch.BATTERY_COUNT)) <= 0 ) {
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.GAMES_PLAYED_WITHOUT_BATTERY, 1f);
		}
		Managers.Controls.StartRun();
		Managers.MissionManager.StartRun();
		Managers.GameWatches.StartRun();
		bonusInventory.StartRun();
		Managers.ScoreComboManager.Reset();

		StartCoroutine( StartLevelWhenLoaded( ) );
	}

	void performTransition(bool won)
	{
		
	}

	/// <summary>
	/// Destroys any played room but never the menu, then resets progression and starts loading the
	/// first room while the menu stays current. The rating prompt fires when games played reaches
	/// the stored threshold, which then moves 10 games further. Example: 12 played against a
	/// threshold of 10 prompts and stores 20.
	/// </summary>
	public void MenuStart()
	{

		if(currentLevel && currentLevel != levelMenu)
			Destroy(currentLevel);

		if (AppRating.canPrompForAppRating ()) {
			int gamesPlayed = (int) Managers.GameWatches.getWatch (GameWatches.GameWatch.GAMES_PLAYED);
			int gamesPlayedNextRating = (int) Managers.GameWatches.getWatch (GameWatches.GameWatch.GAMES_PLAYED_NEXT_RATING);
			if (gamesPlayed >= gamesPlayedNextRating) {
				Managers.GameWatches.setWatchValue (GameWatches.GameWatch.GAMES_PLAYED_NEXT_RATING, gamesPlayedNextRating + 10);
				AppRating.promptAppRating (Localization.instance.Get("APP_RATING_GAMES_PLAYED"));
			}
		}

		Reset();
		StartCoroutine("loadNextLevel");
		currentLevel = levelMenu;
		currentLevelComponent = currentLevel.GetComponent<Level>();
	}

	public void DeactivateMenu()
	{
		//Close door
		Door porte = GameObject.Find( "menu_portes").GetComponent<Door>();
		porte.CloseNotAnimated();
		// Called through Managers.Game, which assumes the current level is still the menu room at
		// this point.
		Managers.Game.currentLevelComponent.ResetMainMenu();

		levelMenu.SetActive(false);
	}

	public void ActivateMenu()
	{
		levelMenu.SetActive(true);
	}

	/// <summary>
	/// Swaps the room prepared by InitLevel in as the current level and destroys the previous room
	/// unless it is the menu. nextLevel is then cleared so it only ever refers to a room waiting to
	/// be entered.
	/// </summary>
	public void LevelStart()
	{
		
		if(!skipStart)
		{
			//Destroy current level...
			if(currentLevel && currentLevel != levelMenu)
				Destroy(currentLevel);
			
			currentLevel = nextLevel;
			
			currentLevelComponent = currentLevel.GetComponent<Level>();
			
			nextLevel = null;
		}
		else
		{
		
			currentLevel = GameObject.Find("level");
			currentLevelComponent = currentLevel.GetComponent<Level>();
		
		}


		waitingForFinish = false;

		currentLevelComponent.OnActivate();
	}

	public void LevelStop()
	{
		currentLevelComponent.OnDeactivate();
	}

	/// <summary>
	/// How a room ended; LevelFinished derives the win flag and the wait time from it.
	/// </summary>
	protected enum LevelFinishedKind
	{
		LevelWon,
		LevelLost,
		LevelRestarted,
		LevelSkippedByHeadStart
	}

	/// <summary>
	/// Shared end-of-room path: it stops every character, disables controls and arms the Update
	/// timer.
	/// </summary>
	protected void LevelFinished(LevelFinishedKind kind)
	{
	
		// Stop des toyzers
		foreach (GameObject toyzerObj in new List<GameObject>(Managers.Game.currentLevelComponent.characters))
		{
			Behavior toyzer = toyzerObj.GetComponent<Behavior>();
			toyzer.StopAction();
		}

		currentLevelComponent.LevelFinished();

		DisableControls();

		// A restart leaves levelFinished false, so Update never switches to WinState or LoseState
		// for it.
		levelFinished = kind != LevelFinishedKind.LevelRestarted;
        levelWon = (kind == LevelFinishedKind.LevelWon) || (kind == LevelFinishedKind.LevelSkippedByHeadStart);
		// A win or head start waits levelEndWaitDuration before WinState. A loss uses 0, so Update
		// switches to LoseState on its next frame.
		levelFinishedDuration = levelWon ? levelEndWaitDuration : 0.0f;
		
		currentLevelComponent.AttachCharactersToLevel();
		
		switch(kind)
		{
		case LevelFinishedKind.LevelWon:
		case LevelFinishedKind.LevelSkippedByHeadStart:
			Managers.Sound.PlaySound(levelGoodWinSound);
			break;
		case LevelFinishedKind.LevelLost:
		{
			Managers.Sound.PlaySound(levelLoseSound);
			break;
		}
		}


		if (kind == LevelFinishedKind.LevelLost) {
			// Track me
			Dictionary<string, string> parameter = new Dictionary<string, string>();
			// The room reported is the count of rooms entered in this run.
			parameter["ROOM"] = CurrentLevelIndex.ToString();
			TrackingManager.SendEvent("GAME_LOST_ROOM", parameter);
		}

	}

	/// <summary>
	/// Ends the room as restarted and resets progression, then reloads the first room and starts a
	/// new run.
	/// </summary>
	public void LevelRestart()
	{
		if (redecorationMode) {
			redecorationMode = false;
		}


		LevelFinished(LevelFinishedKind.LevelRestarted);
        LevelTransitionState.levelRestarted = true;

		controls.toyzer.ResetToyzerCount();

		Reset();
		// StartCoroutine runs loadNextLevel up to its first yield at once, so levelLoaded is
		// already false when DoStartRun begins waiting on it.
		StartCoroutine("loadNextLevel");
		DoStartRun();
		
		
	}
	
	public void LevelWon()
	{
		// Ignores repeat calls while a finish is already pending.
		if (levelFinished) {
			return;
		}

		Managers.GameHUD().pauseButton.SetActive(false);

		LevelFinished(LevelFinishedKind.LevelWon);
		// The next room loads during the win wait, so it is ready when the transition runs.
		StartCoroutine("loadNextLevel");
	}

	public int CurrentLevelIndex
	{
		get { return currentLevelIdx; }
	}

    public int headStartPrice
    {
        get
        {
            return Managers.TAM.PriceForProduct("head_start");
        }
    }

    public int megaHeadStartPrice
    {
		get
		{
			return Managers.TAM.PriceForProduct("mega_head_start");
		}
	}

    /// <summary>
    /// Buys a skip of the current room. The price is taken both from the candies and from the start
    /// snapshot, so a later give-up does not refund it. Character animations are frozen and
    /// redecoration mode is forced. The score is set to the maxScore of tier 0, or tier 1 for the
    /// big version, times the player level, so the tier loop in loadNextLevel advances while that
    /// threshold is met. headstart adds one to the room counter there.
    /// </summary>
    public void HeadStartUse(bool big) 
	{
		TrackingManager.SendEvent (big ? "BUY_MEGA_HEADSTART" : "BUY_HEADSTART");
        Managers.GameWatches.incrementWatch (GameWatches.GameWatch.CURRENT_CANDIES, -(big ? Managers.Game.megaHeadStartPrice : Managers.Game.headStartPrice));
		candiesCountAtStart -= (big ? Managers.Game.megaHeadStartPrice : Managers.Game.headStartPrice);
		List<GameObject> toyzerList = new List<GameObject> (currentLevelComponent.characters);

		foreach (GameObject toyzerObj in toyzerList) {
			toyzerObj.GetComponent<Behavior> ().animator.speed = 0;
		}
		redecorationMode = true;
        // 2 marks the big head start and 1 the normal one.
        mustShowGuiHeadStart = big ? 2 : 1;
        totalScore = levelGeneration.tiers[big ? 1 : 0].maxScore * Managers.MissionManager.PlayerLevel;
		headstart = true;
		LevelFinished (LevelFinishedKind.LevelSkippedByHeadStart);
		StartCoroutine ("loadNextLevel");
	}
	
	/// <summary>
	/// Records the catch once, counting it both in total and per catcher, and updates the best
	/// scores. The no-tazer best score only counts while LAST_CHANCE_USED is zero or less. The
	/// watches are saved before LevelFinished arms the switch to LoseState.
	/// </summary>
	public void LevelLost(CatcherType _catcherType)
	{
		if (levelFinished) {
			// Level already lost.
			// Don't count for catch twice in Game Center.
			return;
		}

		catcherType = _catcherType;
		Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_NUMBER, 1f);

		switch (catcherType) {
		case CatcherType.Dad:
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_BY_DAD, 1f);
			break;
		case CatcherType.Mom:
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_BY_MOM, 1f);
			break;
		case CatcherType.Brother:
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_BY_BROTHER, 1f);
			break;
		case CatcherType.Sister:
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_BY_SISTER, 1f);
			break;
		case CatcherType.Papy:
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_BY_PAPY, 1f);
			break;
		case CatcherType.Granny:
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_BY_GRANNY, 1f);
			break;
		case CatcherType.Swat:
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.CAUGHT_BY_SWAT, 1f);
			break;
		}

		Managers.GameWatches.setWatchIfGreater (GameWatches.GameWatch.MAX_SCORE, totalScore);
		int firstChance = (int) Managers.GameWatches.getWatch (GameWatches.GameWatch.LAST_CHANCE_USED, false);
		if (firstChance <= 0) {
			Managers.GameWatches.setWatchIfGreater (GameWatches.GameWatch.MAX_SCORE_NO_TAZER, totalScore);
		}
		Managers.GameWatches.SaveWatches ();

		LevelFinished(LevelFinishedKind.LevelLost);
	}


    
	/// <summary>
	/// Draws uniformly among entries not yet marked alreadyDone and marks the one drawn. When all
	/// are done, it clears every flag and draws from the full list, so each room comes up once per
	/// cycle. Example: with 3 rooms of which 2 are done, the third is returned, and the next call
	/// resets all three.
	/// </summary>
	int GetRandomLevelToLoad(List<LevelInfo> levelList)
	{
        List<LevelInfo> availableLevels = new List<LevelInfo>();
        foreach (LevelInfo info in levelList)
        {
			if (!info.alreadyDone) {
                availableLevels.Add(info);
			}
		}

        if (availableLevels.Count == 0)
        {
			foreach (LevelInfo info in levelList)
            {
				info.alreadyDone = false;
                availableLevels.Add(info);
			}
		}

		int index = UnityEngine.Random.Range(0, availableLevels.Count);
		int result = availableLevels[index].levelIndex;
		availableLevels[index].alreadyDone = true;
		return result;
	}

	/// <summary>
	/// Same once-per-cycle draw as the LevelInfo overload, over LevelDifficulty entries.
	/// </summary>
	int GetRandomLevelToLoad(List<LevelDifficulty> levelList)
	{
        List<LevelDifficulty> availableLevels = new List<LevelDifficulty>();
        foreach (LevelDifficulty info in levelList)
        {
			if (!info.alreadyDone) {
                availableLevels.Add(info);
			}
		}

        if (availableLevels.Count == 0)
        {
			foreach (LevelDifficulty info in levelList)
            {
				info.alreadyDone = false;
                availableLevels.Add(info);
			}
		}

		int index = UnityEngine.Random.Range(0, availableLevels.Count);
		int result = availableLevels[index].levelIndex;
		availableLevels[index].alreadyDone = true;
		return result;
	}
	
	/// <summary>
	/// Chooses the next room and loads it additively. In redecoration mode it climbs tiers, then
	/// moves to the next environment, or to a random one once the tier's last environment has been
	/// reached. Otherwise it advances levelIdx, except on the first room after Reset. When levelIdx
	/// reaches the environment's room count, the next room is a redecoration room.
	/// </summary>
	public IEnumerator loadNextLevel() {
		
		levelLoaded = false;	
		// A head start skips a room, so the counter gains an extra step here.
		if (headstart) {
			currentLevelIdx++;
			headstart = false;
		}

		TierLoop currentloop = levelGeneration.tiers[tierIdx];
		if (redecorationMode) {
            // A maxScore of 0 means the tier has no limit. Example: maxScore 1000, player level 2
            // and a score of 2500 meets 2000, so tierIdx goes to 1. Setting environmentIndex to -1
            // makes the step below land on environment 0.
            while (currentloop.maxScore != 0 && totalScore >= currentloop.maxScore * Managers.MissionManager.PlayerLevel)
			{
				// The tier index never goes past 2.
				tierIdx = Mathf.Clamp(tierIdx + 1, 0, 2);

				levelIdx = 0;
				environmentIndex = -1;
				tierLoop = false;
				currentloop = levelGeneration.tiers[tierIdx];
			}

			// Once the tier's last environment has been played, or tierLoop is already set,
			// environments are drawn at random. The draw is repeated while it equals the current
			// one, unless the tier has only one environment.
			if (currentloop.environnements.Length == environmentIndex + 1 || tierLoop) {
				tierLoop = true;
				
				int newidx = UnityEngine.Random.Range (0, currentloop.environnements.Length);
				
				while (environmentIndex == newidx && currentloop.environnements.Length > 1) {
					newidx = UnityEngine.Random.Range (0, currentloop.environnements.Length);
				}
				
				environmentIndex = newidx;
				
			} else {
				environmentIndex ++;
			}
			
			// A new environment always begins at its first normal room, and the redecoration pass
			// ends here.
			levelIdx = 0;
			redecorationMode = false;

		} else {
			if (firstLaunch) {
				firstLaunch = false;
			}
			else {
				levelIdx ++;
			}

			
			currentLevelIdx ++;
		}		
		
		EnvironmentDesc enviro = currentloop.environnements[environmentIndex];
		// Example: with 4 rooms, indexes 0 to 3 are played, and levelIdx 4 triggers a redecoration
		// room.
		if (enviro.levels.Count == levelIdx) {
			redecorationMode = true;
		}

		int levelIndexToLoad = 0;
		if (redecorationMode) {
			levelIndexToLoad = GetRandomLevelToLoad(enviro.redecorateLevels);
		} else if (tierLoop) {
			levelIndexToLoad = GetRandomLevelToLoad(enviro.levels);
		} else {
			levelIndexToLoad = enviro.levels[levelIdx].levelIndex;
			enviro.levels[levelIdx].alreadyDone = true;
		}
		
		// The wall is attached to the room that is still current, before the new room loads.
		addWall();
		
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		// Loads the scene by build index without unloading the current one. InitLevel runs only
		// after loading completes.
		AsyncOperation loadAsync = Application.LoadLevelAdditiveAsync(levelIndexToLoad);
        yield return loadAsync;
		
		InitLevel();
	}
	
	/// <summary>
	/// Puts the transition wall under the current level at half its width plus 1 on x. Example:
	/// width 20 gives x = 11. With no current level, nothing is added.
	/// </summary>
	void addWall()
	{	if (currentLevel)
		{	
			GameObject wall = (GameObject)Instantiate(Resources.Load("Transitions/TransitionWall") );
			wall.transform.parent = currentLevel.transform;
			wall.transform.position = new Vector3(currentLevelComponent.width/2 + 1f ,0f,0f);
		}
	}
	
	public void EnableControls()
	{
		
		controls.EnableControls();
		
	}
	
	public void DisableControls()
	{
		controls.DisableControls();
	}
	
	/// <summary>
	/// Finds the newly loaded room, marks it loaded and configures it as either a redecoration room
	/// or a normal room.
	/// </summary>
	public void InitLevel()
	{
		// Only normal rooms are logged; in redecoration mode levelIdx can equal the room count and
		// is not a valid index.
		if (!redecorationMode) {
			Debug.Log("Level loaded " + levelGeneration.tiers[tierIdx].environnements[environmentIndex].levels[levelIdx].levelIndex + "/" + tierIdx + "/" + environmentIndex + "/" + levelIdx);
		}
		// The current room is renamed so that the search below returns the freshly loaded room,
		// which is also named level.
		if(!skipStart)
			currentLevel.name = "currentLevel";
		
		nextLevel = GameObject.Find("level");
		if (nextLevel)
		{
			levelLoaded = true;
			
			
			
			if (redecorationMode) {
				nextLevel.GetComponent<Level>().ConfigureRedecorationLevel(redecorationDuration, levelGeneration.SpawnCoon());
				
				// Each redecoration room gets less time, down to the minimum. Example: start 30,
				// reduction 5, min 15 gives 30, 25, 20, 15, 15.
				redecorationDuration = Mathf.Max(redecorationDuration - levelGeneration.redecorationDurationReduction, levelGeneration.redecorationDurationMin);
			}
			else {
				// The normal room's difficulty comes from the same tier, environment and room
				// indexes that loadNextLevel used.
				LevelDifficulty diff = levelGeneration.tiers[tierIdx].environnements[environmentIndex].levels[levelIdx];	
				nextLevel.GetComponent<Level>().ConfigureLevel(diff,
				                                               levelGeneration.SpawnCoon());
			}
		}
	}
	
	/// <summary>
	/// Clears the preloaded projectiles under ProjectilesFactory, then instantiates one of each
	/// projectile named by the next room's bonus boxes.
	/// </summary>
	void LoadSecondaryProjectilesInLevel()
	{
		
		//on a préchargé les projectiles secondaire du niveau courant
		//on supprime les projectiles secondaire du niveau précedent préchargés
		
		GameObject projectilesFactory = GameObject.Find("ProjectilesFactory");
		Transform[] projectilesObj = projectilesFactory.GetComponentsInChildren<Transform>();
		foreach (Transform projectile in projectilesObj)
		{
			
			// GetComponentsInChildren also returns the factory's own Transform, so it is skipped
			// here.
			if (projectile.gameObject != projectilesFactory)
			{
				Destroy(projectile.gameObject);
			}
		}
		
		//on charge les nouveaux projectiles
		ProjectileBonusBox[] projectileBonusBoxes = nextLevel.GetComponentsInChildren<ProjectileBonusBox>();
		foreach(ProjectileBonusBox projectileBonusBox in projectileBonusBoxes)
		{
			// The lookup by path avoids instantiating the same projectile twice for several boxes.
			if( GameObject.Find(projectilesFactory.name + "/" +  projectileBonusBox.projectile) == null )
			{
				GameObject preProjectile = (GameObject)Instantiate(Resources.Load( "Projectiles/" + projectileBonusBox.projectile ));
				preProjectile.transform.parent = projectilesFactory .transform;
			}
		}
	}
	
	/// <summary>
	/// Parenting to the room means Destroy on the room also removes the object.
	/// </summary>
	void attachObjectToCurrentLevel(GameObject obj)
	{
		obj.transform.parent = currentLevel.transform;
	}	
	
	
	public void RegisterSpawner(SpawnPoint spawner)
	{
		// These forwarders do nothing while no level is current.
		if (currentLevel != null)
			currentLevelComponent.RegisterSpawner(spawner);
	}
	
	public void UnregisterSpawner(SpawnPoint spawner)
	{
		if (currentLevel != null)
			currentLevelComponent.UnregisterSpawner(spawner);
	}
	
	public void RegisterCharacter(GameObject character)
	{
		if (currentLevel != null)
			currentLevelComponent.RegisterCharacter(character);
	}

	public void UnregisterCharacter(GameObject character)
	{
		if (currentLevel != null)
			currentLevelComponent.UnregisterCharacter(character);
	}
	
	public void RegisterRagdoll(GameObject ragdoll)
	{
		attachObjectToCurrentLevel(ragdoll);
	}
	
	public void RegisterDestructible(GameObject destructible)
	{
		attachObjectToCurrentLevel(destructible);
	}
	
	public void RegisterProjectile(GameObject projectile)
	{
		attachObjectToCurrentLevel(projectile);
	}
	
	/// <summary>
	/// Each ArrayList element is cast to GameObject by the foreach.
	/// </summary>
	public void RegisterChunks( System.Collections.ArrayList chunks ) 
	{
		if( currentLevel != null)
		foreach (GameObject chunk in chunks )
		{
			currentLevelComponent.RegisterChunk(chunk);
		}
	}
	
	public void increaseScore(int score)
	{		
		// Points scale with player level. Example: 15 points at level 3 add 45.
		totalScore += score * Managers.MissionManager.PlayerLevel;
	}

	public void increaseComboScore(int score) {
		totalScore += score * Managers.MissionManager.PlayerLevel;
	}

	// Compute the redecoration score and evaluate the grade.
	public RedecorationGrade GetRedecorationGrade() {
		// Thresholds are checked from best to worst, and the first one strictly exceeded gives A
		// to E and bumps its watch. A missing threshold, or no match, gives F. Example: levels
		// {90, 70, 50} and a score of 75 give B.
		float grade = currentLevelComponent.GetRedecorationScore ();

		if (levelGeneration.redecorationGradeLevels.GetLength(0) > 0 && grade > levelGeneration.redecorationGradeLevels[0])
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.REDECORATE_GET_A, 1);
			return RedecorationGrade.REDECORATION_GRADE_A;
		}
		else if (levelGeneration.redecorationGradeLevels.GetLength(0) > 1 && grade > levelGeneration.redecorationGradeLevels[1])
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.REDECORATE_GET_B, 1);
			return RedecorationGrade.REDECORATION_GRADE_B;
		}
		else if (levelGeneration.redecorationGradeLevels.GetLength(0) > 2 && grade > levelGeneration.redecorationGradeLevels[2])
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.REDECORATE_GET_C, 1);
			return RedecorationGrade.REDECORATION_GRADE_C;
		}
		else if (levelGeneration.redecorationGradeLevels.GetLength(0) > 3 && grade > levelGeneration.redecorationGradeLevels[3])
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.REDECORATE_GET_D, 1);
			return RedecorationGrade.REDECORATION_GRADE_D;
		}
		else if (levelGeneration.redecorationGradeLevels.GetLength(0) > 4 && grade > levelGeneration.redecorationGradeLevels[4])
		{
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.REDECORATE_GET_E, 1);
			return RedecorationGrade.REDECORATION_GRADE_E;
		}
		else {
			Managers.GameWatches.incrementWatch(GameWatches.GameWatch.REDECORATE_GET_F, 1);
			return RedecorationGrade.REDECORATION_GRADE_F;
		}

	}
	
	public int GradeIndex(RedecorationGrade grade) {
		return (int)grade;
	}
	
	public string GetRedecorationGradeSprite(RedecorationGrade grade) {
		// Offsets from the letter by the grade's enum value. Example: value 2 gives menu_grade_c.
		char letter = (char)((int)'a' + GradeIndex (grade));
		return "menu_grade_" + letter;
	}

	public string GetRedecorationGradeAnnotation(RedecorationGrade grade) {
		char letter = (char)((int)'A' + GradeIndex (grade));
		string key = "REDECORATION_GRADE_ANNOTATION_" + letter;
		return Localization.instance.Get (key);
	}

	public int GetRedecorationGradeBonus(RedecorationGrade grade) {
		// gradeBonuses needs an entry for every grade value that is passed in.
		return gradeBonuses [GradeIndex (grade)];
	}



	public void addScoreFeedback(int scoreValue, Vector3 position, bool fullyCharged, bool headShot)
	{
		// The feedback is shifted 0.5 toward negative z. It is white when fully charged and yellow
		// otherwise.
		Vector3 newPosition = new Vector3(position.x, position.y, position.z-0.5f);
		ScoreColor scoreColor = (fullyCharged == true ? ScoreColor.SCORE_WHITE : ScoreColor.SCORE_YELLOW);
		Managers.FXManager.AddScoreFeedback(scoreValue, Managers.MissionManager.PlayerLevel, newPosition, scoreColor, headShot);
	}
	
	
	public void TakeHit(EnnemyProjectile projectile, bool hitByCoon)
	{	
		controls.TakeHit(projectile, hitByCoon);
	}
	
	public Vector3 ControlsCameraPosition()
	{
		return controls.GetCameraPosition();
	}

	public void SetProjectile(ProjectileType projectile)
	{
		controls.SetProjectile(projectile);
	}

	public void SetProjectile(ProjectileType projectile, int ammos)
	{
		controls.SetProjectile(projectile, ammos);
	}

	public ProjectileType GetProjectile()
	{
		return controls.slingshotComponent.currentProjectile;
	}
	
	public void IncreaseScoreForCharacterHit(string hitLocationName, GameObject character, Vector3 position, float powered, float damages)
	{
		// Head hits double the damage, which is then rounded up to a multiple of 5. Example: 7 on
		// the head becomes 14, ceil(2.8) = 3, so 15 points before the player-level multiplier. The
		// shot counts as fully charged only when powered is exactly 1.
		int factor = (hitLocationName == "Head" ? 2 : 1);
		damages *= factor;
		int dmg = 5 * (int)Mathf.Ceil(damages / 5.0f);

		increaseScore( dmg );
		addScoreFeedback(dmg, position, (powered == 1.0f), (hitLocationName == "Head"));
	}
	
	public void Motivate(Behavior _behavior)
	{
		currentLevelComponent.Motivate (_behavior);
	}

	public Behavior Rally(SpawnPoint spawn, SeltaVio.Path path)
	{
		return currentLevelComponent.Rally (spawn, path);
	}
	
	public void ItemDestroy(Destructible destructibleItem)
	{
		if( currentLevelComponent != null )
		{
			// Counted only while a level component exists.
			Managers.GameWatches.incrementWatch( GameWatches.GameWatch.DESTROYED_OBJECTS, 1f);
			currentLevelComponent.ItemDestroy(destructibleItem);
		}
	}
	
	public void addToCandiesCountAtStart( int addValue ) {
		candiesCountAtStart += addValue;
	}

	public Gadget equipedGadget
	{
		get
		{
			// Stored as a float watch, truncated to int, then cast to the enum.
			return (Gadget)(int)Managers.GameWatches.getWatch(GameWatches.GameWatch.EQUIPED_GADGET);
		}
	}
	
	public bool ContinueButtonActivated = false;
	
	/// <summary>
	/// Seconds between a win and the switch to WinState.
	/// </summary>
	public float levelEndWaitDuration;
	
	//environments
	public bool skipStart = false;
	public float closeKillDistance;
	public float toyzerKillRadius;
	
	//Score
	public int bronzeScoreLimit;
	public int silverScoreLimit;
	
	//redecoration
	public int totalScore = 0;
	public bool redecorationMode = false;

	public Controls controls = null;
	public PolaroidCamera polaroidCamera = null;
		
	//gameobjects
	GameObject levelMenu = null;

	//infos du joueurs
	int candiesCountAtStart = 0;

	int environmentIndex = 0; //Indique le niveau auquel est le porteur
	
	/// <summary>
	/// Rooms entered in this run; Reset sets it back to 0.
	/// </summary>
	int currentLevelIdx = 0;
	
	public GameObject currentLevel = null;
	public Level currentLevelComponent;
	/// <summary>
	/// Room loaded additively that waits to become current; InitLevel finds it by name and
	/// LevelStart clears it.
	/// </summary>
	public GameObject nextLevel = null;
	
	/// <summary>
	/// levelFinished arms the Update timer, which compares levelFinishedTime against
	/// levelFinishedDuration.
	/// </summary>
	bool levelFinished = false;
	float levelFinishedTime = 0.0f;
	float levelFinishedDuration = 0.5f;
	
	bool waitingForFinish = false;

	float redecorationDuration;
	
	/// <summary>
	/// Set by InitLevel; StartLevelWhenLoaded waits on it.
	/// </summary>
	public bool levelLoaded = false;
	
	/// <summary>
	/// Set by HeadStartUse and consumed by the next loadNextLevel.
	/// </summary>
	bool headstart = false;
	public int mustShowGuiHeadStart = 0;
	public int minRoomsCountBeforeBonus;
	public int maxRoomsCountBeforeBonus;
	
	public LevelGeneration levelGeneration;
	/// <summary>
	/// Position in levelGeneration: tier, environment, then room; tierLoop switches to random
	/// draws.
	/// </summary>
	public int tierIdx = 0;
	bool tierLoop = false;
	int levelIdx = 0;
	
	public BonusInventory bonusInventory = null;
	
	public int affordableItems = 0;
	
	private GameState currentState = null;

	public GameState State {
		get {
			return currentState;
		}
	}

	// is the current game state a game play state ?
	public bool isInGame()
	{
		var state = State as GameplayState;
		return (state != null);
	}

	/// <summary>
	/// Deactivates the current state, then activates the child GameState whose exact runtime type
	/// matches; subclasses do not match. If none matches, currentState still refers to the old,
	/// already deactivated state.
	/// </summary>
	public void SetState(System.Type newStateType)
	{
		//notify current state which will exit
		if(currentState != null)
		{
			currentState.OnDeactivate();
		}
		
		GameState[] states = GetComponentsInChildren<GameState>();
		
		foreach(GameState state in states)
		{
			if(state.GetType() == newStateType)
			{	
				currentState = state;
				currentState.OnActivate();
			}
		}
	}
	
	/// <summary>
	/// Sets the progression indexes that the next loadNextLevel and InitLevel read.
	/// </summary>
	public void SetDifficulty(int _tierIdx, int _enviroIdx, int _levelIdx)
	{
		tierIdx = _tierIdx;
		environmentIndex = _enviroIdx;
		levelIdx = _levelIdx;
	}
	
	public int sequencerFileIndex = -1;

	public void SetSequencerFileIndex(int _sequencerFileIndex)
	{
		sequencerFileIndex = _sequencerFileIndex;
	}
	
	public bool IsLevelFinished()
	{
		return levelFinished;
	}
	
	public void WaitForFinish(bool _wait)
	{
		waitingForFinish = _wait;
	}
	
	public bool IsWaitingForFinish()
	{
		return waitingForFinish;
	}

	public bool levelWon = true;
	public bool fullUnlock;

	public AudioClip levelGoodWinSound;
	public AudioClip levelModerateWinSound;
	public AudioClip levelBadWinSound;
	public AudioClip levelLoseSound;

	public float startSpeedLow = 0.25f;
	public float startSpeedNormal = 0.5f;
	public float startSpeedHigh = 1f;

	/// <summary>
	/// Counts the end-of-room delay, then resets the timer and switches to the win or lose state.
	/// Every frame it also forwards to the current state's OnUpdate.
	/// </summary>
	void Update()
	{
		if(levelFinished)
		{
			levelFinishedTime += Time.deltaTime;
			
			if(levelFinishedTime >= levelFinishedDuration)
			{
				Managers.GameWatches.SaveWatches();
				levelFinished = false;
				levelFinishedTime = 0.0f;

				if(levelWon)
				{
					SetState(typeof(WinState));
				}
				else
				{
					SetState(typeof(LoseState));
				}
			}
		}
		
		if(currentState != null)
		{
			currentState.OnUpdate();
		}
	}
	
	/// <summary>
	/// Makes loadNextLevel keep levelIdx at 0 for the first room after Reset.
	/// </summary>
	public bool firstLaunch = true;
	
	//uniquement utilisé pour le piegeage des enfants
	public CatcherType catcherType = CatcherType.Dad;
	
	
	//Bomba
	public float[] bombaDamageBonus = new float[]{1f, 1.5f, 2f, 2.5f, 3f};
	public float[] bombaImpactForceBonus = new float[]{1f, 1.5f, 2f, 2.5f, 3f};
	public float[] bombaRadiusBonus = new float[]{1f, 1.25f, 1.5f, 1.75f, 2f};
	
	//Nitrogen
	public float[] nitrogenRadius = new float[]{0f, 0f, 0f, 3f, 5f};
	public float[] nitrogenDuration = new float[]{2f, 4f, 6f, 6f, 6f};
	
	//Pigeon
	public int[] pigeonTargets = new int[]{ 5, 5, 5, 2, 3};
	public bool[] pigeonInvincibility = new bool[]{false, true, true, true, true};
	
	public float[] pigeonDamageBonus = new float[]{1f, 1.5f, 2f, 2.5f, 3f};
	public float[] pigeonImpactForceBonus = new float[]{1f, 1.5f, 2f, 2.5f, 3f};
	
	//Anti-Armor
	//Explosion
	public float[] antiArmorRadius = new float[]{0f, 0f, 0f, 3f, 5f};
	public float[] antiArmorDamageBonus = new float[]{1f, 1.5f, 2f, 2.5f, 3f};
	
	//Damages
	public float[] antiArmorWeakDamage = new float[]{1f, 1f, 1f, 1f, 1f};
	public float[] antiArmorMediumDamage = new float[]{0.5f, 1f, 1f, 1f, 1f};
	public float[] antiArmorStrongDamage = new float[]{0.25f, 0.5f, 1f, 1f, 1f};

	public float invicibleDuration = 5.0f;
	
	public int candyBonusPerRoom = 10;
	public int[] gradeBonuses;
	
	public SkinManager skinManager = null;
}
