/*
 * Draws a fading, draggable unlock window with Unity's immediate-mode GUI. An unregistered user
 * types an email and registration code, which pass local format checks before DoRegInfoCheck hands
 * them to the tracking manager's verification coroutine. Three unlock flags decide which button or
 * status label is drawn. SetReplyString writes the countdown text under that label, and when told
 * the exchange is finished it clears all three flags so the unlock button returns. Success flips
 * isRegistered and switches the window to its registered view; licensed users instead get a
 * version check and a button back to the main menu.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GuiUnlockSrc : MonoBehaviour
{
	/// <summary>
	/// Seconds a reply message counts down before it clears; also the delay before an invalid field
	/// resets and before a successful verification flips isRegistered.
	/// </summary>
	public float replyNotificationTimeout = 5.0f;
	public string helpURL = "http://www.studio.example/contact";
	GUISkin guiSkin;
	/// <summary>
	/// Current window opacity from 0 to 1, moved toward guiVisible by DoGuiVisibility at
	/// guiAlphaChangeRate per real second; at 0.5 a full fade-in takes two seconds.
	/// </summary>
	float guiAlpha = 0.0f;
	float guiAlphaChangeRate = 0.5f;
	bool guiVisible = false;
	Rect guiUnlockWindowRect;
	/// <summary>
	/// Set by UserInput so the next GUI pass acts as if the unlock or back button were clicked; the
	/// unlock branch and OnDisable clear it.
	/// </summary>
	bool userOK = false;
	RuntimePlatform currentPlatform;
	string buyNowURL;
	string moreInfoURL;

	string userEmail;
	string userRegCode;
	/// <summary>
	/// Text for the box under the unlock button; while empty, no box is drawn and 32 pixels of
	/// space stand in for it.
	/// </summary>
	string responseString = string.Empty;
	string responseStyle = "arial_small_center_red";
	
	/// <summary>
	/// Pressed hides the unlock button, Sending marks a verification in progress, Failed marks a
	/// rejected attempt; their combination picks the status label, and SetReplyString with finished
	/// set resets all three.
	/// </summary>
	bool isUnlockButtonPressed = false;
	bool isUnlockFailed = false;
	bool isUnlockSending = false;
	/// <summary>
	/// Chooses the registered view; set in Awake from a stored license value of 1, or after a
	/// successful verification.
	/// </summary>
	bool isRegistered = false;

	/// <summary>
	/// Nothing in this class resets these after a reply, so once an error or a non-empty reply
	/// arrives the check button does not come back.
	/// </summary>
	bool isVersionChecking = false;
	bool isVersionCheckingError = false;
	bool isNewVersionAvailable = false;
	bool didVersionCheck = false;
	
	/// <summary>
	/// Seeds fields only where still null, so values assigned before Awake survive.
	/// </summary>
	public void Awake()
	{
		guiSkin = Globals.guiMgr.GetGuiSkin();
		currentPlatform = Globals.instance.GetCurrentPlatform();
		if(buyNowURL == null) buyNowURL = Globals.netMgr.GetBuyNowURL();
		if(moreInfoURL == null) moreInfoURL = Globals.netMgr.GetMoreInfoURL();
		if(userEmail == null) userEmail = StringMgr.Get((Local)108);
		if(userRegCode == null) userRegCode = StringMgr.Get((Local)109);
		if(Globals.instance.GetLicensePref() == 1) isRegistered = true;
	}
	
	/// <summary>
	/// Only true arms userOK; passing false never clears a pending confirmation.
	/// </summary>
	public void UserInput(bool state)
	{
		if(state == true) userOK = true;
	}
	
	/// <summary>
	/// Each opening restarts the fade from transparent, clears the reply text and brings the unlock
	/// button back, while typed field values are kept.
	/// </summary>
	public void OnEnable()
	{
		guiUnlockWindowRect = Globals.guiMgr.GetGuiWindowRect();
		guiAlpha = 0.0f;
		if(guiVisible == false) guiVisible = true;
		responseString = string.Empty;
		isUnlockButtonPressed = false;
		if(userEmail == null) userEmail = StringMgr.Get((Local)108);
		if(userRegCode == null) userRegCode = StringMgr.Get((Local)109);
	}
	
	public void OnDisable()
	{
		if(guiVisible == true) guiVisible = false;
		userOK = false;
	}

	/// <summary>
	/// The fade is applied first so GUI.color tints the whole window; license value 0 gets the
	/// unlock title, any other value gets the version title.
	/// </summary>
	public void OnGUI()
	{
		DoGuiVisibility();
		GUI.skin = guiSkin;
		
		if(Globals.instance.GetLicensePref() == 0) guiUnlockWindowRect = GUI.Window(0, DoWindowOffscreenCheck(guiUnlockWindowRect), id => GuiUnlockWindow(), StringMgr.Get((Local)99) + " " + StringMgr.Get((Local)7), "window");
		else guiUnlockWindowRect = GUI.Window(0, DoWindowOffscreenCheck(guiUnlockWindowRect), id => GuiUnlockWindow(), StringMgr.Get((Local)7) + " - " + StringMgr.Get((Local)23) + Globals.instance.version, "window");
		
		// Stores the rectangle as returned by GUI.Window, after any drag, with the GUI manager;
		// the clamped return value is not used here.
		DoWindowOffscreenCheck(guiUnlockWindowRect);
	}

	/// <summary>
	/// Every Begin must meet its End in the same pass or Unity reports a layout error, so each
	/// branch only picks content inside balanced groups.
	/// </summary>
	public void GuiUnlockWindow()
	{
		if(!isRegistered)
		{
			GUILayout.BeginVertical();
				GUILayout.Space(3);
				GUILayout.Label(StringMgr.Get((Local)100), "papyrus_black");
				GUILayout.Space(5);
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical();
				GUILayout.Label(StringMgr.Get((Local)101), "arial_small_left_black");
				GUILayout.Label(StringMgr.Get((Local)102), "arial_small_left_darkgrey");
				GUILayout.FlexibleSpace();
				
				GUILayout.BeginHorizontal();
					// Left column takes 55% of the window width; at 400 pixels that is 220, enough
					// for the 210-pixel text fields.
					GUILayout.BeginVertical(GUILayout.Width(guiUnlockWindowRect.width * 0.55f));
						GUILayout.FlexibleSpace();
						GUILayout.Label(StringMgr.Get((Local)103), "arial_small_left_black");
						GUILayout.Label(StringMgr.Get((Local)104), "arial_small_left_darkgrey");
						GUILayout.BeginHorizontal();
							userEmail = GUILayout.TextField(userEmail, GUILayout.MaxWidth(210));
						GUILayout.EndHorizontal();
						GUILayout.Label(StringMgr.Get((Local)105), "arial_small_left_black");
						GUILayout.Label(StringMgr.Get((Local)106), "arial_small_left_darkgrey");
						GUILayout.BeginHorizontal();
							userRegCode = GUILayout.TextField(userRegCode, GUILayout.MaxWidth(210));
						GUILayout.EndHorizontal();
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					GUILayout.BeginVertical();
						if(responseString == string.Empty)
						{
							GUILayout.Space(32);
						}
						
						GUILayout.FlexibleSpace();
						
						GUILayout.BeginHorizontal();
							if(!isUnlockButtonPressed && Globals.instance.GetLicensePref() != 1)
							{
								// userOK lets a confirmation from UserInput take the same path as
								// a click.
								if(GUILayout.Button(StringMgr.Get((Local)99), "unlock_unlock_button", GUILayout.Height(64)) || userOK)
								{
									userOK = false;
									
									// Untouched default text or empty fields are rejected before
									// any format check; each rejection counts down
									// replyNotificationTimeout seconds with finished set, after
									// which the button reappears.
									if(userEmail == StringMgr.Get((Local)108) || userRegCode == StringMgr.Get((Local)109) || userEmail == string.Empty || userRegCode == string.Empty)
									{
										isUnlockButtonPressed = true;
										isUnlockFailed = true;
										StartCoroutine(SetReplyString(StringMgr.Get((Local)111), "arial_small_center_red", true, true));
									}
									else if(!IsPreValidEmail(userEmail))
									{
										isUnlockButtonPressed = true;
										isUnlockFailed = true;
										StartCoroutine(SetReplyString(StringMgr.Get((Local)111), "arial_small_center_red", true, true));
										// The email field reverts after the same delay the error
										// message counts down, so both clear together.
										StartCoroutine(RestoreEmailFieldToDefault());
									}
									else if(!IsPreValidRegCode(userRegCode))
									{
										isUnlockButtonPressed = true;
										isUnlockFailed = true;
										StartCoroutine(SetReplyString(StringMgr.Get((Local)111), "arial_small_center_red", true, true));
										StartCoroutine(RestoreRegCodeFieldToDefault());
									}
									else
									{
										// Sending stays set while DoRegInfoCheck runs, which
										// selects the in-progress label below.
										isUnlockButtonPressed = true;
										isUnlockSending = true;
										StartCoroutine(DoRegInfoCheck());
									}
								}
							}
							else if(isUnlockButtonPressed && isUnlockSending && !isUnlockFailed && Globals.instance.GetLicensePref() == 0)
							{
								GUILayout.Label(StringMgr.Get((Local)118), "demo_unlock_label_green", GUILayout.Height(64));
							}
							else if(isUnlockButtonPressed && isUnlockFailed && !isUnlockSending)
							{
								GUILayout.Label(StringMgr.Get((Local)120), "demo_unlock_label_red", GUILayout.Height(64));
							}
							else if(isUnlockButtonPressed && isUnlockFailed && isUnlockSending)
							{
								GUILayout.Label(StringMgr.Get((Local)120), "demo_unlock_label_red", GUILayout.Height(64));
							}
							else if(isUnlockButtonPressed && Globals.instance.GetLicensePref() == 1)
							{
								GUILayout.Label(StringMgr.Get((Local)119), "demo_unlock_label_green", GUILayout.Height(64));
							}
							else if(!isUnlockButtonPressed && Globals.instance.GetLicensePref() == 1)
							{
								GUILayout.Label(StringMgr.Get((Local)119), "demo_unlock_label_green", GUILayout.Height(64));
							}
						GUILayout.EndHorizontal();
						
						// Drawn under the button row while SetReplyString has text in it.
						if(responseString != string.Empty)
						{
							GUILayout.BeginVertical("box");
								GUILayout.Label(responseString, responseStyle);
							GUILayout.EndVertical();
						}
					
						GUILayout.FlexibleSpace();
						
					GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				
				GUILayout.FlexibleSpace();
				
				GUILayout.BeginHorizontal();
					GUILayout.BeginVertical(GUILayout.Width(guiUnlockWindowRect.width * 0.54f));
						GUILayout.FlexibleSpace();
						GUILayout.Label(StringMgr.Get((Local)107), "arial_small_left_black");
						GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
					
					if(!isRegistered)
					{
						GUILayout.BeginVertical();
							GUILayout.FlexibleSpace();
								GUILayout.BeginHorizontal();
									// Outside a web player, and inside the dash player, the URL
									// opens with Application.OpenURL; in other web players
									// JavaScript loads it into the parent frame.
									if(GUILayout.Button(StringMgr.Get((Local)94), "demo_buy_button", GUILayout.Height(32)))
									{
										bool webplayerCheck = Globals.instance.GetIsWebPlayer();
										if(webplayerCheck == false)
										{
											Application.OpenURL(buyNowURL);
										}
										else if(webplayerCheck == true)
										{
											if(Globals.instance.GetIsDashPlayer())
											{
												Application.OpenURL(buyNowURL);
											}
											else
											{
												Application.ExternalEval("window.open('" + buyNowURL + "', '_parent')");
											}
										}
									}
								GUILayout.EndHorizontal();
							GUILayout.FlexibleSpace();
						GUILayout.EndVertical();
					}

				GUILayout.EndHorizontal();
				
			GUILayout.EndVertical();
			
			GUILayout.FlexibleSpace();
			
		}
		else
		{
			GUILayout.BeginVertical();
				GUILayout.Space(3);
				GUILayout.Label(StringMgr.Get((Local)124), "papyrus_black");
				GUILayout.Space(5);
			GUILayout.EndVertical();

			GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					// Empty text, so only the style's image is drawn.
					GUILayout.Label("", "icon_logo_small");
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.Label(StringMgr.Get((Local)123), "levelsuccess_label_small");
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				// With a license override of 1 active, the nickname replaces the stored email and
				// registration code.
				if(Globals.instance.GetOverrideCurrentLicense() == true && Globals.instance.GetCurrentLicenseOverride() == 1)
				{
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(Globals.instance.GetUserNicknamePref(), "levelsuccess_arial_black");
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(StringMgr.Get((Local)124), "levelsuccess_label_small");
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
				}
				else
				{
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(Globals.instance.GetUserEmailPref(), "levelsuccess_arial_black");
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(Globals.instance.GetUserRegCodePref(), "levelsuccess_label_small");
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
				}
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.Label("", "icon_decor_mid");
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(4);
		GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			if(Globals.instance.GetLicensePref() == 0)
			{
				GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				
				GUILayout.BeginHorizontal();
					// Same platform switch as the buy button, but window.open is called without a
					// target, so the page opens in a new window or tab.
					if(GUILayout.Button(StringMgr.Get((Local)121), "textonly_button"))
					{
						bool webplayerCheck = Globals.instance.GetIsWebPlayer();
						if(webplayerCheck == false)
						{
							Application.OpenURL(helpURL);
						}
						else if(webplayerCheck == true)
						{
							if(Globals.instance.GetIsDashPlayer())
							{
								Application.OpenURL(helpURL);
							}
							else
							{
								Application.ExternalEval("window.open('" + helpURL + "')");
							}
						}
					}
					GUILayout.FlexibleSpace();
					if(GUILayout.Button(StringMgr.Get((Local)2), "button"))
					{
						// Leaves this window for the demo GUI state.
						Globals.guiMgr.SetGuiState((int)GuiStates.DemoGUI);
					}
				GUILayout.EndHorizontal();
			
				GUILayout.EndVertical();
			}
			else
			{
				if(Globals.instance.GetLicensePref() == 1 && !isRegistered)
				{
				}
				else
				{
					GUILayout.BeginHorizontal();
						// Each branch matches one state of the version-check flags: none set shows
						// the check button, checking shows progress, an error shows the error text
						// with a help link, a different version shows a download button, and a
						// match shows the up-to-date text.
						if(!isVersionChecking && !isVersionCheckingError && !isNewVersionAvailable && !didVersionCheck)
						{
							if(GUILayout.Button(StringMgr.Get((Local)20)))
							{
								StartCoroutine(DoCheckForUpdates());
							}
						}
						else if(isVersionChecking && !isVersionCheckingError && !didVersionCheck)
						{
							GUILayout.Label(StringMgr.Get((Local)118), "label_small");
						}
						else if(!isVersionChecking && isVersionCheckingError && !didVersionCheck)
						{
							GUILayout.Label(StringMgr.Get((Local)120), "label_small_red");
							if(GUILayout.Button(StringMgr.Get((Local)121), "textonly_button"))
							{
								bool webplayerCheck = Globals.instance.GetIsWebPlayer();
								if(webplayerCheck == false)
								{
									Application.OpenURL(helpURL);
								}
								else if(webplayerCheck == true)
								{
									if(Globals.instance.GetIsDashPlayer())
									{
										Application.OpenURL(helpURL);
									}
									else
									{
										Application.ExternalEval("window.open('" + helpURL + "')");
									}
								}
							}
						}
						else if(!isVersionChecking && isNewVersionAvailable)
						{
							if(GUILayout.Button(StringMgr.Get((Local)21), "button_small_green"))
							{
								bool webplayerCheck = Globals.instance.GetIsWebPlayer();
								if(webplayerCheck == false)
								{
									Application.OpenURL(buyNowURL);
								}
								else if(webplayerCheck == true)
								{
									if(Globals.instance.GetIsDashPlayer())
									{
										Application.OpenURL(buyNowURL);
									}
									else
									{
										Application.ExternalEval("window.open('" + buyNowURL + "', '_parent')");
									}
								}
							}
						}
						else if(!isVersionChecking && !isVersionCheckingError && !isNewVersionAvailable && didVersionCheck)
						{
							GUILayout.Label(StringMgr.Get((Local)22), "label_small");
						}
						GUILayout.FlexibleSpace();
						// In gameplay the camera noise effect is switched off before the scene and
						// GUI return to the main menu.
						if(GUILayout.Button(StringMgr.Get((Local)14), "button") || userOK)
						{
							if(Globals.sceneMgr.GetSceneState().Equals(Scenes.Gameplay))
							{
								Globals.camMgr.SetCamScreenFX("noise", false);
							}
							Globals.sceneMgr.SetSceneState((int)Scenes.MainMenu);
							Globals.guiMgr.SetGuiState((int)GuiStates.MainMenuGUI);
						}
					GUILayout.EndHorizontal();
				}
			}
		GUILayout.EndVertical();
		GUILayout.Space(4);
		GUILayout.EndHorizontal();
		GUILayout.Space(8);
		
		// Called last so the whole window becomes the drag handle while the controls drawn above
		// still get their clicks.
		GUI.DragWindow();
	}
	
	public void SetGuiVisible(bool state)
	{
		if(guiVisible != state) guiVisible = state;
	}
	
	public void DoGuiVisibility()
	{
		// Uses GameTimeMgr's real delta time; at rate 0.5 a 0.02-second frame moves alpha by 0.01,
		// kept within 0 to 1.
		float DT = GameTimeMgr.GetRealDeltaTime();
		if(guiVisible) guiAlpha = Mathf.Min(guiAlpha + guiAlphaChangeRate * DT, 1.0f);
		else guiAlpha = Mathf.Max(guiAlpha - guiAlphaChangeRate * DT, 0.0f);
		
		Color tmpColor = GUI.color;
		tmpColor.a = guiAlpha;
		GUI.color = tmpColor;
	}
	
	/// <summary>
	/// The rectangle is stored before clamping; Rect is a struct, so only the returned copy is
	/// clamped. Example: width 400 on an 800-wide screen limits x to 0..400, so x 650 becomes 400.
	/// </summary>
	public Rect DoWindowOffscreenCheck(Rect windowRect)
	{
		Globals.guiMgr.SetGuiWindowRect(windowRect);
		windowRect.x = Mathf.Clamp(windowRect.x, 0, Screen.width - windowRect.width);
		windowRect.y = Mathf.Clamp(windowRect.y, 0, Screen.height - windowRect.height);
		return windowRect;
	}

	/// <summary>
	/// Three modes: a countdown of replyNotificationTimeout when nothing is being sent, a countdown
	/// of the network timeout that ends early once isUnlockSending clears, or a plain message that
	/// stays. Remaining seconds are appended with no decimals, so 4.6 shows as 5.
	/// </summary>
	public IEnumerator SetReplyString(string string2, string newResponseStyle, bool doCountDown, bool finished)
	{
		responseStyle = newResponseStyle;
		float timeout = 0.0f;
		float timer = 0.0f;
		
		if(doCountDown && !isUnlockSending)
		{
			timeout = replyNotificationTimeout;
			timer = 0.0f;
			while(timer < replyNotificationTimeout)
			{
				timeout = replyNotificationTimeout - timer;
				responseString = string2 + "\n" + timeout.ToString("f0");
				yield return null;
				timer = timer + GameTimeMgr.GetRealDeltaTime();
			}
			responseString = string.Empty;
		}
		else if(doCountDown && isUnlockSending)
		{
			// If verification clears isUnlockSending, the loop stops without a timeout; only
			// running the full limit calls DoNetworkTimeout.
			float networkTimeout = Globals.netMgr.GetNetworkActivityTimeOut();
			timeout = networkTimeout;
			timer = 0.0f;
			while(timer < networkTimeout && isUnlockSending)
			{
				timer = timer + GameTimeMgr.GetRealDeltaTime();
				timeout = networkTimeout - timer;
				responseString = string2 + "\n" + timeout.ToString("f0");
				yield return null;
			}
			if(timer >= networkTimeout) DoNetworkTimeout();
			responseString = string.Empty;
		}
		else
		{
			responseString = string2;
		}
		
		// Runs after the wait, so the unlock button only returns once the message has counted
		// down.
		if(finished)
		{
			isUnlockButtonPressed = false;
			isUnlockSending = false;
			isUnlockFailed = false;
		}
	}
	
	/// <summary>
	/// isUnlockSending is normally still set here, so the new message runs the network-timeout
	/// countdown again, ending early if verification finishes meanwhile.
	/// </summary>
	public void DoNetworkTimeout()
	{
		StartCoroutine(SetReplyString(StringMgr.Get((Local)114), "arial_small_center_red", true, true));
		isUnlockFailed = true;
	}
	
	/// <summary>
	/// Rough shape checks only: the last dot must be past index 2, an @ must follow the first
	/// character, the last dot must sit at least two places after the @, and just one @ is allowed.
	/// Example: in ab@.cd the @ is at 2 and the last dot at 3, and 3 is not past 3, so it fails. A
	/// failure also sets isUnlockFailed.
	/// </summary>
	public bool IsPreValidEmail(string str)
	{
		bool valid = true;
		
		if(str.LastIndexOf(".") <= 2) valid = false;
		if(valid) if(str.IndexOf("@") < 1) valid = false;
		if(valid) if(str.LastIndexOf(".") <= str.IndexOf("@") + 1) valid = false;
		if(valid) if(str.IndexOf("@") != str.LastIndexOf("@")) valid = false;
		
		if(valid)
		{
		}
		else
		{   
		    isUnlockFailed = true;
		}
		
		return valid;
	}
	
	public bool IsPreValidRegCode(string str)
	{
	    bool valid = true;
	    
	    if(valid)
	    {
	    }
	    else
	    {
	        isUnlockFailed = true;
	    }

        return valid;
	}
	
	
	
	/// <summary>
	/// Success needs both GetValidRegInfo and a result of 1; clearing isUnlockSending on either
	/// path ends the countdown started here. isRegistered is set only after
	/// replyNotificationTimeout seconds so the success message shows first.
	/// </summary>
	public IEnumerator DoRegInfoCheck()
	{
		// isUnlockSending is already set by the caller, so this message counts down the network
		// timeout.
		StartCoroutine(SetReplyString(StringMgr.Get((Local)122), "arial_small_center_black", true, false));
		yield return Globals.trackingMgr.StartCoroutine(Globals.trackingMgr.VerifyRegInfo(userEmail, userRegCode));
		
		if(Globals.trackingMgr.GetValidRegInfo() && Globals.trackingMgr.GetVerificationResult() == 1)
		{
			isUnlockSending = false;
			StartCoroutine(SetReplyString(StringMgr.Get((Local)112), "arial_small_center_green", true, true));
			yield return new WaitForSeconds(replyNotificationTimeout);
			isRegistered = true;
		}
		else
		{
			isUnlockSending = false;
			isUnlockFailed = true;
			
			string errorMessage = null;
			int result = Globals.trackingMgr.GetVerificationResult();
			// Results -1 and 2 share the network timeout's message, 0 and 3 have their own; any
			// other result leaves errorMessage null.
			if(result == -1) errorMessage = StringMgr.Get((Local)114);
			else if(result == 0) errorMessage = StringMgr.Get((Local)113);
			else if(result == 2) errorMessage = StringMgr.Get((Local)114);
			else if(result == 3) errorMessage = StringMgr.Get((Local)115);
			
			StartCoroutine(SetReplyString(errorMessage, "arial_small_center_red", true, true));
		}
	}
	
	public IEnumerator RestoreEmailFieldToDefault()
	{
		// Waits the same time the error message counts down, so the field reverts as the message
		// clears.
		yield return new WaitForSeconds(replyNotificationTimeout);
		userEmail = StringMgr.Get((Local)108);
	}

	public IEnumerator RestoreRegCodeFieldToDefault()
	{
		yield return new WaitForSeconds(replyNotificationTimeout);
		userRegCode = StringMgr.Get((Local)109);
	}


	public IEnumerator DoCheckForUpdates()
	{
		// Guards against a second request while one is still out.
		if(isVersionChecking) yield break;
		isVersionChecking = true;
		string transactionBaseURL = Globals.netMgr.GetBaseTransactionURL();
		string versionCheckPHP = Globals.netMgr.GetVersionCheckPHP();
		string urlPHP = transactionBaseURL + versionCheckPHP;
		string URL = urlPHP;
		WWW www = new WWW(URL);
		yield return www;
		
		String WWWdata = www.data;
		if(www.error != null)
		{
			isVersionCheckingError = true;
			isVersionChecking = false;
		}
		else
		{
			if(WWWdata != string.Empty)
			{
				// The whole reply text is compared with the running version, so any difference
				// counts as a new version; an empty reply sets no result flag and the check button
				// returns.
				if(WWWdata != Globals.instance.version) isNewVersionAvailable = true;
				else didVersionCheck = true;
			}
			isVersionChecking = false;
		}
	}
}
