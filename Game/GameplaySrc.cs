/*
 * Runs a gameplay session: it loads a path's set of levels, moves between levels in that set,
 * handles pausing, tracks the exit objective and the bonus timer, and tears everything down on
 * quit. Start, or OnEnable when the component is re-enabled, runs DoStartingState. That loads or
 * reactivates the path's levels root, builds the sorted level list with InitLevels and passes the
 * chosen index to SetLevelState. SetLevelState chains LevelTransitionOut, LevelActivate and
 * LevelTransitions, and DoNextLevel re-enters it with nextLevel, so the prevLevel and nextLevel
 * fields carry state from one level to the next. The exit counter, force fields and bonus timer
 * change through SetExitCondition and DecrementActiveExitCondition, and Update counts the bonus
 * time down each frame.
 */
using System;
using System.Collections;
using System.Text;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GameplaySrc : MonoBehaviour
{
	/// <summary>
	/// When true, DoStartingState starts at startLevelOverrideState instead of the level returned
	/// by the tracking manager.
	/// </summary>
	public bool overrideStart;

	public int startLevelOverrideState;

	public Color ambientLightColor;

	public Texture movingPadTexture;

	public Texture dblJumpPadTexture;

	public Texture sinkPadTexture;

	public Texture anglePadTexture;

	public Transform prefabForceField;

	public Material anglePadMat;

	public Material dblJumpPadMat;

	public Material exitMat;

	public Material exitParticlesMat;

	public Material exitStageMat;

	public Material floorMat1;

	public Material floorMat2;

	public Material jumpPadMat1;

	public Material jumpPadMat2;

	public Material jumpPadMovingMat1;

	public Material jumpPadMovingMat2;

	public Material playerMat;

	public Material sinkPadMat;

	/// <summary>
	/// Start transform of the active level, read in LevelTransitions and matched onto the player.
	/// </summary>
	private Transform currentStartPos;

	private LevelInfo activeLevelInfo;

	private Transform exitTargetStage;

	private Transform exitTargetExit;

	/// <summary>
	/// Remaining count for the exit objective; DecrementActiveExitCondition lowers it, and reaching
	/// 0 completes the objective.
	/// </summary>
	private int activeExitCondition;

	/// <summary>
	/// Value the exit condition had when it was last set, kept unchanged while activeExitCondition
	/// counts down.
	/// </summary>
	private int startExitCondition;

	/// <summary>
	/// Direct children of currentLevelsRoot tagged "Level", sorted; a level index from
	/// SetLevelState selects an entry here.
	/// </summary>
	private ArrayList levelObjs;

	private Transform levelsRoot0;

	private Transform levelsRoot1;

	private Transform levelsRoot2;

	private Transform levelsRoot3;

	private int activeLevelInt;

	private GameObject activeLevelObj;

	/// <summary>
	/// Index of the level most recently entered; -2 means no level has been entered yet, which
	/// makes LevelTransitionOut skip its work and LevelActivate skip the session resets.
	/// </summary>
	private int prevLevel;

	/// <summary>
	/// Level to load on DoNextLevel; it is forced to -1 while ignoreNextLevel is set, and a
	/// negative value makes SetLevelState pause and switch to an end GUI instead of loading a
	/// level.
	/// </summary>
	private int nextLevel;

	private bool ignoreNextLevel;

	private Color fadeColor;

	/// <summary>
	/// Set 0.1 s after Start finishes; OnEnable uses it to tell a re-enable apart from the first
	/// activation.
	/// </summary>
	private bool allowInit;

	private bool blurInEffect;

	private bool isPaused;

	/// <summary>
	/// Selects which of levelsRoot0 to levelsRoot3 is used and, plus 2, which scene is loaded for
	/// that path.
	/// </summary>
	private int currentPath;

	private Color prevLevelFloor1Color;

	private Transform currentLevelsRoot;

	/// <summary>
	/// Force-field instances spawned by SetForceField(true, ...), kept so the off call can shrink
	/// and destroy them.
	/// </summary>
	private Array newForceFieldObjs;

	private bool objectiveCompleted;

	private bool isBonusScoring;

	private float bonusTimeRemaining;

	/// <summary>
	/// Seconds of bonus scoring allowed after SetIsBonusScoring(true); as a public serialized
	/// field, an inspector value replaces the default of 10.
	/// </summary>
	public float bonusTimeCutoff;

	/// <summary>
	/// Time.time when bonus scoring started; Update measures the remaining bonus time from it.
	/// </summary>
	private float bonusTimeTouch;

	private int gameplayMode;

	public GameplaySrc()
	{
		overrideStart = false;
		startLevelOverrideState = 0;
		levelObjs = new ArrayList();
		activeLevelInt = 0;
		// -2 here marks the "no level yet" state for both prevLevel and nextLevel.
		prevLevel = -2;
		nextLevel = -2;
		fadeColor = Color.white;
		allowInit = false;
		blurInEffect = false;
		isPaused = false;
		newForceFieldObjs = new Array();
		objectiveCompleted = false;
		isBonusScoring = false;
		bonusTimeRemaining = 0f;
		bonusTimeCutoff = 10f;
		gameplayMode = 1;
	}

	public IEnumerator Start()
	{
		// With no player transform present, scene 1 is loaded first and then player setup is
		// started, so the player exists before the levels are placed.
		if (!Globals.playerTr)
		{
			yield return Globals.netMgr.StartCoroutine_Auto(Globals.netMgr.NetLoadLevel(1));
			Globals.instance.StartCoroutine_Auto(Globals.instance.InitPlayer());
		}
		Globals.camMgr.EnableFadeOutLineOfSight(true);
		// allowInit is false both on the first run and when OnEnable restarts Start, so the
		// starting state runs in both cases.
		if (!allowInit)
		{
			StartCoroutine_Auto(DoStartingState());
		}
		yield return new WaitForSeconds(0.1f);
		// Set only after the short wait, so an OnEnable that fires during the first Start does not
		// launch a second Start.
		allowInit = true;
	}

	public void OnEnable()
	{
		// The first activation finds allowInit false and does nothing, which leaves Unity's own
		// Start call to do the setup; later re-enables reset the flag and rerun Start.
		if (allowInit)
		{
			allowInit = false;
			StartCoroutine_Auto(Start());
		}
	}

	public void Update()
	{
		if (isBonusScoring)
		{
			// Example: bonus scoring started at 5 s with the 10 s cutoff; at Time.time 12 the
			// remaining time is 3, and from 15 on the bonus expires.
			if (Time.time < bonusTimeTouch + bonusTimeCutoff)
			{
				bonusTimeRemaining = bonusTimeTouch + bonusTimeCutoff - Time.time;
			}
			else
			{
				DoBonusTimeExpired();
			}
		}
	}

	public void OnDisable()
	{
	}

	public void UserInput(bool pauseKeyPressed)
	{
		if (pauseKeyPressed)
		{
			DoPauseUnPause();
		}
	}

	public IEnumerator DoStartingState()
	{
		Globals.camMgr.SetCamFOV(Globals.mainCam, 60);
		// Each path keeps its own cached root. The first visit loads scene currentPath + 2 (path 1
		// loads scene 3), waits, and finds the object tagged "LevelsRoot1"; later visits only
		// reactivate the root that QuitGameplay deactivated.
		switch (currentPath)
		{
		case 0:
			if (!levelsRoot0)
			{
				yield return Globals.netMgr.StartCoroutine_Auto(Globals.netMgr.NetLoadLevel(currentPath + 2));
				yield return new WaitForSeconds(0.1f);
				levelsRoot0 = GameObject.FindWithTag("LevelsRoot" + currentPath).transform;
			}
			else
			{
				levelsRoot0.gameObject.active = true;
			}
			break;
		case 1:
			if (!levelsRoot1)
			{
				yield return Globals.netMgr.StartCoroutine_Auto(Globals.netMgr.NetLoadLevel(currentPath + 2));
				yield return new WaitForSeconds(0.1f);
				levelsRoot1 = GameObject.FindWithTag("LevelsRoot" + currentPath).transform;
			}
			else
			{
				levelsRoot1.gameObject.active = true;
			}
			break;
		case 2:
			if (!levelsRoot2)
			{
				yield return Globals.netMgr.StartCoroutine_Auto(Globals.netMgr.NetLoadLevel(currentPath + 2));
				yield return new WaitForSeconds(0.1f);
				levelsRoot2 = GameObject.FindWithTag("LevelsRoot" + currentPath).transform;
			}
			else
			{
				levelsRoot2.gameObject.active = true;
			}
			break;
		case 3:
			if (!levelsRoot3)
			{
				yield return Globals.netMgr.StartCoroutine_Auto(Globals.netMgr.NetLoadLevel(currentPath + 2));
				yield return new WaitForSeconds(0.1f);
				levelsRoot3 = GameObject.FindWithTag("LevelsRoot" + currentPath).transform;
			}
			else
			{
				levelsRoot3.gameObject.active = true;
			}
			break;
		}
		// Looked up again by tag so the shared currentLevelsRoot field points at whichever path
		// root was just loaded or reactivated.
		currentLevelsRoot = GameObject.FindWithTag("LevelsRoot" + currentPath).transform;
		yield return new WaitForSeconds(0.1f);
		RenderSettings.ambientLight = ambientLightColor;
		// InitLevels runs at once here and rebuilds levelObjs before a level index is chosen;
		// yielding its return value only pauses the coroutine.
		yield return InitLevels();
		if (overrideStart)
		{
			StartCoroutine_Auto(SetLevelState(startLevelOverrideState));
		}
		else
		{
			StartCoroutine_Auto(SetLevelState(Globals.trackingMgr.GetCurrentGameplayLevel()));
		}
	}

	public IEnumerator SetLevelState(int state)
	{
		objectiveCompleted = false;
		isBonusScoring = false;
		// Negative states, such as nextLevel being -1 when the next level is ignored, end the
		// session: the game pauses and, after 0.5 s of waiting through the game-time manager, GUI
		// state 13 or 8 is shown depending on the license preference.
		if (state < 0)
		{
			if (Globals.instance.GetLicensePref() != 0)
			{
				DoPauseUnPause();
				yield return Globals.gameTimeMgr.StartCoroutine_Auto(Globals.gameTimeMgr.RealWait(0.5f));
				Globals.guiMgr.SetGuiState(13);
			}
			else
			{
				DoPauseUnPause();
				yield return Globals.gameTimeMgr.StartCoroutine_Auto(Globals.gameTimeMgr.RealWait(0.5f));
				Globals.guiMgr.SetGuiState(8);
			}
			yield break;
		}
		activeLevelInt = state;
		// Wraps the index into the list range. Example with 8 levels: state 8 gives (8 + 8) % 8 =
		// 0 and state 3 gives 11 % 8 = 3.
		activeLevelInt = (activeLevelInt + levelObjs.Count) % levelObjs.Count;
		activeLevelObj = ((Transform)levelObjs[activeLevelInt]).gameObject;
		activeLevelInfo = GetActiveLevelInfo();
		// The old level fades out and deactivates before the new one activates. LevelTransitions
		// is started without waiting so RegisterProgress runs right away while the player's intro
		// delay plays.
		yield return StartCoroutine_Auto(LevelTransitionOut(prevLevel));
		yield return StartCoroutine_Auto(LevelActivate(activeLevelInt));
		StartCoroutine_Auto(LevelTransitions(activeLevelInt));
		Globals.playerMain.SetFXTrailShader("Particles/Alpha Blended");
		RegisterProgress();
	}

	public IEnumerator LevelTransitionOut(int prevLevel)
	{
		// The parameter hides the prevLevel field; the initial -2 fails this test, so the first
		// level entered skips the fade-out.
		if (prevLevel == -1 || prevLevel >= 0)
		{
			Globals.mainCam.backgroundColor = fadeColor;
			// incoming is true here, which in DoFXTransition blurs and fades the screen toward
			// fadeColor before the old level is hidden.
			yield return StartCoroutine_Auto(DoFXTransition(-1, true));
			((Transform)levelObjs[prevLevel]).gameObject.SetActiveRecursively(false);
			SetForceField(false, 0.01f);
			GUIMgr.guiLevelSuccessSrc.SetGuiVisible(false);
			yield return new WaitForSeconds(1f);
		}
	}

	public IEnumerator LevelActivate(int activeLevelInt)
	{
		// Passes -10 (10 times -1) to the score manager before the level opens.
		Globals.scoreMgr.SetConsecutiveMaxBounceCountSession(10f * -1);
		yield return StartCoroutine_Auto(DoFXTransition(-1, false));
		// Reads the field, not the parameter. The field stays -2 until LevelTransitions runs once,
		// so the session counts are reset only on later level changes.
		if (prevLevel != -2)
		{
			Globals.scoreMgr.ResetMaxBounceCountSession();
			Globals.scoreMgr.ResetBonusBounceCountSession();
		}
		Globals.camMgr.EnableFadeOutLineOfSight(true);
		// The gameplay GUI state is entered here but kept hidden; LevelTransitions shows it after
		// the 2 s intro.
		Globals.guiMgr.SetGuiState((int)GuiStates.GameplayGUI);
		GUIMgr.guiGameplaySrc.SetGuiVisible(false);
		Globals.camMgr.SetNewTarget(Globals.playerTr);
		Globals.camMgr.SetCamState((int)CamMgr.CamStates.CamFollow);
		if (!Globals.playerMesh.active)
		{
			Globals.player.SetActiveRecursively(true);
		}
		((Transform)levelObjs[activeLevelInt]).gameObject.SetActiveRecursively(true);
		yield return null;
	}

	public IEnumerator LevelTransitions(int state)
	{
		// Recording the entered level here is what lets the next SetLevelState deactivate it in
		// LevelTransitionOut.
		prevLevel = state;
		currentStartPos = GetActiveLevelStartTransform();
		Globals.gameUtils.MatchTransform(Globals.playerTr, currentStartPos);
		Globals.playerMove.SetMoveDir(currentStartPos.forward);
		Globals.playerMove.StartCoroutine_Auto(Globals.playerMove.DoEnablePlayer(true, false));
		// Input stays in state 0 during the 2 s intro and switches to state 1 at the end, after
		// the blur is removed and the GUI is shown.
		Globals.playerMove.SetGameplayInputState(0);
		yield return new WaitForSeconds(2f);
		Globals.camMgr.SetCamScreenFX("blur", false);
		GUIMgr.guiGameplaySrc.SetGuiVisible(true);
		if (Globals.instance.GetPlayTimeLimitPref() > 0)
		{
			Globals.trackingMgr.SetIsPlaying(true);
		}
		// When the level reports a restorable save pad, the 3D save-pad GUI is enabled.
		if (activeLevelInfo.GetExistingSavePadRestore())
		{
			Globals.guiMgr.StartCoroutine_Auto(Globals.guiMgr.SetGui3DSavePadActive(true));
		}
		Globals.playerMove.SetGameplayInputState(1);
	}

	public IEnumerator DoFXTransition(int transition, bool incoming)
	{
		if (transition < 0)
		{
			// Integer Random.Range excludes its maximum and returns the minimum when both are
			// equal, so a negative request always resolves to transition 0.
			transition = UnityEngine.Random.Range(0, 0);
		}
		switch (transition)
		{
		case 0:
			// The incoming branch blurs from 0 to 16 over 2 s and fades to fadeColor over 2.25 s,
			// then plays a sound after 1 s. The outgoing branch reverses the blur over 1 s and
			// fades out over 1.5 s without waiting.
			if (incoming)
			{
				Globals.camMgr.SetCamScreenFX("blur", true);
				Globals.camMgr.LerpBlurAmount(0f, 16f, 2f);
				GameUtils.FadeScreenIn(fadeColor, 2.25f, 0);
				yield return new WaitForSeconds(1f);
				Globals.soundMgr.GetPlayerSounds().PlaySound("intraLevel");
			}
			else
			{
				Globals.camMgr.LerpBlurAmount(16f, 0f, 1f);
				GameUtils.FadeScreenOut(fadeColor, 1.5f, 0);
			}
			break;
		case 1:
			break;
		case 2:
			break;
		}
	}

	public void DoPauseUnPause()
	{
		// Acts as a toggle. Unpausing relocks the cursor, restores input state 1 and resumes time.
		// The gameplay GUI comes back only when nextLevel is not -1, which leaves the
		// end-of-session GUI from SetLevelState in place.
		if (isPaused)
		{
			Globals.inputMgr.SetLockCursor(true);
			Globals.playerMove.SetGameplayInputState(1);
			Globals.gameTimeMgr.PauseGame(false);
			if (nextLevel != -1)
			{
				Globals.guiMgr.SetGuiState((int)GuiStates.GameplayGUI);
			}
			isPaused = false;
			if (Globals.instance.GetPlayTimeLimitPref() > 0)
			{
				Globals.trackingMgr.SetIsPlaying(true);
			}
		}
		else if (!isPaused)
		{
			isPaused = true;
			Globals.inputMgr.SetLockCursor(false);
			Globals.gameTimeMgr.PauseGame(true);
			// When demo time has expired, pausing stops time but leaves the GUI and input state
			// untouched.
			if (!Globals.trackingMgr.GetDemoTimeExpired())
			{
				Globals.guiMgr.SetGuiState((int)GuiStates.PauseGUI);
				Globals.playerMove.SetGameplayInputState(0);
			}
			// The play-time tracking flag follows the pause state only when a play-time limit is
			// set.
			if (Globals.instance.GetPlayTimeLimitPref() > 0)
			{
				Globals.trackingMgr.SetIsPlaying(false);
			}
		}
	}

	public bool GetIsPaused()
	{
		return isPaused;
	}

	public LevelInfo GetActiveLevelInfo()
	{
		// Also refreshes the activeLevelInfo field, and switches the component on if it is
		// disabled so later level queries work on an enabled LevelInfo.
		activeLevelInfo = (LevelInfo)activeLevelObj.GetComponent(typeof(LevelInfo));
		if (!activeLevelInfo.enabled)
		{
			activeLevelInfo.enabled = true;
		}
		return activeLevelInfo;
	}

	public Transform GetActiveLevelStartTransform()
	{
		Transform start1Transform = activeLevelInfo.GetStart1Transform();
		return start1Transform;
	}

	public string GetActiveLevelName()
	{
		string result = null;
		// Unity object truthiness: a missing or destroyed LevelInfo falls back to the fixed text.
		if (activeLevelInfo)
		{
			result = StringMgr.GetFromStr(activeLevelInfo.GetLevelName());
		}
		else
		{
			result = "Level Name _placeholder";
		}
		return result;
	}

	public string GetActiveLevelGoalText()
	{
		string result = null;
		if (activeLevelInfo)
		{
			result = StringMgr.GetFromStr(activeLevelInfo.GetGoalText());
		}
		else
		{
			result = "Goal Text _placeholder";
		}
		return result;
	}

	public void SetNextLevel(int newNextLevel)
	{
		// While ignoreNextLevel is set, any request becomes -1. DoNextLevel then hits the negative
		// branch of SetLevelState instead of loading a level.
		if (ignoreNextLevel)
		{
			nextLevel = -1;
		}
		else
		{
			nextLevel = newNextLevel;
		}
	}

	public int GetNextLevel()
	{
		return nextLevel;
	}

	public void SetExitTargets(Transform targetStage, Transform targetExit)
	{
		exitTargetStage = targetStage;
		exitTargetExit = targetExit;
	}

	public Transform GetExitTargetStage()
	{
		return exitTargetStage;
	}

	public Transform GetExitTargetExit()
	{
		return exitTargetExit;
	}

	public void DoNextLevel()
	{
		// Clears any force fields and sets the fade color to the current level's first floor color
		// before the transition that SetLevelState runs.
		SetForceField(false, 0.01f);
		SetFadeOutColor(activeLevelInfo.GetStartFloorColor1());
		StartCoroutine_Auto(SetLevelState(nextLevel));
	}

	public void SetBlurInEffect(bool state)
	{
		if (blurInEffect != state)
		{
			blurInEffect = state;
		}
	}

	public bool GetBlurInEffect()
	{
		return blurInEffect;
	}

	public IEnumerator SetFloorBrightness(bool dimming, float duration)
	{
		// Only the first floor's shared material is read and written. Because it is the shared
		// material, every renderer using it changes color too.
		Array floors = activeLevelInfo.GetFloors();
		HSBColor lightColorHSB = HSBColor.FromColor(((Material)RuntimeServices.GetProperty(RuntimeServices.GetProperty(floors[0], "renderer"), "sharedMaterial")).color);
		HSBColor prevColorHSB = lightColorHSB;
		HSBColor targetColorHSB = default(HSBColor);
		bool levelUseFog = activeLevelInfo.GetUseFog();
		if (dimming)
		{
			// Dimming lowers HSB brightness by 0.5, for example 0.8 to 0.3; brightening targets
			// the level's starting floor color instead.
			targetColorHSB = new HSBColor(prevColorHSB.h, prevColorHSB.s, prevColorHSB.b - 0.5f);
		}
		else
		{
			targetColorHSB = HSBColor.FromColor(activeLevelInfo.GetStartFloorColor1());
		}
		float elapsedTime = 0f;
		while (elapsedTime < duration)
		{
			// Interpolates in HSB space by elapsed time over duration. The floor material, the
			// camera background and, when the level uses fog, the fog color all get the same color
			// each frame.
			lightColorHSB = HSBColor.Lerp(prevColorHSB, targetColorHSB, elapsedTime / duration);
			Color newColor2 = HSBColor.ToColor(lightColorHSB);
			((Material)RuntimeServices.GetProperty(RuntimeServices.GetProperty(floors[0], "renderer"), "sharedMaterial")).color = newColor2;
			Globals.mainCam.backgroundColor = HSBColor.ToColor(lightColorHSB);
			if (levelUseFog)
			{
				RenderSettings.fogColor = HSBColor.ToColor(lightColorHSB);
			}
			yield return null;
			elapsedTime += Time.deltaTime;
		}
		// After the loop the exact target is applied, because the last frame's ratio stays below
		// 1; a duration of 0 skips the loop and applies the target at once.
		if (dimming)
		{
			lightColorHSB = targetColorHSB;
		}
		else
		{
			lightColorHSB = HSBColor.FromColor(activeLevelInfo.GetStartFloorColor1());
		}
		Color newColor = HSBColor.ToColor(lightColorHSB);
		((Material)RuntimeServices.GetProperty(RuntimeServices.GetProperty(floors[0], "renderer"), "sharedMaterial")).color = newColor;
		Globals.mainCam.backgroundColor = HSBColor.ToColor(lightColorHSB);
		if (levelUseFog)
		{
			RenderSettings.fogColor = HSBColor.ToColor(lightColorHSB);
		}
	}

	public void SetFadeOutColor(Color newFadeColor)
	{
		if (!RuntimeServices.EqualityOperator(fadeColor, newFadeColor))
		{
			fadeColor = newFadeColor;
		}
	}

	public void InitInputLimits()
	{
		Globals.playerMove.SetInputLimits(true, false, true, true, false, false);
	}

	public ArrayList InitLevels()
	{
		// Each call builds a new list from the direct children of currentLevelsRoot, so untagged
		// children and deeper descendants are left out of level indexing.
		levelObjs = new ArrayList();
		foreach (Transform item in currentLevelsRoot)
		{
			if (item.gameObject.tag == "Level")
			{
				levelObjs.Add(item);
			}
		}
		// Level indices used everywhere else are positions in this sorted order, as set by
		// ArrayComparer.
		levelObjs.Sort(new ArrayComparer());
		return levelObjs;
	}

	public ArrayList GetLevelObjs()
	{
		return levelObjs;
	}

	public IEnumerator LogLevelObjsArray()
	{
		string finalOut = null;
		for (int i = 0; i < levelObjs.Count; i++)
		{
			finalOut = finalOut + i + "=" + ((Transform)levelObjs[i]).name + ", ";
			yield return null;
		}
		yield return null;
	}

	public IEnumerator MakeBlurryCam(float duration)
	{
		if (!blurInEffect)
		{
			blurInEffect = true;
			Color fadeInOutColor = Color.black;
			fadeInOutColor.a = 0.25f;
			Globals.camMgr.SetCamScreenFX("blur", true);
			Globals.camMgr.LerpBlurAmount(0f, 4f, 2f);
			GameUtils.FadeScreenInOut(fadeInOutColor, 2f, 0);
			// The two waits add up to 2 s for any duration between 0 and 2. Example: duration 0.5
			// waits 1.5 s and then 0.5 s before the 2 s blur ramp back to 0.
			yield return new WaitForSeconds(2 - duration);
			yield return new WaitForSeconds(duration);
			Globals.camMgr.LerpBlurAmount(4f, 0f, 2f);
			yield return new WaitForSeconds(2);
			Globals.camMgr.SetCamScreenFX("blur", false);
			blurInEffect = false;
		}
	}

	public IEnumerator QuitGameplay(bool fromPathSelect)
	{
		Globals.gameTimeMgr.PauseGame(false);
		Globals.soundMgr.GetPlayerSounds().PlaySound("deflate");
		// A normal quit fades to the level's floor color over 1 s. Quitting from path select skips
		// that fade and uses white instead.
		if (!fromPathSelect)
		{
			SetFadeOutColor(activeLevelInfo.GetStartFloorColor1());
			GameUtils.FadeScreenIn(fadeColor, 1f, 0);
			yield return new WaitForSeconds(1f);
		}
		else
		{
			SetFadeOutColor(Color.white);
		}
		isPaused = false;
		activeLevelInt = 0;
		ignoreNextLevel = false;
		// Path-select quits keep prevLevel and nextLevel, so the next session does not start from
		// the "no level yet" state.
		if (!fromPathSelect)
		{
			prevLevel = -2;
			nextLevel = -2;
		}
		Globals.instance.DoDontDestroy();
		Globals.camMgr.EnableFadeOutLineOfSight(false);
		Globals.guiMgr.DoDisableGui3D();
		SetForceField(false, 0.01f);
		Globals.playerMove.StartCoroutine_Auto(Globals.playerMove.DoEnablePlayer(false, true));
		Globals.soundMgr.StartCoroutine_Auto(Globals.soundMgr.StopMusic(1f));
		// Deactivates only the root of the current path; the cached transform is kept so
		// DoStartingState can reactivate it later.
		int product = currentPath;
		if (product == 0)
		{
			levelsRoot0.gameObject.SetActiveRecursively(false);
		}
		else if (product == 1)
		{
			levelsRoot1.gameObject.SetActiveRecursively(false);
		}
		else if (product == 2)
		{
			levelsRoot2.gameObject.SetActiveRecursively(false);
		}
		else if (product == 3)
		{
			levelsRoot3.gameObject.SetActiveRecursively(false);
		}
		Globals.player.SetActiveRecursively(false);
		Globals.inputMgr.SetLockCursor(false);
		GameUtils.FadeScreenIn(Color.white, 1f, 0);
		GUIMgr.guiPauseSrc.SetGuiVisible(false);
		Globals.instance.FlushInstantiatedObjectsCache();
		SetForceField(false, 0.01f);
		yield return new WaitForSeconds(0.9f);
		Globals.mainCam.backgroundColor = Color.white;
		fadeColor = Color.white;
		// Only a normal quit clears the GUI state and switches to the main menu scene; a
		// path-select quit just ends the coroutine.
		if (fromPathSelect)
		{
			yield return null;
		}
		else
		{
			Globals.guiMgr.SetGuiState((int)GuiStates.DoNothing);
			Globals.sceneMgr.SetSceneState((int)Scenes.MainMenu);
		}
	}

	public int GetCurrentGameLevel()
	{
		return activeLevelInt;
	}

	public int GetPrevGameLevel()
	{
		return prevLevel;
	}

	public int GetCurrentPath()
	{
		return currentPath;
	}

	public void SetCurrentPath(int pathIndex)
	{
		currentPath = pathIndex;
	}

	public Texture GetMovingPadTexture()
	{
		return movingPadTexture;
	}

	public Texture GetDblJumpPadTexture()
	{
		return dblJumpPadTexture;
	}

	public Texture GetSinkPadTexture()
	{
		return sinkPadTexture;
	}

	public Texture GetAnglePadTexture()
	{
		return anglePadTexture;
	}

	public void RegisterProgress()
	{
		Globals.scoreMgr.ResetBonusBounceCountSession();
		// A level whose stored high score is 0 gets -1 written when it is entered.
		if (Globals.scoreMgr.GetHighScore(GetCurrentPath(), GetCurrentGameLevel()) == 0)
		{
			Globals.scoreMgr.SetHighScore(GetCurrentPath(), GetCurrentGameLevel(), -1);
		}
		// For the web player on path 0, the active level index is also passed to
		// SetHighestLevelPath0.
		if (Globals.instance.GetIsWebPlayer() && currentPath == 0)
		{
			Globals.instance.StartCoroutine_Auto(Globals.instance.SetHighestLevelPath0(activeLevelInt));
		}
	}

	public IEnumerator SetExitCondition(int newExitCondition)
	{
		activeExitCondition = newExitCondition;
		startExitCondition = newExitCondition;
		// The force fields appear after 1 s, and only when the condition is positive and the
		// game-mode preference is nonzero.
		yield return new WaitForSeconds(1f);
		if (activeExitCondition > 0 && Globals.instance.GetCurrentGameModePref() != 0)
		{
			SetForceField(true, 0f);
		}
	}

	public void DecrementActiveExitCondition()
	{
		// A condition of 0 is either already met or was never set, so further hits are ignored.
		if (activeExitCondition == 0)
		{
			return;
		}
		if (activeExitCondition > 0)
		{
			activeExitCondition--;
		}
		// A negative value is not decremented, but the clamp raises it to 0 and completes the
		// objective; a value above 256, such as 300, is decremented to 299 and then clamped to
		// 256.
		activeExitCondition = Mathf.Clamp(activeExitCondition, 0, 256);
		// Completion runs once: objective flag and effects, force fields shrinking over 0.5 s,
		// bonus scoring with its timer, and the player sphere switched off.
		if (activeExitCondition == 0)
		{
			SetObjectiveCompleted(true);
			SetObjectiveCompletedFX(true);
			SetForceField(false, 0.5f);
			SetIsBonusScoring(true);
			Globals.playerMain.StartCoroutine_Auto(Globals.playerMain.SetPlayerSphereEnabled(false, false));
		}
	}

	public void SetObjectiveCompleted(bool state)
	{
		if (objectiveCompleted != state)
		{
			objectiveCompleted = state;
		}
	}

	public bool GetObjectiveCompleted()
	{
		return objectiveCompleted;
	}

	public void SetIsBonusScoring(bool state)
	{
		// Acts only on a real change, so a repeated call does not restart the timer. Starting
		// stamps bonusTimeTouch for Update; stopping clears the remaining time and resets the
		// player's jump-pad count, buildup and scale, and restores the music volume.
		if (isBonusScoring != state)
		{
			isBonusScoring = state;
			if (!isBonusScoring)
			{
				bonusTimeRemaining = 0f;
				Globals.playerMove.SetConsecutiveJumpPads(1);
				Globals.playerMove.StartCoroutine_Auto(Globals.playerMove.DoResetBuildup());
				Globals.playerMove.StartCoroutine_Auto(Globals.playerMove.DoDeflateScale(false));
				Globals.soundMgr.DoQuietMusicPlayerVolume(false);
			}
			else
			{
				bonusTimeTouch = Time.time;
			}
		}
	}

	public bool GetIsBonusScoring()
	{
		return isBonusScoring;
	}

	public float GetBonusTimeRemaining()
	{
		return bonusTimeRemaining;
	}

	public void DoBonusTimeExpired()
	{
		// Turning bonus scoring off also stops the countdown in Update.
		SetIsBonusScoring(false);
		bonusTimeRemaining = 0f;
	}

	public void SetObjectiveCompletedFX(bool state)
	{
		if (state)
		{
			// Only the true case has effects; false does nothing.
			Globals.playerMain.RayParticlesSpawn(100);
			Globals.soundMgr.DoQuietMusicPlayerVolume(true);
			Globals.soundMgr.GetPlayerSounds().StartCoroutine_Auto(Globals.soundMgr.GetPlayerSounds().LoopClip("completed", true));
			Globals.playerMain.RayParticlesEmit(true);
			Globals.playerMain.SetFXTrailEnabled(true);
			Globals.playerMain.SetFXTrailTime(20f);
		}
	}

	public int GetActiveExitCondition()
	{
		return activeExitCondition;
	}

	public int GetStartExitCondition()
	{
		return startExitCondition;
	}

	public void SetForceField(bool state, float duration)
	{
		if (state)
		{
			Array exitStageObjs = activeLevelInfo.GetExitStageObjs();
			foreach (Transform exitStage in exitStageObjs)
			{
				// Each force field is placed 3 units above its exit stage with the same rotation,
				// and parented under the shared clone parent.
				Transform forceField = (Transform)Instantiate(prefabForceField, new Vector3(exitStage.position.x, exitStage.position.y + 3, exitStage.position.z), exitStage.rotation);
				forceField.parent = Globals.cloneParentTR;
				newForceFieldObjs.Add(forceField);
			}
			// The array returned by the level is emptied after the force fields are spawned.
			exitStageObjs.Clear();
		}
		else if (!state)
		{
			if (newForceFieldObjs.length > 0)
			{
				// Each field shrinks to 0.01 scale over duration and is destroyed 0.01 s later, so
				// destruction follows the shrink. The list is then cleared, so a second off call
				// does nothing.
				Vector3 endVec = new Vector3(0.01f, 0.01f, 0.01f);
				foreach (Transform forceField in newForceFieldObjs)
				{
					Globals.gameUtils.StartCoroutine_Auto(Globals.gameUtils.ScaleLerpLocal(forceField, forceField.localScale, endVec, duration));
					Destroy(forceField.gameObject, duration + 0.01f);
				}
				newForceFieldObjs.Clear();
			}
		}
	}

	public Material GetLevelMaterial(string matName)
	{
		// An unknown name logs the time with a message and returns null.
		Material result = null;
		if (matName == "anglePadMat")
		{
			result = anglePadMat;
		}
		else if (matName == "dblJumpPadMat")
		{
			result = dblJumpPadMat;
		}
		else if (matName == "exitMat")
		{
			result = exitMat;
		}
		else if (matName == "exitParticlesMat")
		{
			result = exitParticlesMat;
		}
		else if (matName == "exitStageMat")
		{
			result = exitStageMat;
		}
		else if (matName == "floorMat1")
		{
			result = floorMat1;
		}
		else if (matName == "floorMat2")
		{
			result = floorMat2;
		}
		else if (matName == "jumpPadMat1")
		{
			result = jumpPadMat1;
		}
		else if (matName == "jumpPadMat2")
		{
			result = jumpPadMat2;
		}
		else if (matName == "jumpPadMovingMat1")
		{
			result = jumpPadMovingMat1;
		}
		else if (matName == "jumpPadMovingMat2")
		{
			result = jumpPadMovingMat2;
		}
		else if (matName == "playerMat")
		{
			result = playerMat;
		}
		else if (matName == "sinkPadMat")
		{
			result = sinkPadMat;
		}
		else
		{
			Debug.Log(new StringBuilder().Append(Time.time.ToString("f2")).Append(", GameplaySrc: tried to get a material name that doesn't exist!").ToString());
		}
		return result;
	}

	public void DoOnHoldPause(bool state)
	{
		// Hides or shows the whole active level hierarchy without changing any level index.
		if (state)
		{
			activeLevelObj.SetActiveRecursively(false);
		}
		else if (!state)
		{
			activeLevelObj.SetActiveRecursively(true);
		}
	}

	public void SetIgnoreNextLevel(bool state)
	{
		if (ignoreNextLevel != state)
		{
			ignoreNextLevel = state;
		}
	}

	public void Main()
	{
	}
}
