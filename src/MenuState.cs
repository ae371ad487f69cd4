/*
 * Main menu state. Activation plays the state's music, lets the game manager start the menu, shows
 * the main menu HUD and destroys the game HUD, which also removes the pause menu. Deactivation
 * fades the music out, then hides and destroys the main menu.
 */
using UnityEngine;

public class MenuState : GameState
{
    private GameObject startButton;
    private float authTimer = 0;
        
    private void Start() 
    {
    }

    public override void OnActivate()
    {
        base.OnActivate();
        Managers.MusicManager.PlayMusic(musicFile);
        
        Managers.Game.MenuStart();
        
        Managers.MainMenuHUD().Show();
        
        Managers.DestroyGameHUD();
    }

    public override void OnDeactivate()
    {
        base.OnDeactivate();

        Managers.MusicManager.StopMusic(true);

        // MainMenuHUD builds a menu if none is live, so Hide always has an instance to act on
        // before it is destroyed.
        Managers.MainMenuHUD().Hide();
        Managers.DestroyMainMenuHUD();

    }

    public override void OnUpdate()
    {
    }

    private void ServiceReadyHandler() {

    }

    private void SyncFailHandler(string str) {     
    
    }

    private void NewGameDataHandler() {

    }

}
