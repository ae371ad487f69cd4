/*
 * Game state that runs an animated move from the current level to the next, then hands control to
 * the following state. OnActivate picks a LevelTransition subclass from currentTransitionType,
 * records room-visit watches for forward and upward moves, and may show a room-cleaned screen.
 * OnUpdate advances the transition every frame until it reports done, and then SetNextState
 * chooses gameplay, the redecoration brief or the menu. TransitionFinished lets outside code end
 * the transition early. The static levelRestarted flag hides the cleaned screen for a single
 * activation.
 */
using UnityEngine;

public class LevelTransitionState : GameState
{
    /// <summary>
    /// Static, so any code can set it before this state activates; OnActivate clears it at its end,
    /// so it affects only the next activation.
    /// </summary>
    public static bool levelRestarted = false;
    public GameObject cleanedScreenPrefab;
    private RoomCleanedScreen roomCleanedScr;
    public float levelTransitionDuration;
    private LevelTransition levelTransition;
    public LevelTransitionType currentTransitionType;
    
    /// <summary>
    /// Called only for the forward-translation and upward transitions. MAX_ROOM_ATTAINED can only
    /// rise: with 7 stored and a current index of 5 it stays 7. The watches are saved after all
    /// three updates.
    /// </summary>
    private void NewRoomTriggers()
    {
        Managers.GameWatches.RoomChanged();
        Managers.GameWatches.incrementWatch(GameWatches.GameWatch.ROOMS_VISITED, 1);
        Managers.GameWatches.setWatchIfGreater(GameWatches.GameWatch.MAX_ROOM_ATTAINED, Managers.Game.CurrentLevelIndex);
        Managers.GameWatches.SaveWatches();
    }
    
    public override void OnActivate()
    {
        base.OnActivate();
        Managers.Game.levelLoaded = false;
        switch (currentTransitionType)
        {
        case LevelTransitionType.TRANSITION_TRANSLATION:
            NewRoomTriggers();
            levelTransition = new LevelTransitionTranslation(Managers.Game.currentLevel, Managers.Game.nextLevel, levelTransitionDuration);
            break;
        case LevelTransitionType.TRANSITION_ROTATION:
            levelTransition = new LevelTransitionRotation(Managers.Game.currentLevel, Managers.Game.nextLevel, levelTransitionDuration);
            break;
        case LevelTransitionType.TRANSITION_TRANSLATION_BACK:
            // For a backward move the menu is activated before the transition object is built,
            // unlike the other cases.
            Managers.Game.ActivateMenu();
            levelTransition = new LevelTransitionTranslationBackward(Managers.Game.currentLevel, Managers.Game.nextLevel, levelTransitionDuration);
            break;
        case LevelTransitionType.TRANSITION_UP:
            NewRoomTriggers();
            levelTransition = new LevelTransitionUp(Managers.Game.currentLevel, Managers.Game.nextLevel, levelTransitionDuration);
            break;
        }

        // The cleaned screen appears only on a forward translation out of a non-menu level that
        // was not a restart. currentLevelComponent is still the level being left at this point.
        if (currentTransitionType == LevelTransitionType.TRANSITION_TRANSLATION &&
            !Managers.Game.currentLevelComponent.menuLevel && !levelRestarted)
        {
            GameObject goRoomCleanedScr = Instantiate(cleanedScreenPrefab) as GameObject;
            roomCleanedScr = goRoomCleanedScr.GetComponent<RoomCleanedScreen>();
            roomCleanedScr.Show();
        }
        // Reset on every activation, whether or not the screen was shown.
        levelRestarted = false;
    }
    
    /// <summary>
    /// Subscribed to hideAnimationFinished in OnDeactivate, so the screen object is removed only
    /// after its hide animation has played.
    /// </summary>
    protected void DestroyScreen()
    {
        Destroy(roomCleanedScr.gameObject);
    }
    
    public override void OnDeactivate()
    {
        base.OnDeactivate();
        // A forward translation that starts from a menu level closes the menu when the state ends.
        if (currentTransitionType == LevelTransitionType.TRANSITION_TRANSLATION &&
            Managers.Game.currentLevelComponent.menuLevel)
        {
            Managers.Game.DeactivateMenu();
        }
        if (roomCleanedScr != null)
        {
            roomCleanedScr.hideAnimationFinished += DestroyScreen;
            // Hides at once in redecoration mode, and over 0.3 otherwise.
            roomCleanedScr.Hide(Managers.Game.redecorationMode ? 0f : 0.3f);
        }
    }
    
    /// <summary>
    /// The transition is cleared first so that OnUpdate stops driving it. Rotation and upward
    /// transitions set no new state here, so code outside this method must move the game on. Unused
    /// assets are unloaded on every path.
    /// </summary>
    private void SetNextState()
    {
        levelTransition = null;
        if (currentTransitionType == LevelTransitionType.TRANSITION_TRANSLATION)
        {
            if (Managers.Game.redecorationMode)
            {
                Managers.Game.SetState(typeof(RedecorationBriefState));
            }
            else
            {
                Managers.Game.SetState(typeof(GameplayState));
            }
        }
        else if(currentTransitionType == LevelTransitionType.TRANSITION_TRANSLATION_BACK)
        {
            Managers.Game.SetState(typeof(MenuState));
        }
        Resources.UnloadUnusedAssets();
    }
    
    public override void OnUpdate()
    {
        // Null before activation, after SetNextState, or when no switch case matched; in each case
        // the frame does nothing.
        if (levelTransition != null)
        {
            // done is checked before Update, so the state switch happens on the frame after the
            // transition sets done.
            if (levelTransition.done)
            {
                SetNextState();
            }
            else
            {
                levelTransition.Update(Time.deltaTime);   
            }
        }
    }
    
    /// <summary>
    /// While a transition is running this only marks it done, and the next OnUpdate calls
    /// SetNextState; with none running it switches state at once.
    /// </summary>
    public void TransitionFinished()
    {
        if (levelTransition != null)
        {
            levelTransition.done = true;
        }
        else
        {
            SetNextState();
        }
    }
}
