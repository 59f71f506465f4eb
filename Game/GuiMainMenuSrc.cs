/*
 * Draws the main menu as one full-screen immediate-mode window that fades in after the component
 * is enabled. Each OnGUI call first moves the fade alpha, then applies the skin and lays out the
 * window through GuiMainMenuWindow. The window shows version, platform and license text, a buy or
 * about button, options and credits toggles, the best bounce count, a scores button and start and
 * quit controls. Options, credits and about each run a coroutine that waits 0.25 s before asking
 * the GUI manager to switch state, while scores switches at once. Awake must run before OnGUI,
 * because the skin, platform and buy URL are read only there.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GuiMainMenuSrc : MonoBehaviour {
	
	//
	// global vars
	//
	private GUISkin guiSkin;
	
	/// <summary>
	/// Alpha stays within 0..1. At 0.5 per second a full fade takes 2 s; at 60 fps each frame adds
	/// about 0.5 × 0.0167 ≈ 0.008.
	/// </summary>
	private float guiAlpha = 0;
	private float guiAlphaChangeRate = 0.5f;
	private bool guiVisible;
	private Rect guiMainMenuWindowRect;
	
	private bool guiOptions = false;
	private bool guiCredits = false;
	private bool guiScores = false;
	private bool guiAbout = false;
	
	private string versionTxt;
	private RuntimePlatform currentPlatform;

	private int currentLicense;
	private string currentLicenseStr;
	private string buyNowURL;
	
	/// <summary>
	/// Unlike the license, which OnEnable reads again each time, these values are cached once for
	/// the component's life.
	/// </summary>
	void Awake()
	{
		// set the current GUI skin
		guiSkin = Globals.guiMgr.GetGuiSkin();
		currentPlatform = Globals.instance.GetCurrentPlatform();
		
		// only update buyNowURL once
		buyNowURL = Globals.netMgr.GetBuyNowURL();
	}
	
	//
	// Start() methods
	//
	void OnEnable()
	{
		// read the current license
		currentLicense = Globals.instance.GetLicensePref();
		
		// main menu window covers the whole screen
		guiMainMenuWindowRect = new Rect(0,
			0,
			Screen.width,
			Screen.height);
		
		// make GUI appear gradually
		guiAlpha = 0;
		// Because alpha is reset to 0 just above, every enable restarts the fade from fully
		// transparent.
		if (guiVisible != true)
			guiVisible = true;
	}

	/// <summary>
	/// With the flag cleared, DoGuiVisibility lowers alpha instead of raising it.
	/// </summary>
	void OnDisable()
	{
		// make GUI disappear as soon as we're down
		if (guiVisible == true)
			guiVisible = false;
	}
	
	//
	// Update() methods
	//
	void OnGUI()
	{
		// This runs before the window is drawn so that the alpha it sets in GUI.color applies to
		// everything drawn this frame.
		DoGuiVisibility();
		
		GUI.skin = guiSkin;
		// GUI.Window returns the window rect, which may have been dragged, and storing it keeps
		// its position for the next frame.
		guiMainMenuWindowRect = GUI.Window(0, guiMainMenuWindowRect, id => GuiMainMenuWindow(), string.Empty, "window_clear");
	}
	
	//
	// methods
	//
	public void GuiMainMenuWindow()
	{
		// Every Begin call below needs its matching End on all branches, or GUILayout fails with a
		// layout mismatch.
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.BeginVertical();
		
		// licensing info
        switch (currentLicense)
        {
        	case 1:	// paid version
				currentLicenseStr = StringMgr.Get(Local.licenseRegistered);
				versionTxt = ".: v." + Globals.instance.GetVersion() + " :." + "\n" + ".: p." + currentPlatform + " :." + "\n" + ".: l." + currentLicenseStr + " :.";
				GUILayout.Label(versionTxt, "arial_small_center_lightgrey");
				
				if (GUILayout.Button(StringMgr.Get(Local.aboutGame), "buy_button_small"))
					StartCoroutine(DoAboutMenu());
				break;
			case 0:	// demo version
				currentLicenseStr = StringMgr.Get(Local.licenseDemo);
				versionTxt = ".: v. " + Globals.instance.GetVersion() + " :." + "\n" + ".: p. " + currentPlatform + " :." + "\n" + ".: t. " + Globals.trackingMgr.GetDemoTimeRemainingInMin() + " " + StringMgr.Get(Local.minutes) + " " + StringMgr.Get(Local.remaining) + " :." + 
					"\n" + ".: l. " + currentLicenseStr + " :.";
				GUILayout.Label(versionTxt, "arial_small_center_lightgrey");
				
				// A native build opens the URL directly. In the web player, the Dash player also
				// uses OpenURL, and any other page runs JavaScript that opens the URL in the
				// parent frame.
				if (GUILayout.Button(StringMgr.Get(Local.demoBuy03), "buy_button_small"))
				{
					bool isWebPlayer = Globals.instance.GetIsWebPlayer();
	
					if (isWebPlayer == false)
						Application.OpenURL(buyNowURL);
					else
					{
						if (isWebPlayer == true)
						{
							if (Globals.instance.GetIsDashPlayer() == true)
								Application.OpenURL(buyNowURL);
							else
								Application.ExternalEval("window.open('" + buyNowURL + "', '_parent')");
						}
					}
				}
				GUILayout.FlexibleSpace();
				GUILayout.FlexibleSpace();
				break;
			// Any other license value leaves this column empty, but its Begin and End calls still
			// pair up.
			default:
				break;
		}
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		
		// The toggle reads as on for the whole 0.25 s delay, so the press shows up before the
		// screen changes; only the press that turns it on starts the coroutine.
		if (GUILayout.Toggle(guiOptions, StringMgr.Get(Local.optionsTitle), "radio") && !guiOptions)
			StartCoroutine(DoOptionsMenu());
		
		if (GUILayout.Toggle(guiCredits, StringMgr.Get(Local.credits), "radio") && !guiCredits)
			StartCoroutine(DoCreditsMenu());
				
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.BeginVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		
		// The row is drawn only after at least one bounce. For a count of 1 the label reads "1",
		// the bouncy word twice and "!!"; for 3 the second word becomes the plural string.
		if (Globals.instance.GetMaxBounceCountOverallPref() > 0)
		{
			GUILayout.Label(string.Empty, "icon_bouncy");
			
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.youHaveMade), "arial_big_white");
			
			if (Globals.instance.GetMaxBounceCountOverallPref() == 1)
				GUILayout.Label(Globals.instance.GetMaxBounceCountOverallPref().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncy) + " !!", "arial_big_white");
			else
				GUILayout.Label(Globals.instance.GetMaxBounceCountOverallPref().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncys) + " !!", "arial_big_white");
			GUILayout.EndVertical();
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(16);
		
		if (GUILayout.Button(StringMgr.Get(Local.scoresTitle), "button"))
			DoScoresMenu();
		
		GUILayout.Space(16);
		
		GUILayout.EndHorizontal();
		
		// Only native builds get a quit button. On both paths the start button appears only once
		// level 1 is downloaded, and it runs UserInput on the scene's main menu script rather than
		// on this component.
		if (Globals.instance.GetIsWebPlayer() == false)	// native
		{
			if (Globals.netMgr.IsLevelDownloaded(1) == false)
				GUILayout.Label(StringMgr.Get(Local.loading) + "...", "label_big");
			else
			{
				if (GUILayout.Button(StringMgr.Get(Local.pressKeyBegin), "button_big"))
					SceneMgr.mainMenuSrc.StartCoroutine(SceneMgr.mainMenuSrc.UserInput(true));
			}
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Space(16);
			
			if (GUILayout.Button(StringMgr.Get(Local.quitGame), "button"))
				Application.Quit();
				
			GUILayout.Space(16);
			
			GUILayout.EndHorizontal();
		}
		else	// webplayer
		{
			if (Globals.netMgr.IsLevelDownloaded(1) == false)
				GUILayout.Label(StringMgr.Get(Local.loading) + "...", "label_big");
			else
			{
				if (GUILayout.Button(StringMgr.Get(Local.pressKeyBegin), "button_big"))
					SceneMgr.mainMenuSrc.StartCoroutine(SceneMgr.mainMenuSrc.UserInput(true));
			}
		}
		
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
	}
	
	public void SetGuiVisible(bool state)
	{
		// new state
		if (guiVisible != state)
			guiVisible = state;
	}
	
	/// <summary>
	/// GUI.color is copied so its RGB stays unchanged and only the alpha is replaced.
	/// </summary>
	public void SetGuiColorAlpha(float newColorAlpha)
	{
		
		Color newColor = GUI.color;
		newColor.a = newColorAlpha;
		GUI.color = newColor;
	}
	
	/// <summary>
	/// The clamps keep alpha between 0 and 1 however long a frame takes.
	/// </summary>
	public void DoGuiVisibility()
	{
		// fade in
		if (guiVisible)
			guiAlpha = Mathf.Min(guiAlpha + guiAlphaChangeRate * Time.deltaTime, 1.0f);
		// fade out
		else
			guiAlpha = Mathf.Max(guiAlpha - guiAlphaChangeRate * Time.deltaTime, 0.0f);
		
		SetGuiColorAlpha(guiAlpha);
	}
	
	public IEnumerator DoOptionsMenu()
	{
		guiOptions = true;
		
		yield return new WaitForSeconds(0.25f);
		
		Globals.guiMgr.SetGuiState((int)GuiStates.OptionsGUI);
		
		guiOptions = false;
		
		yield break;
	}
	
	public IEnumerator DoCreditsMenu()
	{
		guiCredits = true;
		
		yield return new WaitForSeconds(0.25f);
		
		Globals.guiMgr.SetGuiState((int)GuiStates.CreditsGUI);
		
		guiCredits = false;
		
		yield break;
	}
	
	/// <summary>
	/// This switches state with no delay, unlike the toggle-driven coroutines.
	/// </summary>
	public void DoScoresMenu()
	{
		Globals.guiMgr.SetGuiState((int)GuiStates.ScoresGUI);
	}
	
	/// <summary>
	/// The about button leads to the unlock GUI state, after the same 0.25 s delay.
	/// </summary>
	public IEnumerator DoAboutMenu()
	{
		guiAbout = true;
		
		yield return new WaitForSeconds(0.25f);
		
		Globals.guiMgr.SetGuiState((int)GuiStates.UnlockGUI);
		
		guiAbout = false;
		
		yield break;
	}
}
