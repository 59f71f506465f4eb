/*
 * Switches the game between screens by turning their root objects on and off. Awake publishes each
 * screen's script component as a static, so other managers such as InputMgr can reach them. Start
 * then picks the first screen. SetSceneState is the single entry point: it stores the new state,
 * runs TransitionOut on the recorded previous state, and runs Transitions on the new one, which
 * records it for next time. Last, it hands the state to InputMgr. Camera effects and GUI states
 * are switched alongside the objects.
 */
using UnityEngine;
using System;

[System.Serializable]
public class SceneMgr : MonoBehaviour
{
    public bool overrideStart = false;
    public Scenes startSceneOverrideState = Scenes.Splash;
    
	public GameObject splashObj;
	public GameObject mainMenuObj;
	public GameObject gameplayObj;
	public GameObject pauseObj;
	public GameObject optionsObj;
	public GameObject demoObj;
	public GameObject langSelectObj;
	public GameObject unlockObj;
	public GameObject creditsObj;
	public GameObject scoresObj;
	
	public static SplashSrc splashSrc;
	public static MainMenuSrc mainMenuSrc;
	public static GameplaySrc gameplaySrc;
	public static PauseSrc pauseSrc;
	public static OptionsSrc optionsSrc;
	public static DemoSrc demoSrc;
	public static LangSelectSrc langSelectSrc;
	public static UnlockSrc unlockSrc;
	public static CreditsSrc creditsSrc;
	public static ScoresSrc scoresSrc;
	
	private int currentState = -1;
	private int prevState = -1;

	public void Awake()
	{
		// These checks only log; Awake goes on to the lookups below either way.
		if( !splashObj ) { Debug.Log("First specify splashObj scene object in Globals/SceneMgr!"); }
		if( !gameplayObj ) { Debug.Log("First specify scene1Obj scene object in Globals/SceneMgr!"); }
		
		// A static is filled only while it is empty, so a later SceneMgr instance keeps the
		// components found first.
		if( !splashSrc ) { splashSrc = (SplashSrc)splashObj.GetComponent( typeof(SplashSrc) ); }
		if( !mainMenuSrc ) { mainMenuSrc = (MainMenuSrc)mainMenuObj.GetComponent( typeof(MainMenuSrc) ); }
		if( !gameplaySrc ) { gameplaySrc = (GameplaySrc)gameplayObj.GetComponent( typeof(GameplaySrc) ); }
		if( !pauseSrc ) { pauseSrc = (PauseSrc)pauseObj.GetComponent( typeof(PauseSrc) ); }
		if( !optionsSrc ) { optionsSrc = (OptionsSrc)optionsObj.GetComponent( typeof(OptionsSrc) ); }
		if( !demoSrc ) { demoSrc = (DemoSrc)demoObj.GetComponent( typeof(DemoSrc) ); }
		if( !unlockSrc ) { unlockSrc = (UnlockSrc)unlockObj.GetComponent( typeof(UnlockSrc) ); }
		if( !scoresSrc ) { scoresSrc = (ScoresSrc)scoresObj.GetComponent( typeof(ScoresSrc) ); }
	}
	
	public void Start()
	{
		// Chooses in priority order: the inspector override, then language selection when that
		// preference is 1, else Splash.
		if( overrideStart ) { SetSceneState( (int)startSceneOverrideState ); }
		else if( Globals.instance.GetShowLangSelectPref() == 1 )
		{
			SetSceneState( (int)Scenes.LangSelectMenu );
		}
		else { SetSceneState( (int)Scenes.Splash ); }
	}
		
	public void DebugInput()
	{
		// Cycles through the state values 0 to 9. For example, 9 becomes 10 and wraps to 0, and a
		// starting -1 becomes 0. The +10 keeps the modulo non-negative.
		currentState = currentState + 1;
		
		currentState = ((int)currentState+10)%10;
		
		SetSceneState(currentState);
	}
	
	// in case needed later
	public object GetSceneState()
	{
		// Boxes the int as a Scenes value. A number with no named member still yields an object.
		return Enum.ToObject( typeof(Scenes), currentState );
	}
	
	public void SetSceneState( int state )
	{
		// A negative state, for example -1, opens the inspector's override scene.
		if( state < 0 ) { currentState = (int)startSceneOverrideState; } // -1 note: override won't be allowed again until game is restarted. (it's for testing individual levels in dev mode, not cond0 mode)
		else { currentState = state; }
		
		// Order matters: TransitionOut must read prevState before Transitions overwrites it.
		// Setting the same state again deactivates that screen and then reactivates it.
		TransitionOut( prevState );
		Transitions( currentState );
		// Input switches last, after the new screen's objects are active.
		UpdateInputState();
	}
	
	// create custom based on state
	public void UpdateInputState() { Globals.inputMgr.SetInputState( currentState ); }
	
	/// <summary>
	/// The parameter hides the field of the same name. Callers pass the field.
	/// </summary>
	public void TransitionOut( int prevState )
	{
		switch( prevState )
		{
			case (int)Scenes.DoNothing:
				break;
			case (int)Scenes.Splash:
				splashObj.SetActiveRecursively(false);
				break;
			case (int)Scenes.MainMenu:
				mainMenuObj.SetActiveRecursively(false);
				break;
			case (int)Scenes.Gameplay:
				// The camera stops following before the player and gameplay objects are
				// deactivated. The player is turned off only when Globals.playerTr is set.
				Globals.camMgr.SetCamState((int)CamMgr.CamStates.DoNothing); // also for safety reasons
				if(Globals.playerTr) { Globals.player.SetActiveRecursively(false); }
				gameplayObj.SetActiveRecursively(false);
				break;
			case (int)Scenes.PauseMenu:
				pauseObj.SetActiveRecursively(false);
				break;
			case (int)Scenes.OptionsMenu:
				optionsObj.SetActiveRecursively(false);
				Globals.camMgr.SetCamScreenFX( "blur", false );
				break;
			// LevelSuccess and PathSelect own no object here. Their entry only sets a GUI state,
			// so leaving them does nothing.
			case (int)Scenes.LevelSuccess:
				break;
			case (int)Scenes.DemoMenu:
				demoObj.SetActiveRecursively(false);
				Globals.camMgr.SetCamScreenFX( "blur", false );
				Globals.camMgr.SetCamScreenFX( "noise", false );
				break;
			case (int)Scenes.LangSelectMenu:
				langSelectObj.SetActiveRecursively(false);
				break;
			case (int)Scenes.UnlockMenu:
				unlockObj.SetActiveRecursively(false);
				break;
			case (int)Scenes.CreditsMenu:
				creditsObj.SetActiveRecursively(false);
				break;
			case (int)Scenes.PathSelect:
				break;
			case (int)Scenes.Scores:
				scoresObj.SetActiveRecursively(false);
				break;
		}
	}
	
	public void Transitions( int state )
	{
		// Records the state being entered, so the next SetSceneState can undo it in TransitionOut.
		prevState = state;
		
		switch( state )
		{
			case (int)Scenes.DoNothing:
				break;
			case (int)Scenes.Splash:
				splashObj.SetActiveRecursively(true);
				break;
			case (int)Scenes.MainMenu:
				mainMenuObj.SetActiveRecursively(true);
				break;
			case (int)Scenes.Gameplay:
				gameplayObj.SetActiveRecursively(true);
				Globals.camMgr.SetCamState((int)CamMgr.CamStates.CamFollow); // frontSpying
				break;
			case (int)Scenes.PauseMenu:
				pauseObj.SetActiveRecursively(true);
				break;
			case (int)Scenes.OptionsMenu:
				optionsObj.SetActiveRecursively(true);
                Globals.camMgr.SetCamScreenFX( "blur", true );
				break;
			case (int)Scenes.LevelSuccess:
				Globals.guiMgr.SetGuiState( (int)GuiStates.LevelSuccessGUI );
				break;
			case (int)Scenes.DemoMenu:
				demoObj.SetActiveRecursively(true);
				Globals.guiMgr.SetGuiState( (int)GuiStates.DemoGUI );
				Globals.camMgr.SetCamScreenFX( "blur", true );
				break;
			case (int)Scenes.LangSelectMenu:
				langSelectObj.SetActiveRecursively(true);
				Globals.camMgr.SetCamScreenFX( "noise", true );
				break;
			case (int)Scenes.UnlockMenu:
				unlockObj.SetActiveRecursively(true);
				Globals.guiMgr.SetGuiState( (int)GuiStates.UnlockGUI );
				Globals.camMgr.SetCamScreenFX( "blur", true );
				break;
			case (int)Scenes.CreditsMenu:
				creditsObj.SetActiveRecursively(true);
				Globals.camMgr.SetCamScreenFX( "blur", true );
				break;
			case (int)Scenes.PathSelect:
				Globals.guiMgr.SetGuiState( (int)GuiStates.PathSelectGUI );
				break;
			case (int)Scenes.Scores:
				scoresObj.SetActiveRecursively(true);
				Globals.guiMgr.SetGuiState( (int)GuiStates.ScoresGUI );
				break;
		}
	}
	
} // End Class
