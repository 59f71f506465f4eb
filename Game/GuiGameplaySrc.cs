/*
 * Draws the full-screen, transparent gameplay overlay: level name, bonus time, music status,
 * optional how-to-play hints, goal text, and a play-time countdown for non-zero licence types.
 * Level name and goal text are stored both as string keys and as localized text, and UpdateStrings
 * re-resolves them on each enable. Other scripts set the texts, colours, hints and fade direction
 * through the Set methods, and OnGUI fades and draws on every event.
 */
using System;

[System.Serializable]
public class GuiGameplaySrc : UnityEngine.MonoBehaviour
{
	public string levelName = "SomeNameSomeNameSomeName";
	public string goalText = "Some goal text describing the level, Some goal text describing the level";
	public bool showHowToPlay = false;
	
	private UnityEngine.GUISkin guiSkin;
	private string track;
	private string downloading;
	private string currentlyPlaying;
	/// <summary>
	/// Text colour that SetGUIMusicText writes into the skin's music-track style.
	/// </summary>
	private UnityEngine.Color musicTextColor = new UnityEngine.Color(0.59f, 0.56f, 0.66f, 1.0f);
	private string musicTrackNameText;
	private UnityEngine.Rect guiGameplayWindowRect;
	/// <summary>
	/// Lookup key for the level name, kept so the text can be localized again by UpdateStrings.
	/// </summary>
	private string levelNameRef;
	private UnityEngine.Color levelNameTextColor = UnityEngine.Color.white;
	private string goalTextRef;
	private UnityEngine.Color goalTextColor = UnityEngine.Color.white;
	private float guiAlpha = 0f;
	private float guiAlphaChangeRate = 0.5f;
	private bool guiVisible;
	/// <summary>
	/// Seconds shown by the countdown. It is taken on enable only when tracking reports a positive
	/// limit, and it is refreshed while drawing.
	/// </summary>
	private int playTimeLimitSession;
	
	
	public void Awake ()
	{
		guiSkin = Globals.guiMgr.GetGuiSkin();
	}
	
	
	public void OnEnable ()
	{
		Globals.guiMgr.SetGui3DPosition();
		// The window covers the whole screen, so layout can push labels to the edges with flexible
		// space.
		guiGameplayWindowRect = new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
		// A zero or negative limit leaves the field as it was, so that enable sets no new
		// countdown.
		if (Globals.trackingMgr.GetCurrentPlayTimeLimit() > 0)
			playTimeLimitSession = Globals.trackingMgr.GetCurrentPlayTimeLimit();
		// Resolved on enable so the labels follow the current language each time the overlay
		// appears.
		UpdateStrings();
		guiAlpha = 0.0f;
		if (!guiVisible)
			guiVisible = true;
	}
	
	
	public void OnDisable ()
	{
		if (guiVisible == true)
			guiVisible = false;
	}
	
	
	public void OnGUI ()
	{
		DoGuiVisibility();
		UnityEngine.GUI.skin = guiSkin;
		// Drawn with a clear window style and no title, so only the labels show over the game.
		guiGameplayWindowRect = UnityEngine.GUI.Window (0, guiGameplayWindowRect, windowId => GuiGameplayWindow(), string.Empty, "gameplay_window_clear");
	}
	
	
	public void GuiGameplayWindow ()
	{
		UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.BeginHorizontal();
		UnityEngine.GUILayout.Label(levelName, "gameplay_levelname");
		// While bonus scoring runs, the remaining time is shown with two decimals, for example
		// 3.456 as "3.46".
		if (SceneMgr.gameplaySrc.GetIsBonusScoring()) {
			UnityEngine.GUILayout.FlexibleSpace();
			float bonusTimeLeft = SceneMgr.gameplaySrc.GetBonusTimeRemaining();
			UnityEngine.GUILayout.Label(StringMgr.Get(Local.bonusTime) + bonusTimeLeft.ToString("f2"), "gameplay_musictrack");				// DEMO Bonus time
		}
		UnityEngine.GUILayout.FlexibleSpace();
		// With music nearly muted no music label is drawn, and a second flexible space takes its
		// place in the row.
		if (Globals.instance.GetCurrentMusicVolumePref() < 0.01f)
			UnityEngine.GUILayout.FlexibleSpace();
		if (Globals.soundMgr != null) {
			string txt = null;
			// For music source 2, a progress between 0 and 1 shows a download percentage (0.4567 →
			// "45.67%"). At 1 it shows the track name. At 0 it shows nothing.
			if (Globals.soundMgr.GetMusicInternalSource() == 2) {
				if (Globals.soundMgr.GetMusicDownloadProgress() > 0.0f && Globals.instance.GetCurrentMusicVolumePref() > 0.01f) {
					if (Globals.soundMgr.GetMusicDownloadProgress() < 1.0f)
						txt = track + " '" + Globals.soundMgr.GetMusicName() + "' " + downloading + ": " + (Globals.soundMgr.GetMusicDownloadProgress() * 100).ToString("f2") + "%";
					else
						txt = currentlyPlaying + " '" + Globals.soundMgr.GetMusicName() + "'";
					if (txt != null)
						UnityEngine.GUILayout.Label(txt, "gameplay_musictrack");
				}
			} else {
				if (Globals.instance.GetCurrentMusicVolumePref() > 0.01f) {
					txt = currentlyPlaying + " '" + Globals.soundMgr.GetMusicName() + "'";
					UnityEngine.GUILayout.Label(txt, "gameplay_musictrack");
				}
			}
		}
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.FlexibleSpace();
		if (showHowToPlay) {
			UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.Label(string.Empty, "label_howToPlay_move");
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.Label(string.Empty, "label_howToPlay_turnAround");
			UnityEngine.GUILayout.EndHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.FlexibleSpace();
		}
		// Licence 0 shows only the centred goal. Other licences add the countdown at the right.
		int licenseType = Globals.instance.GetLicensePref();
		if (licenseType == 0) {
			UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.Label(goalText, "gameplay_goaltext");
				UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndHorizontal();
		} else {
			UnityEngine.GUILayout.BeginHorizontal();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.Label(goalText, "gameplay_goaltext");
			UnityEngine.GUILayout.FlexibleSpace();
			// Refreshed from tracking on every draw. Once tracking returns 0 or less, the
			// countdown stops showing until the next enable sets it again.
			if (playTimeLimitSession > 0) {
					playTimeLimitSession = Globals.trackingMgr.GetCurrentPlayTimeLimit();
					UnityEngine.GUILayout.Label(GameUtils.GetTimeString(playTimeLimitSession), "gameplay_timer");
			}
			UnityEngine.GUILayout.EndHorizontal();
		}
		UnityEngine.GUILayout.EndVertical();
	}
	
	
	/// <summary>
	/// Keeps the key for later re-localization, and stores the resolved text for display.
	/// </summary>
	public void SetGuiLevelName (string newLevelName, UnityEngine.Color newLevelNameTextColor)
	{
		levelNameRef = newLevelName;
		levelName = StringMgr.GetFromStr(levelNameRef);
		// Writes into the style object of the shared skin, so anything drawing with this style
		// afterwards uses the new colour.
		guiSkin.GetStyle("gameplay_levelname").normal.textColor = newLevelNameTextColor;
		UnityEngine.GUI.changed = true;
	}
	
	
	public void SetGuiGoalText (string newGoalText)
	{
		goalTextRef = newGoalText;
		goalText = StringMgr.GetFromStr(goalTextRef);
		// Resets the goal colour to goalTextColor, unlike SetGuiGoalNewText, which keeps whatever
		// colour the style already has.
		guiSkin.GetStyle("gameplay_goaltext").normal.textColor = goalTextColor;
		UnityEngine.GUI.changed = true;
	}
	
	
	/// <summary>
	/// Changes only the goal text and key. The style colour is left alone.
	/// </summary>
	public void SetGuiGoalNewText (string newGoalText)
	{
		goalTextRef = newGoalText;
		goalText = StringMgr.GetFromStr(goalTextRef);
		UnityEngine.GUI.changed = true;
	}
	
	
	public string GetGuiGoalTextRef ()
	{
		return goalTextRef;
	}
	
	
	public string GetGuiLevelNameRef ()
	{
		return levelNameRef;
	}
	
	
	public void SetGUIMusicText (string newMusicName)
	{
		musicTrackNameText = newMusicName;
		// Resets the music-track style colour on the skin each time a track name is set.
		guiSkin.GetStyle("gameplay_musictrack").normal.textColor = musicTextColor;
		UnityEngine.GUI.changed = true;
	}
	
	
	public void SetGuiVisible (bool state)
	{
		if (!(guiVisible == state))
			guiVisible = state;
	}
	
	
	/// <summary>
	/// Sets GUI.color alpha directly without touching guiAlpha, so the next DoGuiVisibility call
	/// replaces it.
	/// </summary>
	public void SetGuiColorAlpha (float newColorAlpha)
	{
		UnityEngine.Color color = UnityEngine.GUI.color;
		color.a = newColorAlpha;
		UnityEngine.GUI.color = color;
	}
	
	
	public void DoGuiVisibility ()
	{
		// Same clamped fade as the demo window, but driven by Time.deltaTime, which Unity scales
		// by Time.timeScale.
		if (guiVisible)
			guiAlpha = UnityEngine.Mathf.Min (guiAlpha + (guiAlphaChangeRate*UnityEngine.Time.deltaTime), 1);
		else
			guiAlpha = UnityEngine.Mathf.Max (guiAlpha - (guiAlphaChangeRate*UnityEngine.Time.deltaTime), 0);
		
		UnityEngine.Color color = UnityEngine.GUI.color;
		color.a = guiAlpha;
		UnityEngine.GUI.color = color;
	}
	
	
	/// <summary>
	/// Keys set earlier are resolved again here. Before any Set call they are null and the
	/// inspector texts stay.
	/// </summary>
	public void UpdateStrings ()
	{
		track = StringMgr.GetFromStr("musicTrack");
		downloading = StringMgr.GetFromStr("downloading");
		currentlyPlaying = StringMgr.GetFromStr("currentlyPlaying");
		if (levelNameRef != null)
			levelName = StringMgr.GetFromStr(levelNameRef);
		if (goalTextRef != null)
			goalText = StringMgr.GetFromStr(goalTextRef);
	}
	
	
	public void SetShowHowToPlay (bool state)
	{
		if (!(showHowToPlay == state))
			showHowToPlay = state;
	}
}
