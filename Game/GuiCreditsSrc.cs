//// GUICREDITS
using UnityEngine;

/// <summary>
/// Credits screen. It fades in on enable, shows the credits quote and every credits title and name in
/// a scroll view, and Back (or a confirm key) returns to the main menu.
/// </summary>
[System.Serializable]
public class GuiCreditsSrc : MonoBehaviour {

	// Shared GUI Globals
	private GUISkin guiSkin;
	private Rect guiCreditsWindowRect;
	private float guiAlpha = 0.0f;
	private float guiAlphaChangeRate = 0.5f;
	private bool guiVisible = false;
	
	private Vector2 scrollPositionCredits = Vector2.zero;
	private bool userOK = false;

	////////////////////////////////////////
	
	public void Awake() {
		// do global gui init
		guiSkin = Globals.guiMgr.GetGuiSkin();
	}

	public void UserInput(bool state) {
		// note - these are called from outside, vs using onmouseup stuff here (due to messy gui)
		if (state) {
			userOK = true;
		}
	}
	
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
		// setup gui visibility (real delta time, so the fade runs while game time is paused)
		if (guiVisible) guiAlpha = Mathf.Min(guiAlpha + (guiAlphaChangeRate * GameTimeMgr.GetRealDeltaTime()), 1.0f);
		else guiAlpha = Mathf.Max(guiAlpha - (guiAlphaChangeRate * GameTimeMgr.GetRealDeltaTime()), 0.0f);
		Color c = GUI.color;
		c.a = guiAlpha;
		GUI.color = c;
		GUI.skin = guiSkin;
		
		guiCreditsWindowRect = GUI.Window (0, guiCreditsWindowRect, id => GuiCreditsWindow(), StringMgr.Get(Local.credits), "window");
		Globals.guiMgr.SetGuiWindowRect(guiCreditsWindowRect);
	}
	
	void GuiCreditsWindow() {
		GUILayout.BeginVertical();
		GUILayout.Space(1);
		GUILayout.Label(StringMgr.Get(Local.creditsQuote0), "papyrus_black");
		GUILayout.Space(5);
		
		// The titles come first, then the names: there are more names than titles, so they are not
		// paired one for one.
		scrollPositionCredits = GUILayout.BeginScrollView(scrollPositionCredits);
		for (int i = (int)Local.creditsTitle0; i <= (int)Local.creditsName27; i++) {
			GUILayout.Label(StringMgr.Get((Local)i), i <= (int)Local.creditsTitle15 ? "credits_titles" : "credits_names");
		}
		GUILayout.EndScrollView();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(StringMgr.Get(Local.back)) || userOK) {
			userOK = false;
			// show main menu
			Globals.guiMgr.SetGuiState((int)GuiStates.MainMenuGUI);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUI.DragWindow();
	}
	
	public void SetGuiVisible(bool state) {
		if (guiVisible != state) {
			guiVisible = state;
		}
	}
}
