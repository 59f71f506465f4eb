/*
 * Draws the in-game options window with Unity's immediate-mode GUI and connects its controls to
 * preferences held by Globals.instance. OnEnable reloads every control from the stored preferences
 * and restarts a fade-in; each OnGUI call then fades the window, keeps it on screen and draws
 * GuiOptionsWindow. Volume, mouse strength, companion, language and quality are saved as soon as
 * they change, through coroutines on Globals.instance. Resolution and full screen are only staged:
 * a change raises isApply, which shows an Apply button, and DoApply commits them. The Back button,
 * or a prior UserInput(true), returns to the pause or main-menu GUI depending on whether gameplay
 * is paused.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GuiOptionsSrc : MonoBehaviour
{
	/// <summary>
	/// Public list of language row labels; a row's index is also the value read from and written to
	/// the language preference.
	/// </summary>
	public string[] guiLanguagesStr;
	private Rect guiOptionsWindowRect;
	/// <summary>
	/// One boxed bool per language row, kept parallel to guiLanguagesStr; UpdateBoxValue leaves
	/// exactly one true.
	/// </summary>
	private Array guiLanguagesBool = new Array();
	private int guiLanguageSelected;
	/// <summary>
	/// Six localized quality names, lowest first; rebuilt when the language changes, while
	/// guiQualitiesBool keeps its six entries.
	/// </summary>
	private Array guiQualitiesStr = new Array();
	private Array guiQualitiesBool = new Array();
	private int guiQualitySelected;
	private GUISkin guiSkin;
	private Vector2 scrollPositionLanguage = Vector2.zero;
	private Vector2 scrollPositionQuality = Vector2.zero;
	private float guiEffectsVolume = 0.5f;
	private float guiMusicVolume = 0.5f;
	private bool guiCompanionCubeBool = false;
	private float guiMouseStrength = 0.5f;
	private int guiScreenResIndex = 1;
	/// <summary>
	/// Pre and Post hold the resolution slider index before and after this frame's slider call;
	/// Start holds the index at enable or at the last apply, and is compared against to decide
	/// whether Apply is still needed.
	/// </summary>
	private int guiScreenResPre;
	private int guiScreenResIndexStart = 1;
	private int guiScreenResPost;
	/// <summary>
	/// Same Pre, Post and Start scheme as the resolution fields, for the full-screen toggle.
	/// </summary>
	private bool guiFullScreenBool = false;
	private bool guiFullScreenBoolPre;
	private bool guiFullScreenBoolStart;
	private bool guiFullScreenBoolPost;
	private float guiAlpha;
	/// <summary>
	/// Alpha units per real second, so a full fade from 0 to 1 takes 2 seconds.
	/// </summary>
	private float guiAlphaChangeRate = 0.5f;
	private bool guiVisible;
	private int guiOptionsReturn;
	/// <summary>
	/// Set by UserInput(true); the next GuiOptionsWindow call treats it like a press of Back.
	/// </summary>
	private bool userOK;
	/// <summary>
	/// isApply means staged screen changes exist and the Apply button is shown; isApplying is true
	/// during DoApply's wait, when the window is centred and cannot be dragged.
	/// </summary>
	private bool isApply;
	private bool isApplying;

	public void Awake()
	{
		// Awake runs once: it sizes the two selection arrays before any OnGUI call indexes them.
		this.guiSkin = Globals.guiMgr.GetGuiSkin();
		int i = 0;
		while (i < this.guiLanguagesStr.Length)
		{
			this.guiLanguagesBool.Add(false);
			i++;
		}
		// Quality names must exist first, because guiQualitiesBool gets one entry per name (six).
		this.UpdateQualityStrs();
		System.Collections.IEnumerator enumerator = this.guiQualitiesStr.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				this.guiQualitiesBool.Add(false);
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = (enumerator as IDisposable)) != null)
			{
				disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// Only true has an effect; passing false never clears a pending confirm.
	/// </summary>
	public void UserInput(bool state)
	{
		if (state)
		{
			this.userOK = true;
		}
	}

	/// <summary>
	/// Reloads every control from the stored preferences each time the window is shown, so screen
	/// changes left unapplied last time are discarded.
	/// </summary>
	public void OnEnable()
	{
		this.isApply = false;
		this.guiOptionsWindowRect = Globals.guiMgr.GetGuiWindowRect();
		this.guiLanguageSelected = (int)Globals.instance.GetCurrentLangPref();
		// The quality list runs lowest first, as the quality levels do, so the row is the level.
		// UpdateBoxValue writes back with the same mapping.
		this.guiQualitySelected = Globals.instance.GetCurrentQualityLevelPref();
		this.guiEffectsVolume = Globals.instance.GetCurrentEffectsVolumePref();
		this.guiMusicVolume = Globals.instance.GetCurrentMusicVolumePref();
		// Only 0 and 1 are mapped; any other stored value leaves the toggle as it was.
		int enableCompanion = Globals.instance.GetCurrentEnableCompanionPref();
		if (enableCompanion == 0)
		{
			this.guiCompanionCubeBool = false;
		}
		else if (enableCompanion == 1)
		{
			this.guiCompanionCubeBool = true;
		}
		// Baseline for deciding whether the full-screen toggle differs from the real screen state.
		this.guiFullScreenBoolStart = Screen.fullScreen;
		bool fullScreen = Screen.fullScreen;
		if (!fullScreen)
		{
			this.guiFullScreenBool = false;
		}
		else if (fullScreen)
		{
			this.guiFullScreenBool = true;
		}
		this.guiMouseStrength = Globals.instance.GetCurrentInputSensitivityPref();
		this.guiScreenResIndex = Globals.instance.GetCurrentScreenResIndexPref();
		// Baseline for the resolution slider, used by GuiOptionsWindow and DoApply.
		this.guiScreenResIndexStart = this.guiScreenResIndex;
		this.userOK = false;
		// Starts transparent so DoGuiVisibility fades the window in.
		this.guiAlpha = 0f;
		if (!this.guiVisible)
		{
			this.guiVisible = true;
		}
	}

	public void OnDisable()
	{
		if (this.guiVisible)
		{
			this.guiVisible = false;
		}
		this.userOK = false;
	}

	public void OnGUI()
	{
		// Alpha is set on GUI.color before the window is drawn, so everything inside it inherits
		// the fade.
		this.DoGuiVisibility();
		GUI.skin = this.guiSkin;
		// The rect is clamped before drawing and the dragged result is clamped again; the second
		// check's return is not kept, but it still stores the clamped rect in guiMgr.
		this.guiOptionsWindowRect = GUI.Window(0, this.DoWindowOffscreenCheck(this.guiOptionsWindowRect), new GUI.WindowFunction(id => this.GuiOptionsWindow()), StringMgr.Get(Local.optionsTitle), "window");
		this.DoWindowOffscreenCheck(this.guiOptionsWindowRect);
	}

	public void GuiOptionsWindow()
	{
		GUILayout.BeginVertical();
		GUILayout.Space(3);
		GUILayout.Label(StringMgr.Get(Local.optionsQuote0), "papyrus_black");
		GUILayout.Space(5);
		GUILayout.EndVertical();
		GUILayout.Space(6);
		GUILayout.BeginHorizontal();
		// Left column takes 42% of the window width, the right column 48%.
		GUILayout.BeginVertical(GUILayout.Width(this.guiOptionsWindowRect.width * 0.42f));
		GUILayout.BeginHorizontal();
		GUILayout.Label(StringMgr.Get(Local.optionsEffectsVolume));
		GUILayout.Label(this.GetRelativeValue(this.guiEffectsVolume, 0f, 1f), "arial_small_left_black");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Space(32);
		float previousEffectsVolume = this.guiEffectsVolume;
		this.guiEffectsVolume = GUILayout.HorizontalSlider(this.guiEffectsVolume, 0f, 1f);
		// The preference is saved only on a frame where the value moved, not on every repaint.
		if (previousEffectsVolume != this.guiEffectsVolume)
		{
			Globals.instance.StartCoroutine_Auto(Globals.instance.SetEffectsVolumePref(this.guiEffectsVolume));
		}
		GUILayout.Space(32);
		GUILayout.EndHorizontal();
		GUILayout.Space(8);
		GUILayout.BeginHorizontal();
		GUILayout.Label(StringMgr.Get(Local.optionsMusicVolume));
		GUILayout.Label(this.GetRelativeValue(this.guiMusicVolume, 0f, 1f), "arial_small_left_black");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Space(32);
		float previousMusicVolume = this.guiMusicVolume;
		this.guiMusicVolume = GUILayout.HorizontalSlider(this.guiMusicVolume, 0f, 1f);
		if (previousMusicVolume != this.guiMusicVolume)
		{
			Globals.instance.StartCoroutine_Auto(Globals.instance.SetMusicVolumePref(this.guiMusicVolume));
		}
		GUILayout.Space(32);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// A license preference of 0 shows the demo notice.
		if (Globals.instance.GetLicensePref() == 0)
		{
			GUILayout.Label(StringMgr.Get(Local.licenseDemo));
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(StringMgr.Get(Local.optionsLanguage), "arial_small_left_black");
		GUILayout.BeginVertical("box");
		this.scrollPositionLanguage = GUILayout.BeginScrollView(this.scrollPositionLanguage);
		int row = 0;
		// Radio behaviour: ticking another row makes it the only selection and saves it; unticking
		// the selected row ticks it again. Example: row 2 selected, user clicks row 0, so row 0
		// returns true, 0 differs from 2, and UpdateBoxValue clears all rows, selects 0 and saves.
		while (row < this.guiLanguagesStr.Length)
		{
			this.guiLanguagesBool[row] = this.PopulateBox(this.guiLanguagesStr, this.guiLanguagesBool, row);
			if (RuntimeServices.ToBool(this.guiLanguagesBool[row]) && this.guiLanguageSelected != row)
			{
				this.UpdateBoxValue("guiLanguagesBool", row);
			}
			else if (this.guiLanguageSelected == row && !RuntimeServices.ToBool(this.guiLanguagesBool[row]))
			{
				this.guiLanguagesBool[row] = true;
			}
			row++;
		}
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
		GUILayout.Space(4);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		bool previousCompanionCube = this.guiCompanionCubeBool;
		this.guiCompanionCubeBool = GUILayout.Toggle(this.guiCompanionCubeBool, StringMgr.Get(Local.optionsEnableCompanion) + " <3");
		if (this.guiCompanionCubeBool != previousCompanionCube)
		{
			Globals.instance.StartCoroutine_Auto(Globals.instance.SetEnableCompanionPref(this.guiCompanionCubeBool));
			// The main menu's companion display is updated at once if that menu is active.
			if (SceneMgr.mainMenuSrc.enabled)
			{
				SceneMgr.mainMenuSrc.SetCompanionMREnabled(this.guiCompanionCubeBool);
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.BeginVertical(GUILayout.Width(this.guiOptionsWindowRect.width * 0.48f));
		GUILayout.BeginHorizontal();
		GUILayout.Label(StringMgr.Get(Local.optionsMouseStrength));
		GUILayout.Label(this.GetRelativeValue(this.guiMouseStrength, 0.25f, 1.5f), "arial_small_left_black");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Space(32);
		float previousMouseStrength = this.guiMouseStrength;
		// Mouse strength ranges from 0.25 to 1.5; it reaches the input manager only when Back is
		// pressed.
		this.guiMouseStrength = GUILayout.HorizontalSlider(this.guiMouseStrength, 0.25f, 1.5f);
		if (previousMouseStrength != this.guiMouseStrength)
		{
			Globals.instance.StartCoroutine_Auto(Globals.instance.SetInputSensitivityPref(this.guiMouseStrength));
		}
		GUILayout.Space(32);
		GUILayout.EndHorizontal();
		GUILayout.Space(8);
		// In the web player the screen controls are replaced by not-applicable text.
		if (!Globals.instance.GetIsWebPlayer())
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(StringMgr.Get(Local.optionsScreenSize));
			GUILayout.Label(this.GetResolutionValue(this.guiScreenResIndex), "arial_small_left_black");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Space(32);
			this.guiScreenResPre = this.guiScreenResIndex;
			// The float slider result is truncated to an index from 0 to count-1. Example: 5
			// resolutions give 0 to 4, and 2.7 becomes 2.
			this.guiScreenResIndex = (int)GUILayout.HorizontalSlider(this.guiScreenResIndex, 0f, Globals.instance.GetAvailableScreenRes().Length - 1);
			this.guiScreenResPost = this.guiScreenResIndex;
			// A change raises isApply; once both resolution and full screen are back at their
			// Start values, isApply drops and the Apply button disappears.
			if (this.guiScreenResPre != this.guiScreenResPost && !this.isApply)
			{
				this.isApply = true;
			}
			else if (this.isApply && this.guiScreenResPost == this.guiScreenResIndexStart && this.guiFullScreenBool == this.guiFullScreenBoolStart)
			{
				this.isApply = false;
			}
			GUILayout.Space(32);
			GUILayout.EndHorizontal();
		}
		else
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label(StringMgr.Get(Local.optionsScreenSize));
			GUILayout.Label(StringMgr.Get(Local.notApplicable), "arial_small_left_black");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Space(32);
			this.guiScreenResIndex = (int)GUILayout.HorizontalSlider(this.guiScreenResIndex, 0f, 0f);
			GUILayout.Space(32);
			GUILayout.EndHorizontal();
		}
		GUILayout.Space(2);
		GUILayout.Label(StringMgr.Get(Local.optionsQuality), "arial_small_left_black");
		GUILayout.BeginVertical("box");
		this.scrollPositionQuality = GUILayout.BeginScrollView(this.scrollPositionQuality);
		row = 0;
		while (row < this.guiQualitiesStr.length)
		{
			this.guiQualitiesBool[row] = this.PopulateBox(this.guiQualitiesStr, this.guiQualitiesBool, row);
			if (RuntimeServices.ToBool(this.guiQualitiesBool[row]) && this.guiQualitySelected != row)
			{
				this.UpdateBoxValue("guiQualitiesBool", row);
			}
			else if (this.guiQualitySelected == row && !RuntimeServices.ToBool(this.guiQualitiesBool[row]))
			{
				this.guiQualitiesBool[row] = true;
			}
			row++;
		}
		GUILayout.EndScrollView();
		GUILayout.EndVertical();
		GUILayout.Space(4);
		if (!Globals.instance.GetIsWebPlayer())
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			this.guiFullScreenBoolPre = this.guiFullScreenBool;
			this.guiFullScreenBool = GUILayout.Toggle(this.guiFullScreenBool, StringMgr.Get(Local.optionsFullScreen));
			this.guiFullScreenBoolPost = this.guiFullScreenBool;
			// Mirrors the resolution check, so moving either control back to its start hides
			// Apply.
			if (this.guiFullScreenBoolPre != this.guiFullScreenBoolPost)
			{
				this.isApply = true;
			}
			else if (this.isApply && this.guiScreenResPost == this.guiScreenResIndexStart && this.guiFullScreenBoolPost == this.guiFullScreenBoolStart)
			{
				this.isApply = false;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		else
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(StringMgr.Get(Local.optionsFullScreen) + " " + StringMgr.Get(Local.notApplicable));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.Space(16);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The Apply button exists only while changes are staged.
		if (this.isApply && GUILayout.Button(StringMgr.Get(Local.apply)))
		{
			this.StartCoroutine_Auto(this.DoApply());
		}
		if (GUILayout.Button(StringMgr.Get(Local.back)) || this.userOK)
		{
			this.userOK = false;
			// Paused gameplay returns to the pause GUI and refreshes its strings, since the
			// language may have changed here.
			if (SceneMgr.gameplaySrc.GetIsPaused())
			{
				Globals.guiMgr.SetGuiState((int)GuiStates.PauseGUI);
				GUIMgr.guiGameplaySrc.UpdateStrings();
				Globals.inputMgr.UpdateMouseStrength();
			}
			else
			{
				Globals.guiMgr.SetGuiState((int)GuiStates.MainMenuGUI);
				Globals.inputMgr.UpdateMouseStrength();
			}
		}
		GUILayout.Space(4);
		GUILayout.EndHorizontal();
		GUILayout.Space(8);
		// Dragging is blocked during apply so the forced centring in DoWindowOffscreenCheck is not
		// fought.
		if (!this.isApplying)
		{
			GUI.DragWindow();
		}
	}

	/// <summary>
	/// Draws one row of a radio list and returns the toggle's new state; it does not write the
	/// array, so the caller stores the result. Label is called through runtime dispatch because the
	/// row text is an untyped array element.
	/// </summary>
	public bool PopulateBox(Array arrayStr, Array arrayValue, int arrayIndex)
	{
		GUILayout.BeginHorizontal();
		// The ticked row is highlighted.
		if (RuntimeServices.ToBool(arrayValue[arrayIndex]))
		{
			UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[]
			{
				arrayStr[arrayIndex],
				"arial_small_left_black"
			}, typeof(MonoBehaviour));
		}
		else
		{
			UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[]
			{
				arrayStr[arrayIndex]
			}, typeof(MonoBehaviour));
		}
		GUILayout.FlexibleSpace();
		bool result = GUILayout.Toggle(RuntimeServices.UnboxBoolean(arrayValue[arrayIndex]), string.Empty, "radio");
		GUILayout.EndHorizontal();
		return result;
	}

	/// <summary>
	/// Picks the array by name; an unknown name, or a row that is already selected, does nothing.
	/// Otherwise it clears every entry, ticks the chosen row and saves the preference.
	/// </summary>
	public void UpdateBoxValue(string arrayAsString, int selected)
	{
		if (arrayAsString != null)
		{
			if (!(arrayAsString == "guiLanguagesBool"))
			{
				if (!(arrayAsString == "guiQualitiesBool"))
				{
				}
				else if (this.guiQualitySelected != selected)
				{
					System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.guiQualitiesBool);
					try
					{
						while (enumerator.MoveNext())
						{
							// Each element is overwritten with false through the enumerator.
							bool value = RuntimeServices.UnboxBoolean(enumerator.Current);
							value = false;
							UnityRuntimeServices.Update(enumerator, value);
						}
					}
					finally
					{
						IDisposable disposable;
						if ((disposable = (enumerator as IDisposable)) != null)
						{
							disposable.Dispose();
						}
					}
					this.guiQualitySelected = selected;
					this.guiQualitiesBool[selected] = true;
					Globals.instance.StartCoroutine_Auto(Globals.instance.SetQualityLevelPref(this.guiQualitySelected));
				}
			}
			else if (this.guiLanguageSelected != selected)
			{
				System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.guiLanguagesBool);
				try
				{
					while (enumerator.MoveNext())
					{
						bool value = RuntimeServices.UnboxBoolean(enumerator.Current);
						value = false;
						UnityRuntimeServices.Update(enumerator, value);
					}
				}
				finally
				{
					IDisposable disposable;
					if ((disposable = (enumerator as IDisposable)) != null)
					{
						disposable.Dispose();
					}
				}
				this.guiLanguageSelected = selected;
				this.guiLanguagesBool[selected] = true;
				Globals.instance.StartCoroutine_Auto(Globals.instance.SetLangPref(selected));
				// Quality names are rebuilt in the new language; the count stays six, so
				// guiQualitiesBool still matches.
				this.UpdateQualityStrs();
			}
		}
	}

	/// <summary>
	/// Maps a slider value to Off, Low, Med, High or Max. Thresholds are fractions of the range
	/// width compared with the raw value. Example for 0 to 1: 0.005 gives Off, 0.3 Low, 0.6 Med,
	/// 0.9 High, 1.0 Max; for mouse 0.25 to 1.5 (width 1.25), 0.5 gives Low.
	/// </summary>
	public string GetRelativeValue(float baseValue, float minValue, float maxValue)
	{
		string result = null;
		if (baseValue < (maxValue - minValue) * 0.01f)
		{
			result = StringMgr.Get(Local.optionsLevelOff);
		}
		else if (baseValue < (maxValue - minValue) * 0.44f)
		{
			result = StringMgr.Get(Local.optionsLevelLow);
		}
		else if (baseValue < (maxValue - minValue) * 0.77f)
		{
			result = StringMgr.Get(Local.optionsLevelMed);
		}
		else if (baseValue < maxValue * 0.99f)
		{
			result = StringMgr.Get(Local.optionsLevelHigh);
		}
		else if (baseValue > maxValue * 0.99f)
		{
			result = StringMgr.Get(Local.optionsLevelMax);
		}
		return result;
	}

	/// <summary>
	/// Formats the resolution at an index as width x height, such as "1280x720"; an index past the
	/// list gives the not-applicable text.
	/// </summary>
	public string GetResolutionValue(int baseValue)
	{
		string result = null;
		if (Globals.instance.GetAvailableScreenRes().Length >= baseValue + 1)
		{
			Resolution[] resolutions = Globals.instance.GetAvailableScreenRes();
			string width = resolutions[RuntimeServices.NormalizeArrayIndex(resolutions, baseValue)].width.ToString() + "x";
			result = width + resolutions[RuntimeServices.NormalizeArrayIndex(resolutions, baseValue)].height;
		}
		else
		{
			result = StringMgr.Get(Local.notApplicable);
		}
		return result;
	}

	/// <summary>
	/// Commits staged screen changes. The resolution is saved only if it moved from its Start
	/// value, and Start is updated so later comparisons use the applied state.
	/// </summary>
	public System.Collections.IEnumerator DoApply()
	{
		if (this.isApply)
		{
			this.isApplying = true;
			if (this.guiScreenResPost != this.guiScreenResIndexStart)
			{
				Globals.instance.SetCurrentScreenResIndexPref(this.guiScreenResIndex);
				this.guiScreenResIndexStart = this.guiScreenResIndex;
			}
			if (this.guiFullScreenBool != Screen.fullScreen)
			{
				// Requests the opposite of the current screen mode, which equals the toggle
				// because they differ.
				Globals.instance.StartCoroutine_Auto(Globals.instance.SetFullScreenPref(!Screen.fullScreen));
			}
			this.isApply = false;
			// Screen.fullScreen is read after a short wait so the start value reflects the switch
			// rather than the old state. The window stays centred and fixed until then.
			yield return new WaitForSeconds(0.25f);
			this.isApplying = false;
			this.guiFullScreenBoolStart = Screen.fullScreen;
		}
		yield break;
	}

	/// <summary>
	/// While applying, the window is first centred; then it is clamped fully on screen. Example:
	/// screen 1024 wide and window 600 wide keep x between 0 and 424. The result is stored in
	/// guiMgr, so OnEnable reopens the window there.
	/// </summary>
	public Rect DoWindowOffscreenCheck(Rect windowRect)
	{
		if (this.isApplying)
		{
			windowRect.x = Screen.width * 0.5f - windowRect.width * 0.5f;
			windowRect.y = Screen.height * 0.5f - windowRect.height * 0.5f;
		}
		windowRect.x = Mathf.Clamp(windowRect.x, 0f, Screen.width - windowRect.width);
		windowRect.y = Mathf.Clamp(windowRect.y, 0f, Screen.height - windowRect.height);
		Globals.guiMgr.SetGuiWindowRect(windowRect);
		return windowRect;
	}

	/// <summary>
	/// Same centring arithmetic as the applying branch above. Example: 1024x768 screen and 600x400
	/// window give x 212, y 184.
	/// </summary>
	public void DoCenterWindow(Rect windowRect)
	{
		windowRect.x = Screen.width * 0.5f - windowRect.width * 0.5f;
		windowRect.y = Screen.height * 0.5f - windowRect.height * 0.5f;
	}

	/// <summary>
	/// Order matters: row index equals quality level, Fastest being 0 and Fantastic 5.
	/// </summary>
	public void UpdateQualityStrs()
	{
		this.guiQualitiesStr.Clear();
		this.guiQualitiesStr.Add(StringMgr.Get(Local.optionsQualityFastest));
		this.guiQualitiesStr.Add(StringMgr.Get(Local.optionsQualityFast));
		this.guiQualitiesStr.Add(StringMgr.Get(Local.optionsQualitySimple));
		this.guiQualitiesStr.Add(StringMgr.Get(Local.optionsQualityGood));
		this.guiQualitiesStr.Add(StringMgr.Get(Local.optionsQualityBeautiful));
		this.guiQualitiesStr.Add(StringMgr.Get(Local.optionsQualityFantastic));
	}

	/// <summary>
	/// Sets the direction of the fade that DoGuiVisibility runs each OnGUI call.
	/// </summary>
	public void SetGuiVisible(bool state)
	{
		if (this.guiVisible != state)
		{
			this.guiVisible = state;
		}
	}

	/// <summary>
	/// Sets only the alpha of GUI.color, keeping its colour channels.
	/// </summary>
	public void SetGuiColorAlpha(float newColorAlpha)
	{
		Color color = GUI.color;
		color.a = newColorAlpha;
		GUI.color = color;
	}

	public void SetGuiOptionsReturn(int state)
	{
		this.guiOptionsReturn = state;
	}

	/// <summary>
	/// Uses real delta time so fading works while game time is paused. Example: 0.1 s frame times
	/// 0.5 gives a 0.05 alpha step, clamped to 0 to 1.
	/// </summary>
	public void DoGuiVisibility()
	{
		float realDeltaTime = GameTimeMgr.GetRealDeltaTime();
		if (this.guiVisible)
		{
			this.guiAlpha = Mathf.Min(this.guiAlpha + this.guiAlphaChangeRate * realDeltaTime, 1f);
		}
		else
		{
			this.guiAlpha = Mathf.Max(this.guiAlpha - this.guiAlphaChangeRate * realDeltaTime, 0f);
		}
		Color color = GUI.color;
		color.a = this.guiAlpha;
		GUI.color = color;
	}
}
