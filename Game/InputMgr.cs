/*
 * Relays player input to whichever screen is active: each frame Update passes currentState to FSM,
 * which calls one handler that polls Unity's Input and forwards hits to that screen's script,
 * reached through the static fields on SceneMgr or GUIMgr. SceneMgr sets the state through
 * SetInputState, which runs Transitions only when the value changes. Entering Gameplay recomputes
 * the mouse scale inputPref. Gameplay also has its own sub-state, set through
 * SetInputGameplayState: 0 only watches for unpausing, and 1 drives player movement, turning and
 * pausing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InputMgr : MonoBehaviour
{
	public float inputPrefBase = 1.0f;
	/// <summary>
	/// Stays 0 until Transitions enters Gameplay. While it is 0, the horizontal axis reaches the
	/// player scaled to 0.
	/// </summary>
	private float inputPref = 0;
	
	private int currentState = 0;
	/// <summary>
	/// The gameplay sub-state: 0 watches only for unpause and 1 drives full play. Any other value
	/// ignores gameplay input. Changing it runs no transition code.
	/// </summary>
	private int gameplayInputState = 0;
		
	public void Start()
	{
	}
	
	public void Update()
	{
		// Runs the current state's handler once per frame. DoNothing, and any value with no case,
		// polls nothing.
		FSM(currentState);
	}

    public void SetInputState( int state )
    {
        // Repeating the current state does not rerun Transitions, so UpdateMouseStrength runs only
        // when Gameplay is entered from another state.
        if( currentState != state )
        {
            currentState = state;
            Transitions( currentState );
        }
    }
    
    public void SetInputGameplayState( int newGameplayInputState )
    {
        if( gameplayInputState != newGameplayInputState )
            gameplayInputState = newGameplayInputState;
    }
		
	public void FSM( int state )
	{
		switch( state )
		{
			case (int)Scenes.DoNothing:
				break;
			case (int)Scenes.Splash:
				SplashInput();
				break;
			case (int)Scenes.MainMenu:
				MainMenuInput();
				break;
			case (int)Scenes.Gameplay:
                // A new GameplayInput coroutine starts every frame in Gameplay, and each does its
                // input checks in the frame it starts. A wait inside one instance delays only that
                // instance's end, not the next frame's checks.
                StartCoroutine( GameplayInput() );
				break;
			case (int)Scenes.OptionsMenu:
				OptionsInput();
				break;
			case (int)Scenes.LevelSuccess:
				LevelSuccessInput();
				break;
			case (int)Scenes.DemoMenu:
				DemoInput();
				break;
			case (int)Scenes.LangSelectMenu:
				LangSelectInput();
				break;
			case (int)Scenes.UnlockMenu:
				UnlockInput();
				break;
			case (int)Scenes.CreditsMenu:
				CreditsInput();
				break;
			case (int)Scenes.PathSelect:
				PathSelectInput();
				break;
			case (int)Scenes.Scores:
				ScoresInput();
				break;
		}
	}
	
	public void Transitions( int state )
	{
		switch( state )
		{
			case (int)Scenes.DoNothing:
				break;
			case (int)Scenes.Gameplay:
				UpdateMouseStrength();
				break;
		}
	}
	
	public void TransitionOut( int prevState )
	{
		switch( prevState )
		{
			case (int)Scenes.DoNothing:
				break;
		}
	}
		
	public void SplashInput()
	{
		// Splash takes Return, Space, keypad Enter or Escape released, or a left mouse button
		// release.
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Escape) || Input.GetMouseButtonUp(0) )
			{ SceneMgr.splashSrc.UserInput(true); }
	}
	
	public void MainMenuInput()
	{
		// The repeated test inside the call gives the same result within one frame, so this
		// keyboard path always passes true.
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) )
			SceneMgr.mainMenuSrc.StartCoroutine( SceneMgr.mainMenuSrc.UserInput( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) ) );
		
		// Mouse clicks are forwarded only while the main menu reports it is not done. A key and a
		// click released in the same frame start two coroutines.
		if( Input.GetMouseButtonUp(0) && !SceneMgr.mainMenuSrc.GetDone() )
			SceneMgr.mainMenuSrc.StartCoroutine( SceneMgr.mainMenuSrc.UserInput( Input.GetMouseButtonUp(0) ) );
	}
	
	public IEnumerator GameplayInput()
	{
		switch(gameplayInputState)
		{
			case 0:
				if( Input.GetButtonUp("Pause") && SceneMgr.gameplaySrc.GetIsPaused() ) { SceneMgr.gameplaySrc.DoPauseUnPause(); } // Only do PauseUnPause if game is paused. This prevents inputMgr from relaying a Pause signal upon unpausing in the same frame (quite possible when gamepad controls are used).
				break;
			case 1:
				// Locks the cursor every frame of active play. SetLockCursor writes only when the
				// lock state differs.
				SetLockCursor(true);
				if( Input.GetButtonUp("Turn Around") )
				{
					Globals.playerMove.StartCoroutine( Globals.playerMove.FlipAround() );
					yield return new WaitForSeconds(1.0f);
				}
				else
				{
					// Once inputPref is positive, UserInput is sent every frame with the axis
					// scaled: for example, with inputPref 0.005 and the axis at 1, horizontal is
					// 0.005. Otherwise a zero input is sent.
					if( inputPref > 0 || Input.GetButton("Move Forward") || ( Input.GetAxis("Horizontal") != 0 ) )
                        Globals.playerMove.StartCoroutine( Globals.playerMove.UserInput( inputPref * Input.GetAxis("Horizontal"), 0, Input.GetButton("Move Forward") ) );
					else
						Globals.playerMove.StartCoroutine( Globals.playerMove.UserInput( 0, 0, false ) );
						
				}
				
				// Note: We do input.GetButtonUp("Pause") earlier to prevent constant pausing when pause key is pressed.
				if( Input.GetButtonUp("Pause") ) { SceneMgr.gameplaySrc.UserInput( Input.GetButtonUp("Pause") ); }
				break;
		}
		
		// Ends this coroutine instance after its single pass.
		yield return null;
	}
	
	public void OptionsInput()
	{
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Escape) )
			{ GUIMgr.guiOptionsSrc.UserInput(true); }
	}
	
	public void LevelSuccessInput()
	{
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Escape) )
			{ GUIMgr.guiLevelSuccessSrc.UserInput(true); }
	}
	
	public void DemoInput()
	{
		// Frees the cursor every frame that the demo menu is shown.
		SetLockCursor(false);
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Escape) )
			{ GUIMgr.guiDemoSrc.UserInput(true); }
	}
	
	public void LangSelectInput()
	{
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Escape) )
			{ GUIMgr.guiLangSelectSrc.UserInput(true); }
	}
	
	public void UnlockInput()
	{
		// Unlock accepts only Return or keypad Enter, not Space or Escape. Scores below does the
		// same.
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter) )
			{ GUIMgr.guiUnlockSrc.UserInput(true); }
	}
	
	public void CreditsInput()
	{
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Escape) )
			{ GUIMgr.guiCreditsSrc.UserInput(true); }
	}
	
	public void PathSelectInput()
	{
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp(KeyCode.Escape) )
			{ GUIMgr.guiPathSelectSrc.UserInput(true); }
	}
	
	public void ScoresInput()
	{
		if( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter) )
			{ GUIMgr.guiScoresSrc.UserInput(true); }
	}
		
	public void UpdateMouseStrength()
	{
		// Scales sensitivity per screen pixel: base 1, sensitivity 5 and width 1000 give 0.005. On
		// a 2000-pixel screen the same values give 0.0025.
		inputPref = inputPrefBase * Globals.instance.GetCurrentInputSensitivityPref() / Screen.width;
	}
	
	public void SetLockCursor( bool state )
	{
		// Both cases do the same thing: the comparison skips writing Screen.lockCursor when it
		// already holds the requested value.
		switch(state)
		{
			case true:
				if( Screen.lockCursor != state ) { Screen.lockCursor = state; }
				break;
			case false:
				if( Screen.lockCursor != state ) { Screen.lockCursor = state; }
				break;
		}
	}
}
