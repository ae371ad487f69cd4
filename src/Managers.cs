/*
 * Bootstrap object that, in Awake, instantiates each manager prefab, parents most of them under
 * itself, caches their components in static fields read through static properties, and survives
 * scene loads. Start then sets the volume and initialises missions, contextual popups and ads,
 * relying on Awake having filled the statics. Menu, HUD, shop, pause and popup screens are built
 * lazily by static methods that reuse a live instance, and matching Destroy methods remove them.
 * The popup panel is shared and reference-counted. Pausing and resuming the application reset
 * input, and resuming also re-enables interactions.
 */
using UnityEngine;
using System.Collections.Generic;

public class Managers : MonoBehaviour
{
    public GameObject prefabGameManager;
    public GameObject prefabSoundManager;
    public GameObject prefabGUIConfig;
    public GameObject prefabFXManager;
    public GameObject prefabDecalSystem;

    public GameObject prefabMissionManager;
    public GameObject prefabGameWatches;
    public GameObject prefabContextualPopupManager;
    public GameObject prefabAssetConfigurator;
    public GameObject prefabLocalization;
    public GameObject prefabControls;
    public GameObject prefabLevelGeneration;
    public GameObject prefabPolaroidCamera;
    public GameObject prefabTransactionManager;
    public GameObject prefabCheatManager;
    public GameObject prefabAdManager;
    public GameObject prefabScoreComboManager;
    public GameObject prefabDisableInteractions;
    public GameObject prefabUnlockedPromoCode;
    public GameObject prefabSocialSharingManager;
    public GameObject prefabCredits;
    public GameObject prefabMusicManager;
    public GameObject prefabShop;
    public GameObject prefabGameHUD;
    public GameObject prefabMainMenu;
    public GameObject prefabStatsMenu;
    public GameObject prefabMissionMenu;
    public GameObject prefabPauseMenu;
    public GameObject prefabPopupMenu;
    public GameObject prefabSaveMeMenu;
    public GameObject prefabAmazonIAPManager;

    public RenderTexture polaroidBefore;
    public RenderTexture polaroidAfter;
	public PopupPanel popup;
    /// <summary>
    /// Added to CURRENT_CANDIES each time VungleMoviePlayedEvent runs.
    /// </summary>
    public int vungleFreeCandies = 1000;
	public static MusicManager MusicManager { get { return musicManager;}}
    /// <summary>
    /// Created in Awake and switched off at once; DisableInteractions and EnableInteractions toggle
    /// it.
    /// </summary>
    protected static GameObject GODisableInteractions = null;
    public static GameObject GOCredits;
    public static Credits CreditsScreen { get { return creditsScreen;}}
    public static ConfigurationUpdater ConfigurationUpdater;
    public static GameObject GOpromoCodeUnlockScreen = null;
    public static PromoCodeUnlockScreen PromoCodeUnlockScreen { get { return promoCodeUnlockScreen;}}
    public static GameObject GOScoreComboManager = null;
    public static ScoreCombosManager ScoreComboManager { get { return scoreComboManager;}}
    public static AdManager AdManager { get { return adManager;}}
    public static GameManager Game {get {return gameManager;}}
    public static SoundManager Sound { get { return soundManager;}}
    public static GUIConfig Config {get {return configManager;}}
    public static FXManager FXManager {get {return fxManager;}}
    public static DecalSystem Decals {get {return decalSystem;}}
    public static GameWatches.GameWatches GameWatches{get {return gameWatches;}}
    public static GameObject GOMissionManager = null;
    public static MissionManager MissionManager {get {return missionManager;}}
    public static ContextualPopupManager ContextualPopupManager {get {return contextualPopupManager;}}
    public static Controls Controls {get {return controls;}}
    public static LevelGeneration LevelGeneration {get {return levelGeneration;}}
    public static PolaroidCamera PolaroidCamera { get {return polaroidCamera;}}
    public static SaveSystem SaveSystem {get {return saveSystem;}}
    public static AssetConfigurator AssetConfig {get {return assetConfig;}}
    public static TransactionManager TAM {get {return transactionManager;}}
    public static SocialSharingManager SocialSharing { get {return socialSharingManager;}}
    public static Pause Pause { get {return pause;}}
    /// <summary>
    /// Assigned once in Awake, so the public properties return null if read before that.
    /// </summary>
    private static MusicManager musicManager;
    private static Credits creditsScreen;
    private static PromoCodeUnlockScreen promoCodeUnlockScreen;
    private static ScoreCombosManager scoreComboManager;
    private static AdManager adManager;
    private static GameManager gameManager;
    private static SoundManager soundManager;
    private static GUIConfig configManager;
    private static FXManager fxManager;
    private static DecalSystem decalSystem;
    private static GameWatches.GameWatches gameWatches;
    private static MissionManager missionManager;
    private static ContextualPopupManager contextualPopupManager;
    private static Controls controls;
    private static LevelGeneration levelGeneration;
    private static PolaroidCamera polaroidCamera;
    private static SaveSystem saveSystem;
    private static AssetConfigurator assetConfig;
    private static TransactionManager transactionManager;
    private static SocialSharingManager socialSharingManager;
    private static Pause pause;
    /// <summary>
    /// These screen references stay null until their factory method is first called. Unity makes a
    /// destroyed object compare equal to null, so after its Destroy method runs, the next factory
    /// call builds a fresh instance.
    /// </summary>
    private static Shop shop;
    private static Hud hud;
    private static MainMenu mainMenu;
    private static StatsMenu statsMenu;
    private static MissionMenu missionMenu;
    private static PopupPanel popupPanel;
    private static SaveMeScreen saveMeMenu;
    /// <summary>
    /// Incremented by every CreatePopupPanel call and decremented by every DestroyPopupPanel call;
    /// the shared panel is destroyed only when the count drops to zero.
    /// </summary>
    private static int popupRefCount = 0;
    /// <summary>
    /// Set in Awake so the static factory methods can reach this instance's prefab fields; calling
    /// them before Awake dereferences null.
    /// </summary>
    private static Managers _managersInstance;
    private void Awake()
    {
        _managersInstance = this;
        TrackingManager.SendEvent("APP_LAUNCH");
        GameObject goGameManager = (GameObject)Instantiate(prefabGameManager);
        GameObject goSoundManager = (GameObject)Instantiate(prefabSoundManager);
        GameObject goGUIConfig = (GameObject)Instantiate(prefabGUIConfig);
        GameObject goFXManager = (GameObject)Instantiate(prefabFXManager);
        GameObject goDecalSystem = (GameObject)Instantiate(prefabDecalSystem);
        GameObject goMissionManager = (GameObject)Instantiate( prefabMissionManager );
        GameObject goGameWatches = (GameObject)Instantiate(prefabGameWatches);
        GameObject goContextualPopupManager = (GameObject) Instantiate(prefabContextualPopupManager);
        GameObject goAssetConfigurator = (GameObject) Instantiate( prefabAssetConfigurator );
        GameObject goLocalizationManager = (GameObject) Instantiate( prefabLocalization );
        GameObject goControls = (GameObject)Instantiate(prefabControls);
        GameObject goLevelGeneration = (GameObject)Instantiate( prefabLevelGeneration );
        GameObject goPolaroidCamera = (GameObject)Instantiate( prefabPolaroidCamera );
        GameObject goTAM = (GameObject)Instantiate( prefabTransactionManager );
        GameObject goCheatManager = null;
        // The cheat manager exists only in debug builds; otherwise goCheatManager stays null, so
        // the parenting step repeats the same check.
        if (Debug.isDebugBuild)
        {
            goCheatManager = (GameObject) Instantiate( prefabCheatManager );
        }
        GameObject goAdManager = (GameObject)Instantiate( prefabAdManager );
        GOScoreComboManager = (GameObject)Instantiate( prefabScoreComboManager );
        GODisableInteractions = (GameObject)Instantiate(prefabDisableInteractions);
        GOpromoCodeUnlockScreen = (GameObject)Instantiate( prefabUnlockedPromoCode );
        GameObject goSocialSharingManager = (GameObject)Instantiate( prefabSocialSharingManager );
        GOCredits = (GameObject)Instantiate( prefabCredits );
        GameObject goMusicManager = (GameObject)Instantiate( prefabMusicManager );
        GameObject goAmazonIAPManager = (GameObject)Instantiate( prefabAmazonIAPManager );

        // The disable-interactions object is not reparented and stays a root object outside this
        // hierarchy.
        goGameManager.transform.parent = transform;
        goSoundManager.transform.parent = transform;
        goGUIConfig.transform.parent = transform;
        goFXManager.transform.parent = transform;
        goDecalSystem.transform.parent = transform;
        goMissionManager.transform.parent = transform;
        goGameWatches.transform.parent = transform;
        goContextualPopupManager.transform.parent = transform;
        goAssetConfigurator.transform.parent = transform;
        goLocalizationManager.transform.parent = transform;
        goControls.transform.parent = transform;
        goLevelGeneration.transform.parent = transform;
        goPolaroidCamera.transform.parent = transform;
        goTAM.transform.parent = transform;
        if (Debug.isDebugBuild)
        {
            goCheatManager.transform.parent = transform;
        }
        goAdManager.transform.parent = transform;
        GOScoreComboManager.transform.parent = transform;
        GOpromoCodeUnlockScreen.transform.parent = transform;
        goSocialSharingManager.transform.parent = transform;
        GOCredits.transform.parent = transform;
        goMusicManager.transform.parent = transform;
        goAmazonIAPManager.transform.parent = transform;
        
        // Sets the controls' local x to 0 and keeps their y and z.
        goControls.transform.localPosition = new Vector3(0, goControls.transform.localPosition.y, goControls.transform.localPosition.z);

        gameManager = goGameManager.GetComponent<GameManager>();
        soundManager = goSoundManager.GetComponent<SoundManager>();
        configManager = goGUIConfig.GetComponent<GUIConfig>();
        fxManager = goFXManager.GetComponent<FXManager>();
        decalSystem = goDecalSystem.GetComponent<DecalSystem>();
        gameWatches = goGameWatches.GetComponent<GameWatches.GameWatches>();
        contextualPopupManager = goContextualPopupManager.GetComponent<ContextualPopupManager>();
        assetConfig = goAssetConfigurator.GetComponent<AssetConfigurator>();
        missionManager = goMissionManager.GetComponent<MissionManager>();
        controls = goControls.GetComponent<Controls>();
        levelGeneration = goLevelGeneration.GetComponent<LevelGeneration>();
        polaroidCamera = goPolaroidCamera.GetComponent<PolaroidCamera>();
        transactionManager = goTAM.GetComponent<TransactionManager>();

        // These three components are looked up among children because they need not sit on their
        // prefab's root.
        adManager = goAdManager.GetComponentInChildren<AdManager>();
        scoreComboManager = GOScoreComboManager.GetComponent<ScoreCombosManager>();
        promoCodeUnlockScreen = GOpromoCodeUnlockScreen.GetComponentInChildren<PromoCodeUnlockScreen>();
        // Deactivated only after the lookup, since GetComponentInChildren without includeInactive
        // skips inactive objects. The same order holds for the credits screen.
        GOpromoCodeUnlockScreen.SetActive(false);
        socialSharingManager = goSocialSharingManager.GetComponent<SocialSharingManager>();
        creditsScreen = GOCredits.GetComponentInChildren<Credits>();
        GOCredits.SetActive(false);
        musicManager = goMusicManager.GetComponent<MusicManager>();

        GODisableInteractions.SetActive(false);

        // Searched under this object, whose children now include every prefab parented above.
        ConfigurationUpdater = GetComponentInChildren<ConfigurationUpdater>();

        saveSystem = new SaveSystem();

        // Keeps this object and all the managers parented under it alive across scene loads.
        DontDestroyOnLoad( gameObject );

        // Must run after gameWatches is assigned, because InitializeWatches reads it through the
        // GameWatches property.
        InitializeWatches();

		SocialSharing.initManager();
    }

    /// <summary>
    /// Raises each rating threshold to at least its floor and never lowers it. A stored
    /// GAMES_PLAYED_NEXT_RATING of 12 stays 12, and a stored 0 becomes 5. GAME_TIME_NEXT_RATING
    /// gets a floor of 1800.
    /// </summary>
    void InitializeWatches()
    {
        GameWatches.setWatchIfGreater( global::GameWatches.GameWatch.GAMES_PLAYED_NEXT_RATING, 5 );
        GameWatches.setWatchIfGreater( global::GameWatches.GameWatch.PLAYER_LEVEL_NEXT_RATING, 5 );
        GameWatches.setWatchIfGreater( global::GameWatches.GameWatch.GAME_TIME_NEXT_RATING, 1800 );
    }
    
    /// <summary>
    /// On success it shows the reward popup, adds amount to BATTERY_COUNT and saves the watches. On
    /// both success and failure it restarts the current state's music.
    /// </summary>
    private void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.LogWarning( "V4VC Succeeded" );
            // CreatePopupPanel raises popupRefCount, so the panel stays until a matching
            // DestroyPopupPanel.
            CreatePopupPanel().Show( PopupPanel.PopupPanelType.POPUP_FREE_CANDIES_REWARD_VIDEO, null, null, string.Empty );
            GameWatches.incrementWatch(global::GameWatches.GameWatch.BATTERY_COUNT, amount);
            GameWatches.SaveWatches();
        }
        else
        {
            Debug.LogWarning( "V4VC Failed" );
        }
		MusicManager.PlayMusic(Game.State.musicFile);
    }
    
    /// <summary>
    /// Adds vungleFreeCandies to CURRENT_CANDIES, but unlike OnV4VCResult it does not call
    /// SaveWatches.
    /// </summary>
    private void VungleMoviePlayedEvent(Dictionary<string, object> data)
    {
        CreatePopupPanel().Show( PopupPanel.PopupPanelType.POPUP_FREE_CANDIES_REWARD_VIDEO, null, null, string.Empty );
        GameWatches.incrementWatch(global::GameWatches.GameWatch.CURRENT_CANDIES, vungleFreeCandies);
        Debug.Log( "Vungle Finished " + data.ToString() );
		MusicManager.PlayMusic(Game.State.musicFile);
    }

    /// <summary>
    /// Runs after every Awake, so the static managers are set by then. SOUND_VOLUME becomes the
    /// global listener volume before missions and contextual popups are initialised. The ad failure
    /// handler is registered before the ad library is initialised, and the launch placement is
    /// shown last.
    /// </summary>
    private void Start() {
        AudioListener.volume = GameWatches.getWatch(global::GameWatches.GameWatch.SOUND_VOLUME, true);
        missionManager.InitMissionManager();
        contextualPopupManager.InitContextualPopupManager();
        ChartBoostAndroidManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
        ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);
        ChartBoostAndroid.onStart();
        AdManager.ShowGameLaunchPlacement();
    }

    private void didFailToLoadMoreAppsEvent() {
        Debug.Log( "didFailToLoadMoreAppsEvent" );      
    }

    /// <summary>
    /// Throws if called before Awake has created the object.
    /// </summary>
    public static void DisableInteractions() {
        GODisableInteractions.SetActive(true);
    }

    public static void EnableInteractions() {
        GODisableInteractions.SetActive(false);
    }
    
    /// <summary>
    /// Returns 2 only when CANDIES_DOUBLER_BOUGHT equals exactly 1. A value of 0, or any other
    /// value, gives 1.
    /// </summary>
    public static int CandiesMultiplier() {
        return (GameWatches.getWatch( global::GameWatches.GameWatch.CANDIES_DOUBLER_BOUGHT, true ) == 1) ? 2 : 1;
    }

    /// <summary>
    /// Returns the live shop if one exists; otherwise it builds one from the prefab and caches it.
    /// </summary>
    public static Shop OpenShop() {
        if (shop != null)
        {
            return shop;
        }
        GameObject goShop = Instantiate(_managersInstance.prefabShop) as GameObject;
        shop = goShop.GetComponent<Shop>();
        return shop;
    }

    /// <summary>
    /// Destroys the shop object but leaves the field set; the destroyed object then compares equal
    /// to null, so OpenShop rebuilds it.
    /// </summary>
    public static void CloseShop() {
        Destroy(shop.gameObject);
    }

    /// <summary>
    /// The component lives in a child of the prefab, so the destroy step below removes the whole
    /// hierarchy through transform.root.
    /// </summary>
    public static MissionMenu MissionMenu() {
        if (missionMenu != null) {
            return missionMenu;
        }

        GameObject goMissionMenu = Instantiate(_managersInstance.prefabMissionMenu) as GameObject;
        missionMenu = goMissionMenu.GetComponentInChildren<MissionMenu>();
        return missionMenu;
    }

    public static void DestroyMissionMenu() {
        if (missionMenu != null) {
            Destroy(missionMenu.transform.root.gameObject);
        }
    }

    public static StatsMenu StatsMenu() {
        if (statsMenu != null) {
            return statsMenu;
        }

        GameObject goStatsMenu = Instantiate(_managersInstance.prefabStatsMenu) as GameObject;
        statsMenu = goStatsMenu.GetComponent<StatsMenu>();     
        return statsMenu;
    }

    public static void DestroyStatsMenu() {
        if (statsMenu != null) {
            Destroy(statsMenu.gameObject);
        }
    }

    public static MainMenu MainMenuHUD() {
        if (mainMenu != null) {
            return mainMenu;
        }

        GameObject goMainMenu = Instantiate(_managersInstance.prefabMainMenu) as GameObject;
        mainMenu = goMainMenu.GetComponent<MainMenu>();     
        return mainMenu;
    }

    public static void DestroyMainMenuHUD() {
        if (mainMenu != null) {
            Destroy(mainMenu.gameObject);
        }
    }

    public static Hud GameHUD() {
        if (hud != null) {
            return hud;
        }

        GameObject goHud = Instantiate(_managersInstance.prefabGameHUD) as GameObject;
        hud = goHud.GetComponent<Hud>();     
        return hud;
    }

    /// <summary>
    /// Also removes the pause menu, so it never outlives the game HUD.
    /// </summary>
    public static void DestroyGameHUD() {
        if (hud != null) {
            Destroy(hud.gameObject);
        }

        DestroyPauseMenu();
    }
    
    /// <summary>
    /// True from the first GameHUD call until the HUD object is destroyed.
    /// </summary>
    public static bool IsGameHUDShown() {
        return hud != null;
    }
    
    /// <summary>
    /// Does nothing while timeScale is already 0. On the first call it builds the pause menu and
    /// pauses; later calls pause only when the existing menu reports that the game is not paused.
    /// </summary>
    public static void PauseGame() {
        if (Time.timeScale != 0f) {
            if (pause == null) {
                GameObject goPause = Instantiate(_managersInstance.prefabPauseMenu) as GameObject;
                pause = goPause.GetComponentInChildren<Pause>();
                pause.PauseGame();
            } else if (!pause.GameIsPaused()){
                pause.PauseGame();
            }
        }
    }

    public static void DestroyPauseMenu() {
        if (pause != null) {
            Destroy(pause.transform.root.gameObject);
        }
    }

    /// <summary>
    /// Same lazy pattern as the other screens; the component is found in children, and
    /// DestroySaveMeMenu removes the whole root.
    /// </summary>
    public static SaveMeScreen SaveMeMenu() {
        if (saveMeMenu == null) {
            GameObject goSaveMeMenu = Instantiate(_managersInstance.prefabSaveMeMenu) as GameObject;
            saveMeMenu = goSaveMeMenu.GetComponentInChildren<SaveMeScreen>();  
        }
        return saveMeMenu;
    }
    
    public static bool IsSaveMeMenuShown() {
        return saveMeMenu != null;
    }

    public static void DestroySaveMeMenu() {
        if (saveMeMenu != null) {
            Destroy(saveMeMenu.transform.root.gameObject);
        }
    }

    /// <summary>
    /// The count rises even when the existing panel is returned, so every call needs its own
    /// DestroyPopupPanel.
    /// </summary>
    public static PopupPanel CreatePopupPanel() {
        popupRefCount ++;

        if (popupPanel != null) {
            return popupPanel;
        }

        GameObject goPopupPanel = Instantiate(_managersInstance.prefabPopupMenu) as GameObject;
        popupPanel = goPopupPanel.GetComponentInChildren<PopupPanel>();  
        return popupPanel;
    }
    
    /// <summary>
    /// The panel survives until every creator has released it. After two creates and one destroy
    /// the count is 1 and the panel stays. The field is cleared explicitly here, unlike for the
    /// other screens.
    /// </summary>
    public static void DestroyPopupPanel() {
        popupRefCount --;
        if ((popupRefCount == 0) && (popupPanel != null)) {
            Destroy(popupPanel.transform.root.gameObject);
            popupPanel = null;
        }
    }
    
    /// <summary>
    /// Unity calls this with true when the application is paused and false when it resumes. Both
    /// paths reset input axes so no held input carries over. Resuming also re-enables interactions
    /// and restarts the ad library session.
    /// </summary>
    private void OnApplicationPause(bool paused) {

        if (paused)
        {
            Input.ResetInputAxes();
        }
        else
        {   
            Input.ResetInputAxes();
            EnableInteractions();
            ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);
            ChartBoostAndroid.onStart();
        }
    }
}
