using System;using System.Collections;using System.Collections.Generic;using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GUIMgr : MonoBehaviour
{
	public bool overrideStart = false;
	
	public GuiStates activeGUI = GuiStates.LangSelectGUI;
	
	public Transform guiRoot;
	
	public GameObject guiMainMenuObj;
	public GameObject guiGameplayObj;
	public GameObject guiPauseObj;
	public GameObject guiOptionsObj;
	public GameObject guiLevelSuccessObj;
	public GameObject guiDemoObj;
	public GameObject guiLangSelectObj;
	public GameObject guiUnlockObj;
	public GameObject guiCreditsObj;
	public GameObject guiPathSelectObj;
	public GameObject guiScoresObj;
	
	public static GuiMainMenuSrc guiMainMenuSrc;
	public static GuiGameplaySrc guiGameplaySrc;
	public static GuiPauseSrc guiPauseSrc;
	public static GuiOptionsSrc guiOptionsSrc;
	public static GuiLevelSuccessSrc guiLevelSuccessSrc;
	public static GuiDemoSrc guiDemoSrc;
	public static GuiLangSelectSrc guiLangSelectSrc;
	public static GuiUnlockSrc guiUnlockSrc;
	public static GuiCreditsSrc guiCreditsSrc;
	public static GuiPathSelectSrc guiPathSelectSrc;
	public static GuiScoresSrc guiScoresSrc;
	
	public Transform gui3DPlayerRoot;
	public Transform gui3DPlayerCore;
	public Transform gui3DPlayerShell;
	
	public Transform gui3DSavePadRoot;
	public Transform gui3DSavePadCore;
	public Transform gui3DSavePadShell;
	
	public Transform gui3DBouncyRoot;
	public ParticleEmitter gui3DBouncyParticles;
	public TextMesh gui3DBouncyTextMesh;
	public ParticleEmitter gui3DBouncyLerpParticles;
	
	
	public GUISkin guiSkin;
	public int guiWindowSize = 400;
	Rect guiWindowRect;
	
	int currentState = 0, prevState = 0;
	
	public void Awake()
	{
		// Centres a square window of guiWindowSize on the screen; with the default 400 on a
		// 1280x720 screen the rect starts at (440, 160).
		guiWindowRect = new Rect(
			(Screen.width * 0.5f) - (guiWindowSize * 0.5f),
			(Screen.height * 0.5f) - (guiWindowSize * 0.5f),
			guiWindowSize,
			guiWindowSize);
	}
	
	public void  Start()
	{
		// The component references are static and only filled when empty, so a second GUIMgr
		// instance reuses whatever the first one found.
		if(!guiMainMenuSrc)	guiMainMenuSrc = (GuiMainMenuSrc) guiMainMenuObj.GetComponent(typeof(GuiMainMenuSrc));
		if(!guiGameplaySrc)	guiGameplaySrc = (GuiGameplaySrc) guiGameplayObj.GetComponent(typeof(GuiGameplaySrc));
		if(!guiPauseSrc)	guiPauseSrc = (GuiPauseSrc) guiPauseObj.GetComponent(typeof(GuiPauseSrc));
		if(!guiOptionsSrc)	guiOptionsSrc = (GuiOptionsSrc) guiOptionsObj.GetComponent(typeof(GuiOptionsSrc));
		if(!guiLevelSuccessSrc)	guiLevelSuccessSrc = (GuiLevelSuccessSrc) guiLevelSuccessObj.GetComponent(typeof(GuiLevelSuccessSrc));
		if(!guiDemoSrc)	guiDemoSrc = (GuiDemoSrc) guiDemoObj.GetComponent(typeof(GuiDemoSrc));
		if(!guiLangSelectSrc)	guiLangSelectSrc = (GuiLangSelectSrc) guiLangSelectObj.GetComponent(typeof(GuiLangSelectSrc));
		if(!guiUnlockSrc)	guiUnlockSrc = (GuiUnlockSrc) guiUnlockObj.GetComponent(typeof(GuiUnlockSrc));
		if(!guiCreditsSrc)	guiCreditsSrc = (GuiCreditsSrc) guiCreditsObj.GetComponent(typeof(GuiCreditsSrc));
		if(!guiPathSelectSrc)	guiPathSelectSrc = (GuiPathSelectSrc) guiPathSelectObj.GetComponent(typeof(GuiPathSelectSrc));
		if(!guiScoresSrc)	guiScoresSrc = (GuiScoresSrc) guiScoresObj.GetComponent(typeof(GuiScoresSrc));
		
		// Without overrideStart no screen is entered here, and the activeGUI value set in the
		// editor only takes effect once SetGuiState is called elsewhere.
		if(overrideStart)
			SetGuiState((int) activeGUI);
	}
	
	//hack - temp debugging pass GUI's
	public void DebugInput (){
		currentState += 1;
		// Adding 11 before the modulo keeps the result in 0..10 even if currentState had gone
		// negative; for example 10 + 1 gives 11, which wraps to 0.
		currentState = (currentState + 11) % 11; //to prevent -1s
		SetGuiState(currentState);
	}
	
	public void SetGuiState(int state)
	{
		// Passing 100 swaps the current and previous states instead of selecting a screen, so two
		// calls with 100 toggle between the same pair of GUIs. Any real state equal to 100 would
		// be taken as this swap.
		if(state == 100) //100 is to pass previous GUI
		{
			int temp = currentState;
			currentState = prevState;
			prevState = temp;
		}
		else
			prevState = currentState;
		
		// For a normal state prevState now holds the old value; for 100 the swap above has already
		// set currentState, so it must not be overwritten here.
		if(state != 100 && currentState != state)
			currentState = state;
			
		activeGUI = (GuiStates) currentState;
			
		// The old screen is exited before the new one is entered so the exit steps (blur off,
		// sound) run first and the entry steps can turn blur back on. If the same state is set
		// twice, both run on that state: it is deactivated and then reactivated.
		TransitionOut(prevState);
		Transitions(currentState);
		
		// Globals may already be gone during teardown, so the null and quitting checks guard the
		// coroutine start.
		if(Globals.instance != null) //dont want to execute this when OnDestroy is called
			if(!Globals.instance.GetIsQuitting())
				Globals.instance.StartCoroutine(Globals.instance.SetDemoTimeOverallPref());
	}
	
	public void TransitionOut (int precedingState){
		
		switch(precedingState){
			
			case (int) GuiStates.DoNothing:
				break;
			
			case (int) GuiStates.IntroGUI:
				break;
				
			//Exit main menu GUI
			case (int) GuiStates.MainMenuGUI:
				guiMainMenuObj.SetActiveRecursively(false);
				break;
			
			//Exit gameplay HUD GUI
			case (int) GuiStates.GameplayGUI:
				guiGameplayObj.SetActiveRecursively(false);
				break;
				
			//Exit pause GUI
			case (int) GuiStates.PauseGUI:
				Globals.soundMgr.PlayGuiSound("jumpBSnd");
				Globals.camMgr.SetCamScreenFX("blur", false);
				guiPauseObj.SetActiveRecursively(false);
				break;
				
			//Exit options GUI
			case (int) GuiStates.OptionsGUI:
				Globals.soundMgr.PlayGuiSound("jumpBSnd");
				Globals.camMgr.SetCamScreenFX("blur", false);
				guiOptionsObj.SetActiveRecursively(false);
				break;
			
			//Exit level success GUI
			case (int) GuiStates.LevelSuccessGUI:
				guiLevelSuccessObj.SetActiveRecursively(false);
				break;
				
			//Exit demo GUI
			case (int) GuiStates.DemoGUI:
				guiDemoObj.SetActiveRecursively(false);
				break;
				
			//Exit language select GUI
			case (int) GuiStates.LangSelectGUI:
				guiLangSelectObj.SetActiveRecursively(false);
				break;
				
			//Exit unlock GUI
			case (int) GuiStates.UnlockGUI:
				Globals.soundMgr.PlayGuiSound("jumpBSnd");
				Globals.camMgr.SetCamScreenFX("blur", false);
				guiUnlockObj.SetActiveRecursively(false);
				break;
			
			//Exit credits GUI
			case (int) GuiStates.CreditsGUI:
				Globals.soundMgr.PlayGuiSound("jumpBSnd");
				guiCreditsObj.SetActiveRecursively(false);
				break;
			
			//Exit path select GUI
			case (int) GuiStates.PathSelectGUI:
				Globals.camMgr.SetCamScreenFX("blur", false);
				guiPathSelectObj.SetActiveRecursively(false);
				break;
			
			//Exit scores GUI
			case (int) GuiStates.ScoresGUI:
				Globals.soundMgr.PlayGuiSound("jumpBSnd");
				Globals.camMgr.SetCamScreenFX("blur", false);
				guiScoresObj.SetActiveRecursively(false);
				break;
			
			default:
				break;
			
		}
	}
	
	public void Transitions (int state){
		
		switch(state){
			
			case (int) GuiStates.DoNothing:
				break;
			
			case (int) GuiStates.IntroGUI:
				break;
			
			//Load main menu
			case (int) GuiStates.MainMenuGUI:
				Globals.inputMgr.SetInputState((int) InputStates.MainMenuState);
				guiMainMenuObj.SetActiveRecursively(true);
				break;
			
			//Load gameplay HUD
			case (int) GuiStates.GameplayGUI:
				guiGameplayObj.SetActiveRecursively(true);
				Globals.inputMgr.SetInputState((int) InputStates.GameplayState);
				break;
				
			//Load pause GUI
			case (int) GuiStates.PauseGUI:
				Globals.soundMgr.PlayGuiSound("jumpASnd");
				
				Globals.camMgr.SetBlurAmount(2);
				Globals.camMgr.SetCamScreenFX("blur", true);
				
				Globals.inputMgr.SetInputState((int) InputStates.GameplayState);
				guiPauseObj.SetActiveRecursively(true);
				break;
				
			//Load options GUI
			case (int) GuiStates.OptionsGUI:
				Globals.soundMgr.PlayGuiSound("jumpASnd");
				
				Globals.camMgr.SetBlurAmount(2);
				Globals.camMgr.SetCamScreenFX("blur", true);
				
				Globals.inputMgr.SetInputState((int) InputStates.OptionsState);
				guiOptionsObj.SetActiveRecursively(true);
				break;
			
			//Load level success GUI
			case (int) GuiStates.LevelSuccessGUI:
				guiLevelSuccessObj.SetActiveRecursively(true);
				Globals.inputMgr.SetInputState((int) InputStates.LevelSuccessState);
				break;
				
			//Load demo GUI
			case (int) GuiStates.DemoGUI:
				Globals.soundMgr.PlayGuiSound("jumpASnd");
				
				Globals.camMgr.SetBlurAmount(2);
				Globals.camMgr.SetCamScreenFX("blur", true);
				
				Globals.inputMgr.SetInputState((int) InputStates.DemoState);
				guiDemoObj.SetActiveRecursively(true);
				break;
				
			//Load language select GUI
			case (int) GuiStates.LangSelectGUI:
				Globals.soundMgr.PlayGuiSound("jumpASnd");
				
				Globals.inputMgr.SetInputState((int) InputStates.LangSelectState);
				guiLangSelectObj.SetActiveRecursively(true);
				break;
				
			//Load unlock GUI
			case (int) GuiStates.UnlockGUI:
				Globals.soundMgr.PlayGuiSound("jumpBSnd");
				
				Globals.inputMgr.SetInputState((int) InputStates.UnlockState);
				guiUnlockObj.SetActiveRecursively(true);
				break;
			
			//Load credits GUI
			case (int) GuiStates.CreditsGUI:
				Globals.soundMgr.PlayGuiSound("jumpASnd");
				Globals.inputMgr.SetInputState((int) InputStates.CreditsState);
				
				guiCreditsObj.SetActiveRecursively(true);
				break;
			
			//Load Path Select GUI
			case (int) GuiStates.PathSelectGUI:
				Globals.soundMgr.PlayGuiSound("jumpASnd");
				
				Globals.camMgr.SetBlurAmount(2);
				Globals.camMgr.SetCamScreenFX("blur", true);
				
				Globals.inputMgr.SetInputState((int) InputStates.PathSelectState);
				guiPathSelectObj.SetActiveRecursively(true);
				break;
			
			//Load Scores GUI
			case (int) GuiStates.ScoresGUI:
				Globals.soundMgr.PlayGuiSound("jumpASnd");
				
				Globals.camMgr.SetBlurAmount(2);
				Globals.camMgr.SetCamScreenFX("blur", true);
				
				Globals.inputMgr.SetInputState((int) InputStates.ScoresState);
				guiScoresObj.SetActiveRecursively(true);
				break;
			
			default:
				break;
			
		}
	}
	
	public GUISkin GetGuiSkin (){
		return guiSkin;
	}
	
	public object GetGuiState (){
		// Returns the state boxed as a GuiStates value rather than the raw int.
		return System.Enum.ToObject(typeof(GuiStates), currentState);
	}
	
	/// <summary>
	/// This is the only setter, and it returns the stored rect so callers take the retained value
	/// back.
	/// </summary>
	public Rect SetGuiWindowRect (Rect newGuiWindowRect){ //guiWindowRect can only be set here so return values can dictate new retained values (window ratio change)
		guiWindowRect = newGuiWindowRect;
		return guiWindowRect;
	}
	
	public Rect GetGuiWindowRect (){
		return guiWindowRect;
	}
	
	public void  SetGui3DColor ( Material playerMat ,   Color playerColor  ){
		// sharedMaterial is the asset shared by every renderer using it, so these colour changes
		// reach all objects with that material, not only the GUI copy.
		gui3DPlayerCore.renderer.sharedMaterial = playerMat;
		gui3DPlayerCore.renderer.sharedMaterial.color = playerColor;
		
		gui3DPlayerShell.renderer.sharedMaterial.color = playerColor;
		Color shellColor = gui3DPlayerShell.renderer.sharedMaterial.color;
		// The shell is set to the player colour and then given half alpha, so it always ends at
		// 0.5 alpha whatever alpha playerColor carried.
		shellColor.a = 0.5f; //alpha doesnt cange via above
		gui3DPlayerShell.renderer.sharedMaterial.color = shellColor;
		
		//savePad stays consistent
		
		//bouncy
		gui3DBouncyTextMesh.renderer.sharedMaterial.color = playerColor;
		
	}
	
	public void SetGui3DPosition()
	{
		//GUI player object are based on middleLeft
		gui3DPlayerRoot.position = Globals.mainCam.ViewportToWorldPoint(new Vector3(0.2f * -1, 0.05f * -1, Globals.mainCam.nearClipPlane + 5));
		
		//savePad ojbect are based on bottomRight
		gui3DSavePadRoot.position = Globals.mainCam.ViewportToWorldPoint(new Vector3(1.2f, 0.05f * -1, Globals.mainCam.nearClipPlane + 5));
	}
	
	public void DoDisableGui3D()
	{
		gui3DPlayerRoot.gameObject.SetActiveRecursively(false);
		
		// The save pad shrinks over one second before it deactivates, while the player and bouncy
		// roots turn off at once.
		Globals.guiMgr.StartCoroutine(Globals.guiMgr.SetGui3DSavePadActive(false)); //lerps away to zero scale
		gui3DBouncyRoot.gameObject.SetActiveRecursively(false);
	}
	
	public IEnumerator SetGui3DPlayerActive(bool state)
	{
		if(state == true)
		{
			//hack - i know this is a nasty way of setting scale but values are different than hard coded on prefab whom is also in use in-game for another purpose
			gui3DPlayerShell.localScale = new Vector3(2,2,2);
			// The core starts at zero scale so the lerp below grows it from nothing; activating
			// first lets the lerp run on an active object.
			gui3DPlayerCore.localScale = new Vector3(0,0,0);
			gui3DPlayerRoot.gameObject.SetActiveRecursively(true);
			
			//do not wait to execute next method! seems that SetActive breaks execution or something so both coroutines wont run when waiting
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DPlayerCore, Vector3.zero, Vector3.one, 1.0f));
		}
		else
		{
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DPlayerCore, Vector3.one, Vector3.zero, 1.0f));
			
			//shell will lerp itself to zero via script - this isnt an issue for above because i hard code the value on prefab instead of here (which ignores editor value)
			
			yield return new WaitForSeconds(1.0f); //dont deactivate until lerp away if finished
			gui3DPlayerRoot.gameObject.SetActiveRecursively(false);
		}
	}
	
	public IEnumerator DoGUI3DPlayerShellAlphaScale (float newMaxScaleDuration) //stops bright effect of overlapping z fight when shell is scaled up
	{
		float ratioValue;
		float starValue =  2.15f; //starting value before the scale will become "pool" more darks (a la hud lerps backward)
		
		for (float t = 0f; t < newMaxScaleDuration; t += Time.deltaTime) //scales shell up which overlaps with core causing a bright effect (affects shell alpha scale)
		{
			// The scale falls linearly from 2.15 at t = 0 toward 1.15 as t nears
			// newMaxScaleDuration; for example halfway through it is 1.65.
			ratioValue = starValue - t / newMaxScaleDuration;
			Vector3 shellScale = gui3DPlayerShell.localScale;
			shellScale.x = ratioValue;
			shellScale.y = ratioValue;
			shellScale.z = ratioValue;
			gui3DPlayerShell.localScale = shellScale;
			
			// The check runs after the scale is written, so one last frame of scaling is applied
			// before the coroutine stops.
			if(!Globals.playerMove.GetMaxScaleActive())
				yield break; //skip processing below if move state ends prematurely
				
			yield return null;
		}
	}
	
	public IEnumerator DoGUI3DPlayerShellAlphaPingPong ( float startValue ,   float endValue ,   float duration  ){
		
		while(Globals.playerMove.GetMaxScaleActive())
		{
			// The flag is read each frame, so the early exits inside the loops fire as soon as the
			// state ends, partway through a cycle.
			for (float t = 0f; t < duration; t += Time.deltaTime){
				float value = Mathf.Lerp(startValue, endValue, t / duration);
				Color fadeColor = gui3DPlayerShell.renderer.sharedMaterial.color;
				fadeColor.a = value;
				gui3DPlayerShell.renderer.sharedMaterial.color = fadeColor;
				
				if(!Globals.playerMove.GetMaxScaleActive())
				{
					yield break; //skip processing below if move state ends prematurely
				}
				
				yield return null;
			}
			
			// The lerp stops just short of t = duration, so the exact end alpha is written after
			// the loop.
			float endValueStore = endValue;
			Color endColor = gui3DPlayerShell.renderer.sharedMaterial.color;
			endColor.a = endValueStore;
			gui3DPlayerShell.renderer.sharedMaterial.color = endColor;
			
			for (float t = 0f; t < duration; t += Time.deltaTime){
				float value = Mathf.Lerp(endValue, startValue, t / duration);
				Color fadeColor = gui3DPlayerShell.renderer.sharedMaterial.color;
				fadeColor.a = value;
				gui3DPlayerShell.renderer.sharedMaterial.color = fadeColor;
				
				if(!Globals.playerMove.GetMaxScaleActive())
				{
					yield break; //skip processing below if move state ends prematurely
				}
				
				yield return null;
			}
			
			// Likewise the start alpha is restored exactly before the next cycle.
			Color startColor = gui3DPlayerShell.renderer.sharedMaterial.color;
			startColor.a = startValue;
			gui3DPlayerShell.renderer.sharedMaterial.color = startColor;
		}
		
	}
	
	public IEnumerator SetGui3DSavePadActive ( bool state  ){
		
		if(state == true)
		{
			//hack - I know this is nasty but required because this will get called before coroutine above (which plugs in the scale before looping it)
			gui3DSavePadShell.localScale = new Vector3(2,2,2);
			// Core and shell are reset before activation so the grow lerp always starts from zero
			// whatever scale was left behind.
			gui3DSavePadCore.localScale = Vector3.zero;
			gui3DSavePadRoot.gameObject.SetActiveRecursively(true);
			
			//do not wait to execute next method! seems that SetActive breaks execution or something so both coroutines wont run when waiting
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DSavePadCore, Vector3.zero, Vector3.one, 1.0f));
		}
		else
		{
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DSavePadCore, Vector3.one, Vector3.zero, 1.0f));
			
			// The wait equals the one second shrink, so the root is not deactivated mid-lerp.
			yield return new WaitForSeconds(1.0f); //dont deactivate until lerp away is finished
			gui3DSavePadRoot.gameObject.SetActiveRecursively(false);
		}
	}
	
	public Transform GetGui3DSavePadCore ()
	{
		return gui3DSavePadCore;
	}
	
	public Transform GetGui3DSavePadShell ()
	{
		return gui3DSavePadShell;
	}
	
	public void SetGui3DSavePadBrightness ( float existingSavePadRestoreBrightness  ){
		//get current color, convert to HSB, change brightness, revert back to color
		HSBColor tempHSBColor = HSBColor.FromColor(gui3DSavePadCore.renderer.sharedMaterial.color);
		tempHSBColor.b = existingSavePadRestoreBrightness;
		gui3DSavePadCore.renderer.sharedMaterial.color = HSBColor.ToColor(tempHSBColor);
	}
	
	public IEnumerator SetGui3DBouncyActive(bool state)
	{
		if(state == true)
		{
			// The root is zeroed before activation so no frame is drawn at full size before the
			// lerp, which starts from (0, 0.5, 0).
			gui3DBouncyRoot.localScale = new Vector3(0,0,0);
			gui3DBouncyRoot.gameObject.SetActiveRecursively(true);
			
			float scaleTime = 1.0f;
			
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DBouncyRoot, new Vector3(0,0.5f,0), Vector3.one, scaleTime));
			
			//resize particles (particles are a normal scale at this point unless admin change set them otherwise temporarily)
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.LerpParticleMinSize(gui3DBouncyParticles, 0.35f, 1.5f, scaleTime));
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.LerpParticleMaxSize(gui3DBouncyParticles, 0.35f, 1.5f, scaleTime));
		}
		else
		{
			float scaleTime = 1.0f;
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DBouncyRoot, Vector3.one, Vector3.zero, scaleTime));
			
			//resize particles (particles are a normal scale at this point unless admin change set them otherwise temporarily)
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.LerpParticleMinSize(gui3DBouncyParticles, 1.5f, 0.35f, scaleTime));
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.LerpParticleMaxSize(gui3DBouncyParticles, 1.5f, 0.35f, scaleTime));
			
			// Deactivation waits for scaleTime so the shrink and particle lerps can finish.
			yield return new WaitForSeconds(scaleTime);
			gui3DBouncyRoot.gameObject.SetActiveRecursively(false);
		}
	}
	
	public IEnumerator SetGui3DBouncyCountSession ( int amount  ){
		
		float pauseTime = 0.75f; //do not change
		
		//play lerp particles when player bounces
		if(!Globals.playerMove.GetForceFieldHitActive())
			StartCoroutine(Do3DBouncyLerpParticles(pauseTime));
				
		// The text changes only after the pause so it updates as the lerp particles arrive;
		// pauseTime is also what Do3DBouncyLerpParticles receives.
		yield return new WaitForSeconds(pauseTime);
		
		//boundy gui text update delayed because of the above lerp particles
		if(SceneMgr.gameplaySrc.GetActiveExitCondition() > 0 && Globals.instance.GetCurrentGameModePref() != (int)GameModes.GameModeNone)
		{
			gui3DBouncyTextMesh.text = "x" + Globals.scoreMgr.GetMaxBounceCountSession() + "/" + SceneMgr.gameplaySrc.GetStartExitCondition();
		}
		else
		{
			gui3DBouncyTextMesh.text = "x" + amount;
		}
		
	}
	
	public IEnumerator SetGui3DBouncyRootActive ( bool state  ){
		
		if(state == true)
		{
			gui3DBouncyRoot.localScale = new Vector3(0,0,0);
			gui3DBouncyRoot.gameObject.SetActiveRecursively(true);
			
			// This variant uses a 0.5 second scale and leaves the particle sizes as they are.
			float lerpDuration = 0.5f;
			
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DBouncyRoot, new Vector3(0,0.5f,0), Vector3.one, lerpDuration));
		}
		else
		{
			float lerpDuration = 0.5f;
			Globals.gameUtils.StartCoroutine(Globals.gameUtils.ScaleLerpLocal(gui3DBouncyRoot, Vector3.one, Vector3.zero, lerpDuration));
			yield return new WaitForSeconds(lerpDuration);
			gui3DBouncyRoot.gameObject.SetActiveRecursively(false);
		}
		
	}
	
	public IEnumerator Do3DBouncyLerpParticles ( float duration  ){
		
		Vector3 startPos = new Vector3(0,1,0);
		// The end position is the bouncy particle emitter's local position, so the lerp particles
		// travel from (0,1,0) onto it.
		Vector3 endPos = gui3DBouncyParticles.transform.localPosition;
		
		gui3DBouncyLerpParticles.transform.localPosition = startPos;
		gui3DBouncyLerpParticles.emit = true;
		
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.LerpParticleMinSize(gui3DBouncyLerpParticles, 0.35f, 1.5f, duration));
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.LerpParticleMaxSize(gui3DBouncyLerpParticles, 0.35f, 1.5f, duration));
		Globals.gameUtils.StartCoroutine(Globals.gameUtils.MoveLerpLocal(gui3DBouncyLerpParticles.transform, startPos, endPos, duration)); //stops artifacting at end of lerp
		
		// Emission stops 0.05 seconds before the move ends; with the 0.75 pause this is 0.7
		// seconds.
		yield return new WaitForSeconds(duration - 0.05f); //wait for lerp duration minus when end position is reached (turn off just before its drawn)
		gui3DBouncyLerpParticles.emit = false;
	}
	
	public bool GetGui3DBouncyRootActive ()
	{
		// This reads the root's own active flag.
		return gui3DBouncyRoot.gameObject.active;
	}
}
