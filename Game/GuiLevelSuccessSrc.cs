//// GUILVLSUCCESS
using UnityEngine;

/// <summary>
/// Level-complete results window. The public Rects are serialized, so they are set on the component
/// and place each label by absolute position inside the window.
/// </summary>
[System.Serializable]
public class GuiLevelSuccessSrc : MonoBehaviour {

	// active bits
	public Rect iconBouncyRect;
	public Rect iconBouncyInverseRect;
	public Rect youHaveMadeRect;
	public Rect bouncyBouncyRect;
	public Rect bouncyBouncyAmountRect;
	public Rect bonusBouncyRect;
	public Rect bonusBouncyAmountRect;
	public Rect multiplierRect;
	public Rect multiplierAmountRect;
	public Rect yourBouncyTotalRect;
	public Rect bouncySessionTotalRect;
	public Rect iconDividerSmallRect;
	public Rect bringsYouToRect;
	public Rect grandTotalRect;
	public Rect grandTotalAmountRect;
	public Rect iconDividerBigRect;
	public Rect pathNameRect;
	public Rect newHighScoreRect;
	
	
	// Shared GUI Globals
	private GUISkin guiSkin;
	private float guiAlpha = 0.0f;
	/// <summary>
	/// Alpha change per second; fading in from 0 takes 2 seconds.
	/// </summary>
	private float guiAlphaChangeRate = 0.5f;
	private bool guiVisible = false;
	
	private Rect guiLevelSuccessWindowRect;

	
	// level stuff
	private string completedLevelGoalName;
	private string completedLevelGoalText;
	/// <summary>
	/// Text color taken from the gameplay level-name style and copied into the success screen's
	/// level-name style.
	/// </summary>
	private Color levelNameColor;
	
	// misc
	private bool userOK = false;

	// other stuff
	private string currentPathStr;
	/// <summary>
	/// Stays at its earlier value (null on first use) if the current path is not 0..3.
	/// </summary>
	private GUIStyle currentPathStrStyle;


	////////////////////////////////////////
	
	public void Awake() {
		// do global gui init
		guiSkin = Globals.guiMgr.GetGuiSkin();
	}
	
	////////////////////////////////////////
	
	public void UserInput(bool state) {
		// note - these are called from outside, vs using onmouseup stuff here (due to messy gui)
		if (state) {
			userOK = true;
		}
	}
	
	/// <summary>
	/// Level name, goal text and path are read again on each enable, so the window reflects the
	/// level that was just finished; guiSkin is already set because Awake runs before OnEnable.
	/// </summary>
	public void OnEnable() {
		// get main gui window rect
		guiLevelSuccessWindowRect = Globals.guiMgr.GetGuiWindowRect();
		
		// reset alpha
		guiAlpha = 0.0f;
		if (guiVisible != true) guiVisible = true;
		
		// get which level we're supposed to be playing
		completedLevelGoalName = SceneMgr.gameplaySrc.GetActiveLevelName();
		completedLevelGoalText = SceneMgr.gameplaySrc.GetActiveLevelGoalText();
		levelNameColor = guiSkin.GetStyle("gameplay_levelname").normal.textColor;
		// This changes the style inside the shared skin, so every later use of
		// levelsuccess_label_levelname in that skin gets the gameplay color.
		guiSkin.GetStyle("levelsuccess_label_levelname").normal.textColor = levelNameColor;
		
		// get current path details
		int currentPathInt = SceneMgr.gameplaySrc.GetCurrentPath();
		
		// Paths 0..3 each map to their own localized name and label style; any other value leaves
		// both fields unchanged.
		if (currentPathInt == 0) {
			// path 0
			currentPathStr = StringMgr.Get(Local.levelPath0);
			currentPathStrStyle = guiSkin.GetStyle("label_path0");
		}
		else if (currentPathInt == 1) {
			// path 1
			currentPathStr = StringMgr.Get(Local.levelPath1);
			currentPathStrStyle = guiSkin.GetStyle("label_path1");
		}
		else if (currentPathInt == 2) {
			// path 2
			currentPathStr = StringMgr.Get(Local.levelPath2);
			currentPathStrStyle = guiSkin.GetStyle("label_path2");
		}
		else if (currentPathInt == 3) {
			// path 3
			currentPathStr = StringMgr.Get(Local.levelPath3);
			currentPathStrStyle = guiSkin.GetStyle("label_path3");
		}
	}
	
	public void OnDisable() {
		if (guiVisible) guiVisible = false;
		userOK = false;
	}
	

	////////////////////////////////////////
	
	public void OnGUI() {
		// setup gui visibility
		DoGuiVisibility();
		GUI.skin = guiSkin;
		
		// The title is the localized success text, " - ", and the level name.
		guiLevelSuccessWindowRect = GUI.Window (0, DoWindowOffscreenCheck(guiLevelSuccessWindowRect), id => GuiLevelSuccessWindow(), StringMgr.Get(Local.levelSuccess) + " - " + completedLevelGoalName, "window");

		DoWindowOffscreenCheck(guiLevelSuccessWindowRect);
	}
	
	/// <summary>
	/// Only the goal text uses automatic layout; every label after it is drawn with GUI.Label at
	/// its serialized rect, in window-local coordinates.
	/// </summary>
	public void GuiLevelSuccessWindow() {
		GUILayout.BeginVertical();
		GUILayout.Space(1);
		GUILayout.BeginHorizontal();
		GUILayout.Label(completedLevelGoalText, "papyrus_black");
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
		GUILayout.EndVertical();
		
		
		// DRAW THIS SCREEN BY ABSOLUTE
		

		
		// bouncy stuff
		GUI.Label(iconBouncyRect, "", "icon_bouncy");
		GUI.Label(iconBouncyInverseRect, "", "icon_bouncy_flip_horizontal");
		GUI.Label(youHaveMadeRect, StringMgr.Get(Local.youHaveMade), "levelsuccess_label_small");
		
		
		
		GUI.Label(bouncyBouncyRect, StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncy), "levelsuccess_papyrus_black");
		// "f0" formats the count with no decimal places.
		GUI.Label(bouncyBouncyAmountRect, "   " + Globals.scoreMgr.GetMaxBounceCountSession().ToString("f0"), "levelsuccess_papyrus_black");

		// A nonzero game mode pref shows the multiplier and the session bonus count; mode 0 shows
		// the not-applicable text for both.
		if (Globals.instance.GetCurrentGameModePref() != 0) {
			GUI.Label(multiplierRect, StringMgr.Get(Local.multiplier), "levelsuccess_papyrus_black");
			GUI.Label(multiplierAmountRect, "x " + Globals.scoreMgr.GetConsecutiveMultiplier().ToString("f0"), "levelsuccess_papyrus_black");

			GUI.Label(bonusBouncyRect, StringMgr.Get(Local.bonus) + " " + StringMgr.Get(Local.bouncy), "levelsuccess_papyrus_black");
			GUI.Label(bonusBouncyAmountRect, "   " + Globals.scoreMgr.GetBonusBounceCountSession().ToString("f0"), "levelsuccess_papyrus_black");	
		}
		else {
			GUI.Label(multiplierRect, StringMgr.Get(Local.multiplier), "levelsuccess_papyrus_black");
			GUI.Label(multiplierAmountRect, "   " + StringMgr.Get(Local.notApplicable), "levelsuccess_papyrus_black");

			GUI.Label(bonusBouncyRect, StringMgr.Get(Local.bonus) + " " + StringMgr.Get(Local.bouncy), "levelsuccess_papyrus_black");
			GUI.Label(bonusBouncyAmountRect, "   " + StringMgr.Get(Local.notApplicable), "levelsuccess_papyrus_black");	
		}
		
		GUI.Label(yourBouncyTotalRect, StringMgr.Get(Local.inTheLevel), "levelsuccess_label_small");
		
		string savedstr = null;
		
		// A session score of 0 gets " :(", and any other score gets " !".
		if (Globals.scoreMgr.GetLevelSessionScore() == 0) savedstr = " :(";
		else savedstr = " !";
		// A score of exactly 1 repeats the singular word; other scores use the plural second word,
		// for example 3 gives "3 <bouncy> <bouncys> !".
		if (Globals.scoreMgr.GetLevelSessionScore() == 1) GUI.Label(bouncySessionTotalRect, Globals.scoreMgr.GetLevelSessionScore().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncy) + savedstr, "levelsuccess_arial_black");
		else GUI.Label(bouncySessionTotalRect, Globals.scoreMgr.GetLevelSessionScore().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncys) + savedstr, "levelsuccess_arial_black");
		
		GUI.Label(iconDividerSmallRect, "", "icon_decor_mid");
		GUI.Label(bringsYouToRect, StringMgr.Get(Local.thatBringsYouTo), "levelsuccess_label_small");
		GUI.Label(grandTotalRect, StringMgr.Get(Local.grandTotal), "levelsuccess_label_big");
		// The grand total follows the same singular/plural rule, always ends in " !!", and reads
		// the overall pref rather than the score manager.
		if (Globals.instance.GetMaxBounceCountOverallPref() == 1) GUI.Label(grandTotalAmountRect, Globals.instance.GetMaxBounceCountOverallPref().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncy) + " !!", "levelsuccess_arial_black");
		else GUI.Label(grandTotalAmountRect, Globals.instance.GetMaxBounceCountOverallPref().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncys) + " !!", "levelsuccess_arial_black");
		
		GUI.Label(iconDividerBigRect, "", "icon_decor_bottom");
		GUI.Label(pathNameRect, currentPathStr, currentPathStrStyle);
		
		// The high-score label uses the skin's default label style and is drawn only when the
		// score manager reports a high score.
		if (Globals.scoreMgr.GetIsHighScore()) GUI.Label(newHighScoreRect, StringMgr.Get(Local.newHighScore));

	}
	
	
	
	public void SetGuiVisible(bool state) {
		if (guiVisible != state) {
			guiVisible = state;
		}
	}
	
	public void DoGuiVisibility() {
		// show gui
		
		if (guiVisible) guiAlpha = Mathf.Min(guiAlpha + (guiAlphaChangeRate * Time.deltaTime), 1.0f);
		else guiAlpha = Mathf.Max(guiAlpha - (guiAlphaChangeRate * Time.deltaTime), 0.0f);

		Color c = GUI.color;
		c.a = guiAlpha;
		GUI.color = c;
	}
	
	/// <summary>
	/// It saves the unclamped rect to the gui manager and returns a copy clamped so the window's
	/// top-left corner keeps its full width and height on screen.
	/// </summary>
	public Rect DoWindowOffscreenCheck(Rect windowRect) {
		// save old position
		Globals.guiMgr.SetGuiWindowRect(windowRect);
		
		// do screen check
		windowRect.x = Mathf.Clamp(windowRect.x, 0, Screen.width - windowRect.width);
		windowRect.y = Mathf.Clamp(windowRect.y, 0, Screen.height - windowRect.height);

		return windowRect;
	}

}
