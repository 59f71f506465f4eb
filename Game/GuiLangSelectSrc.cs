//// GUILANGSEL
using System.Collections;
using UnityEngine;

/// <summary>
/// Language picker window: it shows a rotating quote over five flag/name button pairs, and a click
/// saves the chosen language, fades the window out and then moves to the splash scene.
/// </summary>
[System.Serializable]
public class GuiLangSelectSrc : MonoBehaviour {

	// Shared GUI Globals
	private GUISkin guiSkin;
	private Rect guiCreditsWindowRect;
	/// <summary>
	/// Opacity applied to GUI.color each OnGUI pass; it runs from 0 (hidden) to 1 (fully shown).
	/// </summary>
	private float guiAlpha = 0.0f;
	/// <summary>
	/// Alpha change per second, so a full fade from 0 to 1 takes 2 seconds.
	/// </summary>
	private float guiAlphaChangeRate = 0.5f;
	private bool guiVisible = false;
	
	private Vector2 scrollPositionCredits = Vector2.zero;
	private bool userOK = false;

	// timer display info
	private float currentTime;
	private float prevTime;
	/// <summary>
	/// Seconds between quote changes; Update compares Time.time against prevTime plus this value.
	/// </summary>
	private float updateQuoteCutoff = 3.0f;
	
	// quote stuff
	private int currentCreditsQuoteInt = 4;
	/// <summary>
	/// Localized text of the current quote, drawn at the top of the window.
	/// </summary>
	private string currentCreditsQuoteStr;

	
	////////////////////////////////////////
	
	public void Awake() {
		// do global gui init
		guiSkin = Globals.guiMgr.GetGuiSkin();
	}

	public void Start() {
		// currentCreditsQuoteInt starts at 4, and the increment plus modulo wraps it to 0, so the
		// first quote shown is langQuote0.
		UpdateQuoteString();
	}

	public void Update() {
		currentTime = Time.time;
		
		// prevTime starts at 0, so the first rotation happens once Time.time passes 3 seconds, and
		// then every 3 seconds after that.
		if (currentTime > prevTime + updateQuoteCutoff) {
			prevTime = Time.time;
			UpdateQuoteString();
		}
	}

	public void UpdateQuoteString() {
		currentCreditsQuoteInt++;
		// The modulo keeps the index in 0..4, matching the five switch cases; for example 4
		// becomes 5, and (5 + 5) % 5 = 0. Adding a quote means changing both 5s and adding a case.
		currentCreditsQuoteInt = (currentCreditsQuoteInt + 5) % 5;	// dont forget to update this if adding/removing stuff
		
		switch (currentCreditsQuoteInt) {
			case 0:
				currentCreditsQuoteStr = StringMgr.Get(Local.langQuote0);
				break;
			case 1:
				currentCreditsQuoteStr = StringMgr.Get(Local.langQuote1);
				break;
			case 2:
				currentCreditsQuoteStr = StringMgr.Get(Local.langQuote2);
				break;
			case 3:
				currentCreditsQuoteStr = StringMgr.Get(Local.langQuote3);
				break;
			case 4:
				currentCreditsQuoteStr = StringMgr.Get(Local.langQuote4);
				break;
		}
	}

	/// <summary>
	/// Only a true value has an effect; userOK is cleared again only in OnDisable.
	/// </summary>
	public void UserInput(bool state) {
		// note - these are called from outside, vs using onmouseup stuff here (due to messy gui)
		if (state) {
			userOK = true;
		}
	}
	
	/// <summary>
	/// The window position is shared through the gui manager, so this window opens where the
	/// previous window was left, and each enable restarts the fade-in from transparent.
	/// </summary>
	public void OnEnable() {
		// get main gui window rect
		guiCreditsWindowRect = Globals.guiMgr.GetGuiWindowRect();
		
		// reset alpha
		guiAlpha = 0.0f;
		if (guiVisible != true) guiVisible = true;
	}
	
	public void OnDisable() {
		if (guiVisible) guiVisible = false;
		userOK = false;
	}
	
	public void OnGUI() {
		// setup gui visibility
		DoGuiVisibility();
		GUI.skin = guiSkin;
		
		// The stored rect is clamped on screen before it is drawn, and the rect GUI.Window
		// returns, which may have been dragged, replaces it.
		guiCreditsWindowRect = GUI.Window (0, DoWindowOffscreenCheck(guiCreditsWindowRect), id => GuiCreditsWindow(), StringMgr.Get(Local.optionsLanguage), "window");

		// The return value is discarded; the call only saves the dragged rect to the gui manager,
		// and the clamp is applied on the next pass.
		DoWindowOffscreenCheck(guiCreditsWindowRect);
	}
	
	/// <summary>
	/// Each language gets a flag icon button and a localized name button, and both start the same
	/// coroutine with the same Language value.
	/// </summary>
	public void GuiCreditsWindow() {
		GUILayout.BeginVertical();
		GUILayout.Space(1);
		GUILayout.Label(currentCreditsQuoteStr, "papyrus_black");
		GUILayout.Space(5);
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.BeginVertical();
		
		
		// en
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("", "icon_en")) {
			StartCoroutine(SetLangAndDoSplash((int)Language.English));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(1);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(StringMgr.Get(Local.langChooseLang0))) {
			StartCoroutine(SetLangAndDoSplash((int)Language.English));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(2);
		
		
		// fr
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("", "icon_fr")) {
			StartCoroutine(SetLangAndDoSplash((int)Language.French));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(1);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(StringMgr.Get(Local.langChooseLang1))) {
			StartCoroutine(SetLangAndDoSplash((int)Language.French));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(2);
		
		// de
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("", "icon_de")) {
			StartCoroutine(SetLangAndDoSplash((int)Language.German));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(1);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(StringMgr.Get(Local.langChooseLang2))) {
			StartCoroutine(SetLangAndDoSplash((int)Language.German));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(2);
		
		
		// es
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("", "icon_es")) {
			StartCoroutine(SetLangAndDoSplash((int)Language.Spanish));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(1);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(StringMgr.Get(Local.langChooseLang3))) {
			StartCoroutine(SetLangAndDoSplash((int)Language.Spanish));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(2);
		
		
		// it
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("", "icon_it")) {
			StartCoroutine(SetLangAndDoSplash((int)Language.Italian));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(1);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(StringMgr.Get(Local.langChooseLang4))) {
			StartCoroutine(SetLangAndDoSplash((int)Language.Italian));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
				
		// DragWindow with no arguments makes the whole window a drag handle; it comes after the
		// buttons so they still receive their clicks.
		GUI.DragWindow();
	}

	/// <summary>
	/// It saves the prefs through Globals coroutines, clearing the show-language-select pref,
	/// starts the fade-out, and waits one second (at 0.5 per second, alpha drops from 1 to about
	/// 0.5) before it changes the GUI state and switches to the splash scene.
	/// </summary>
	public IEnumerator SetLangAndDoSplash(int newCurrentLang) {
		Globals.instance.StartCoroutine(Globals.instance.SetShowLangSelectPref(0));
		Globals.instance.StartCoroutine(Globals.instance.SetLangPref(newCurrentLang));
		SetGuiVisible(false);

		yield return new WaitForSeconds(1.0f);

		// show main menu
		Globals.guiMgr.SetGuiState((int)GuiStates.DoNothing);

		// change scene	
		Globals.sceneMgr.SetSceneState((int)Scenes.Splash);
		
		yield return null;
	}
	
	////////////////////////////////////////
	
	public void SetGuiVisible(bool state) {
		if (guiVisible != state) {
			guiVisible = state;
		}
	}
	
	public void DoGuiVisibility() {
		// show gui
		
		float deltaTime = GameTimeMgr.GetRealDeltaTime();
		// It fades toward the target using GameTimeMgr's delta, for example alpha 0 with a delta
		// of 0.02 gives 0.01, and the result is clamped to 0..1.
		if (guiVisible) guiAlpha = Mathf.Min(guiAlpha + (guiAlphaChangeRate * deltaTime), 1.0f);
		else guiAlpha = Mathf.Max(guiAlpha - (guiAlphaChangeRate * deltaTime), 0.0f);

		Color c = GUI.color;
		c.a = guiAlpha;
		GUI.color = c;
	}
	
	/// <summary>
	/// It saves the rect as given to the gui manager, then returns a copy moved back inside the
	/// screen; for example, on an 800-wide screen a 300-wide window at x 600 comes back at x 500,
	/// and x -20 comes back at 0.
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
