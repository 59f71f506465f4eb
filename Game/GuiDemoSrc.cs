/*
 * Draws the draggable demo-licence window: time left or an ended notice, what the full version
 * adds, buy and serial-entry buttons, and a bottom row of More Info, Quit or Skip buttons. Awake
 * caches the skin and buy URL from Globals, OnEnable restores the window position that guiMgr
 * holds, and each OnGUI pass fades the window in or out, draws it, and writes its position back to
 * guiMgr. The demo timer, quitting state and web-player state from Globals choose which buttons
 * appear and how links open. A pending UserInput(true) acts as a press of Buy Now on the next
 * draw.
 */
using System;

[System.Serializable]
public class GuiDemoSrc : UnityEngine.MonoBehaviour
{
	public string moreInfoURL = "http://www.gamestudio.example/mbb";
	
	private UnityEngine.GUISkin guiSkin;
	/// <summary>
	/// Current opacity applied to GUI.color, from 0 (hidden) to 1 (opaque); OnEnable resets it to 0
	/// so each enable fades in.
	/// </summary>
	private float guiAlpha = 0f;
	/// <summary>
	/// Opacity change per second of delta time, so a full fade from 0 to 1 takes 1 / 0.5 = 2
	/// seconds.
	/// </summary>
	private float guiAlphaChangeRate = 0.5f;
	/// <summary>
	/// Fade direction read by DoGuiVisibility: true fades in, false fades out.
	/// </summary>
	private bool guiVisible = false;
	/// <summary>
	/// Window position and size; OnEnable loads it from guiMgr and DoWindowOffscreenCheck writes it
	/// back, so a dragged position carries over between enables.
	/// </summary>
	private UnityEngine.Rect guiDemoWindowRect;
	/// <summary>
	/// Set by UserInput and cleared when the Buy Now branch runs, so each UserInput(true) opens the
	/// buy link once.
	/// </summary>
	private bool userOK = false;
	private UnityEngine.RuntimePlatform currentPlatform;
	private string buyNowURL;
	
	
	public void Awake ()
	{
		// These lookups run once, so the skin and buy URL that OnGUI uses are the ones Globals
		// held at Awake.
		guiSkin = Globals.guiMgr.GetGuiSkin();
		currentPlatform = Globals.instance.GetCurrentPlatform();
		buyNowURL = Globals.netMgr.GetBuyNowURL();
	}
	
	
	public void Start ()
	{
		// An expired demo or a pending quit turns on the camera's noise effect behind the window.
		if (Globals.trackingMgr.GetDemoTimeExpired() || Globals.instance.GetIsQuitting())
			Globals.camMgr.SetCamScreenFX("noise", true);
	}
	
	
	/// <summary>
	/// A false state is ignored, so this can only arm a Buy Now press, never cancel one.
	/// </summary>
	public void UserInput (bool state)
	{
		if (state)
			userOK = true;
	}
	
	
	public void OnEnable ()
	{
		// Reads back the rect the last DoWindowOffscreenCheck stored, so the window reopens where
		// it was left.
		guiDemoWindowRect = Globals.guiMgr.GetGuiWindowRect();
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
		// Runs before GUI.Window so the faded alpha in GUI.color applies to the whole window and
		// its contents.
		DoGuiVisibility();
		UnityEngine.GUI.skin = guiSkin;
        // The rect is clamped on screen before drawing, and the returned rect, which includes any
        // drag this event, is kept for the next pass.
        guiDemoWindowRect = UnityEngine.GUI.Window (0, DoWindowOffscreenCheck(guiDemoWindowRect), windowId => GuiDemoWindow(), StringMgr.Get(Local.gameName) + " - " + StringMgr.Get(Local.licenseDemo), "window"); // DEMO Demo Movie
		// Stores the rect as returned by GUI.Window in guiMgr; it is clamped on the next pass by
		// the call above.
		DoWindowOffscreenCheck(guiDemoWindowRect);
	}
	
	
	public void GuiDemoWindow ()
	{
		UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.Space(1);
		// The headline shows the remaining time while the demo runs and switches to the ended text
		// once tracking reports expiry.
		if (!Globals.trackingMgr.GetDemoTimeExpired())
			UnityEngine.GUILayout.Label(StringMgr.Get(Local.demoTitle0) + " " + GameUtils.GetTimeString(Globals.trackingMgr.GetDemoTimeRemaining()), "papyrus_black");				// DEMO Time Remaining
		else
			UnityEngine.GUILayout.Label(StringMgr.Get(Local.demoTitle1), "papyrus_black");				// DEMO Demo ended
		UnityEngine.GUILayout.Space(5);
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.Label(StringMgr.Get(Local.demoBlurb01));						// DEMO In the full version, you get:
		UnityEngine.GUILayout.Space(4);
		// A textless button drawn with an image style. Outside the web player it opens
		// moreInfoURL. In the web player with GetIsDashPlayer it opens buyNowURL, and otherwise it
		// runs window.open on the page.
		if (UnityEngine.GUILayout.Button(string.Empty, "label_demoscreens")) { // DEMO More Info
			bool isWeb = Globals.instance.GetIsWebPlayer();
			if (isWeb == false)
				UnityEngine.Application.OpenURL(moreInfoURL);
			else if (isWeb == true) {
				if (Globals.instance.GetIsDashPlayer())
					UnityEngine.Application.OpenURL(buyNowURL);
				else
					UnityEngine.Application.ExternalEval("window.open('"+moreInfoURL+"')");
			}
		}
		UnityEngine.GUILayout.Space(4);
		UnityEngine.GUILayout.BeginHorizontal();
		// The left column takes 40% of the window width, for example 200 pixels of a 500-pixel
		// window, and the right column takes the rest.
		UnityEngine.GUILayout.BeginVertical(UnityEngine.GUILayout.Width(guiDemoWindowRect.width * 0.4f));
		UnityEngine.GUILayout.Label(" - " + StringMgr.Get(Local.demoBlurb02), "arial_small_left_darkgrey_indent");	// DEMO 35+ additional levels
		UnityEngine.GUILayout.Label(" - " + StringMgr.Get(Local.demoBlurb03), "arial_small_left_darkgrey_indent");	// DEMO 7 additional music tracks
		UnityEngine.GUILayout.Label(" - " + StringMgr.Get(Local.demoBlurb04), "arial_small_left_darkgrey_indent");	// DEMO Extra gameplay tips
		UnityEngine.GUILayout.Space(4);
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.Label(" - " + StringMgr.Get(Local.demoBlurb05), "arial_small_left_darkgrey_indent");	// DEMO Excel/Tube of Doom
		UnityEngine.GUILayout.Label(" - " + StringMgr.Get(Local.demoBlurb08), "arial_small_left_darkgrey_indent");	// DEMO Magnet Training/Wind Tunnel
		UnityEngine.GUILayout.Label(" - " + StringMgr.Get(Local.demoBlurb09), "arial_small_left_darkgrey_indent");	// DEMO Teleportation Research/Hole in Oneville
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.EndHorizontal();
		// A standalone build that is not quitting gets Buy Now and Enter Serial side by side. The
		// web player or a pending quit gets Buy Now alone.
		if (!Globals.instance.GetIsWebPlayer() && !Globals.instance.GetIsQuitting()) {
			UnityEngine.GUILayout.BeginHorizontal(); // Buy Now/Full Version Serial
				UnityEngine.GUILayout.BeginVertical();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				// A pending UserInput(true) takes this branch without a click. The flag is cleared
				// first so the link opens only once.
				if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.demoBuy03), "demo_buy_button") || userOK == true) { // DEMO Buy Now
					userOK = false;
					UnityEngine.Application.OpenURL(buyNowURL);
				}
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.Label(StringMgr.Get(Local.demoBuy01), "arial_small_center_black");				// DEMO $24.95 - no fees or taxes
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.EndVertical();
				
				UnityEngine.GUILayout.BeginVertical();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				// Serial entry is handled by the unlock GUI.
				if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.demoUnlock02), "demo_unlock_button")) { // DEMO Enter Serial
					Globals.guiMgr.SetGuiState((int)GuiStates.UnlockGUI);
				}
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.Label(StringMgr.Get(Local.demoUnlock01), "arial_small_center_black"); 				// DEMO If you have a serial #
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.EndVertical();
			UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndHorizontal();
		} else {
			// Buy-only layout used in the web player or while quitting. The empty horizontal
			// groups only add spacing.
			UnityEngine.GUILayout.BeginVertical(); // Buy Now/Full Version Serial
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				// As in the other branch, userOK fires this without a click. Non-dash players open
				// the buy link in the parent frame through window.open.
				if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.demoBuy03), "demo_buy_button") || userOK == true) { // DEMO Buy Now
						userOK = false;
						if (Globals.instance.GetIsDashPlayer())
							UnityEngine.Application.OpenURL(buyNowURL);
						else
							UnityEngine.Application.ExternalEval("window.open('"+buyNowURL+"', '_parent')");
					}
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.Label(StringMgr.Get(Local.demoBuy01), "arial_small_center_black");				// DEMO $24.95 - no fees or taxes
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.BeginHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
			UnityEngine.GUILayout.EndVertical();
		}
		UnityEngine.GUILayout.FlexibleSpace();
		UnityEngine.GUILayout.BeginHorizontal(); // Confirm/Cancel
		UnityEngine.GUILayout.FlexibleSpace();
		// More Info shows only while demo time remains. The later check chooses between Quit, More
		// Info, or Skip for the last button.
		if (!Globals.trackingMgr.GetDemoTimeExpired()) {
			if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.moreInfo))) { 			// DEMO More Info
				bool isWeb = Globals.instance.GetIsWebPlayer();
				if (isWeb == false)
					UnityEngine.Application.OpenURL(moreInfoURL);
				else if (isWeb == true) {
					if (Globals.instance.GetIsDashPlayer())
						UnityEngine.Application.OpenURL(moreInfoURL);
					else
						UnityEngine.Application.ExternalEval("window.open('"+moreInfoURL+"')");
				}
			}
			UnityEngine.GUILayout.Space(4);
		}
		if (Globals.trackingMgr.GetDemoTimeExpired() == true) {
			// demo timeout, exit out
			if (!Globals.instance.GetIsWebPlayer()) {
				if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.quitGame), "button")) {					// DEMO Exit
					// The allow-quitting flag is raised before Application.Quit, so it is already
					// set when Unity begins shutting down.
					Globals.instance.SetAllowQuitting(true);
					UnityEngine.Application.Quit();
				}
			} else {
				if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.moreInfo))) {
					if (Globals.instance.GetIsDashPlayer())
						UnityEngine.Application.OpenURL(buyNowURL);
					else
						UnityEngine.Application.ExternalEval("window.open('"+moreInfoURL+"')");
				}
			}
		} else if (Globals.trackingMgr.GetDemoTimeExpired() == false) {
			if (Globals.instance.GetIsQuitting()) {
				if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.quitGame), "button")) {
					Globals.instance.SetAllowQuitting(true);
					UnityEngine.Application.Quit();
				}
			} else {
				if (UnityEngine.GUILayout.Button(StringMgr.Get(Local.skip), "button")) {				// DEMO Cancel
					// Cancel hands back to the path select GUI.
					Globals.guiMgr.SetGuiState((int)GuiStates.PathSelectGUI);
				}
			}
		}
		UnityEngine.GUILayout.Space(4);
		UnityEngine.GUILayout.EndHorizontal();
		
		UnityEngine.GUILayout.Space(8);
		UnityEngine.GUILayout.EndVertical();
		// Called last so the buttons above get mouse events first, and any remaining drag on the
		// window moves it.
		UnityEngine.GUI.DragWindow();
	}
	
	
	/// <summary>
	/// Only changes the fade direction. The component stays enabled, so a false value fades the
	/// window to alpha 0 without removing it.
	/// </summary>
	public void SetGuiVisible (bool state)
	{
		if (!(guiVisible == state))
			guiVisible = state;
	}
	
	
	public void DoGuiVisibility ()
	{
		// Each call moves alpha by rate × delta and clamps it to [0, 1]. For example, a 0.02 s
		// delta adds 0.01. It runs on every OnGUI event, and Unity can send several events per
		// frame.
		float timeDelta = GameTimeMgr.GetRealDeltaTime();
		
		if (guiVisible)
			guiAlpha = UnityEngine.Mathf.Min (guiAlpha + (guiAlphaChangeRate*timeDelta), 1);
		else
			guiAlpha = UnityEngine.Mathf.Max (guiAlpha - (guiAlphaChangeRate*timeDelta), 0);
		
		UnityEngine.Color color = UnityEngine.GUI.color;
		color.a  = guiAlpha;
		UnityEngine.GUI.color = color;
	}
	
	
	/// <summary>
	/// Stores the incoming, unclamped rect in guiMgr, then keeps the window inside the screen. For
	/// example, on an 800-pixel-wide screen a 300-wide window at x = 600 is moved to x = 500.
	/// </summary>
	public UnityEngine.Rect DoWindowOffscreenCheck (UnityEngine.Rect windowRect)
	{
		Globals.guiMgr.SetGuiWindowRect(windowRect);
		windowRect.x = UnityEngine.Mathf.Clamp(windowRect.x, 0, (UnityEngine.Screen.width)-windowRect.width);
		windowRect.y = UnityEngine.Mathf.Clamp(windowRect.y, 0, UnityEngine.Screen.height-windowRect.height);
		return windowRect;
	}
}
