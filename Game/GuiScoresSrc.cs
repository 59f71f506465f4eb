/*
 * Draws a fading, draggable scores window with Unity's immediate-mode GUI, with one tab for the
 * player's local best score and per-path level high scores and one for an online leaderboard with
 * nickname entry and score sending. Awake caches each path's level count and level names once, and
 * OnEnable resets the title, fade, nickname and reply text each time the component is enabled.
 * OnGUI runs every GUI event: it applies the fade, keeps the window on screen and draws
 * GuiScoresWindow. The online tab shows rows handed in through SetOnlineScoresArr and sends scores
 * through DoOnlineScoresUpdate, which defers to scoresSrc. The shared counterInterrupted flag
 * decides whether the status label shows scoresSrc's reload countdown or a timed reply from
 * SetReplyString.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GuiScoresSrc : MonoBehaviour
{
	/// <summary>
	/// Seconds a reply from SetReplyString stays on screen before counterInterrupted is cleared and
	/// the reload countdown shows again.
	/// </summary>
	public float replyNotificationTimeout = 5f;

	private GUISkin guiSkin;

	private Rect guiScoresWindowRect;

	/// <summary>
	/// Current window opacity from 0 to 1, applied to GUI.color by DoGuiVisibility.
	/// </summary>
	private float guiAlpha = 0f;

	/// <summary>
	/// Opacity change per unit of GameTimeMgr.GetRealDeltaTime, so a full fade from 0 to 1 takes 2
	/// of those units at 0.5.
	/// </summary>
	private float guiAlphaChangeRate = 0.5f;

	/// <summary>
	/// Target visibility: true fades the window in and false fades it out.
	/// </summary>
	private bool guiVisible = false;

	private Vector2 scrollPositionScoresLocal = Vector2.zero;

	/// <summary>
	/// Both tabs use this one scroll position, so the offset carries over when the tab changes.
	/// </summary>
	private Vector2 scrollPositionScoresOnline = Vector2.zero;

	/// <summary>
	/// Set by UserInput and read as a press of the current tab's main button: Back on the local tab
	/// and Send on the online tab.
	/// </summary>
	private bool userOK = false;

	/// <summary>
	/// Selected tab, where 0 is local scores and 1 is online scores; also read through
	/// GetToolBarInt.
	/// </summary>
	private int toolbarInt = 0;

	/// <summary>
	/// Tab captions, fetched again in OnEnable so later changes in StringMgr are shown.
	/// </summary>
	private string[] toolbarStrings = new string[]
	{
		StringMgr.Get(Local.scoresButton0),
		StringMgr.Get(Local.scoresButton1)
	};

	/// <summary>
	/// Nickname edited in the online tab's text field and saved to preferences when a score is
	/// sent.
	/// </summary>
	private string userNickname;

	/// <summary>
	/// Leaderboard rows; PopulateBox2D reads index 0 of each row as the nickname and index 1 as the
	/// score.
	/// </summary>
	private UnityScript.Lang.Array onlineScoresArr = new UnityScript.Lang.Array();

	private string onlineScoresStr;

	/// <summary>
	/// Level counts and level names for paths 0 to 3 are filled once in Awake; each names array
	/// holds pathNLength entries.
	/// </summary>
	private int path0Length;

	private UnityScript.Lang.Array path0Names = new UnityScript.Lang.Array();

	private int path1Length;

	private UnityScript.Lang.Array path1Names = new UnityScript.Lang.Array();

	private int path2Length;

	private UnityScript.Lang.Array path2Names = new UnityScript.Lang.Array();

	private int path3Length;

	private UnityScript.Lang.Array path3Names = new UnityScript.Lang.Array();

	private string responseString = string.Empty;

	/// <summary>
	/// GUIStyle name used for responseString; SetReplyString replaces it together with the text.
	/// </summary>
	private string responseStyle = "arial_small_center_red";

	/// <summary>
	/// While true the status label shows responseString unchanged; while false it is rebuilt every
	/// frame from scoresSrc's countdown.
	/// </summary>
	private bool counterInterrupted = false;

	private string buyNowURL;

	/// <summary>
	/// Scratch value reused by each score row; it keeps no value between rows.
	/// </summary>
	private int currentScore;

	private string scoresWindowTitle;

	public void Awake()
	{
		guiSkin = Globals.guiMgr.GetGuiSkin();
		// The four path lengths must be read before UpdateLevelNames, which loops over them to
		// build the name arrays.
		path0Length = Globals.scoreMgr.GetPathLength(0);
		path1Length = Globals.scoreMgr.GetPathLength(1);
		path2Length = Globals.scoreMgr.GetPathLength(2);
		path3Length = Globals.scoreMgr.GetPathLength(3);
		UpdateLevelNames(0, path0Length, path0Names);
		UpdateLevelNames(1, path1Length, path1Names);
		UpdateLevelNames(2, path2Length, path2Names);
		UpdateLevelNames(3, path3Length, path3Names);
		buyNowURL = Globals.netMgr.GetBuyNowURL();
	}

	/// <summary>
	/// Only a true state sets the flag; false is ignored, and the flag is cleared when a button
	/// consumes it or in OnDisable.
	/// </summary>
	public void UserInput(bool state)
	{
		if (state)
		{
			userOK = true;
		}
	}

	public void OnEnable()
	{
		// Lets the status label fall back to the live countdown each time the window opens.
		counterInterrupted = false;
		// The title gains moodCompleted when there is no next level and licenseDemo when the
		// license preference is 0; both can apply.
		if (Globals.instance.GetLicensePref() == 0 && SceneMgr.gameplaySrc.GetNextLevel() == -1)
		{
			scoresWindowTitle = StringMgr.Get(Local.scoresTitle) + " - " + StringMgr.Get(Local.moodCompleted) + " - " + StringMgr.Get(Local.licenseDemo);
		}
		else if (Globals.instance.GetLicensePref() != 0 && SceneMgr.gameplaySrc.GetNextLevel() == -1)
		{
			scoresWindowTitle = StringMgr.Get(Local.scoresTitle) + " - " + StringMgr.Get(Local.moodCompleted);
		}
		else if (Globals.instance.GetLicensePref() == 0 && SceneMgr.gameplaySrc.GetNextLevel() != -1)
		{
			scoresWindowTitle = StringMgr.Get(Local.scoresTitle) + " - " + StringMgr.Get(Local.licenseDemo);
		}
		else
		{
			scoresWindowTitle = StringMgr.Get(Local.scoresTitle);
		}
		// The rect comes from guiMgr, where DoWindowOffscreenCheck stores it, so the window
		// reopens where it was last drawn.
		guiScoresWindowRect = Globals.guiMgr.GetGuiWindowRect();
		// The fade restarts from fully transparent every time the window is enabled.
		guiAlpha = 0f;
		if (!guiVisible)
		{
			guiVisible = true;
		}
		string userNicknamePref = Globals.instance.GetUserNicknamePref();
		// An empty stored nickname is shown as the localized default nickname.
		if (userNicknamePref == string.Empty)
		{
			userNickname = StringMgr.Get(Local.scoresNickDefault);
		}
		else
		{
			userNickname = userNicknamePref;
		}
		// Turns on scoresObj together with this window; OnDisable turns it off again.
		if (!Globals.sceneMgr.scoresObj.active)
		{
			Globals.sceneMgr.scoresObj.active = true;
		}
		// Drops any reply text left over from an earlier opening.
		responseString = string.Empty;
		toolbarStrings[0] = StringMgr.Get(Local.scoresButton0);
		toolbarStrings[1] = StringMgr.Get(Local.scoresButton1);
	}

	public void OnDisable()
	{
		if (guiVisible)
		{
			guiVisible = false;
		}
		userOK = false;
		// The existence check lets OnDisable run even when scoresObj has been destroyed.
		if (Globals.sceneMgr.scoresObj && Globals.sceneMgr.scoresObj.active)
		{
			Globals.sceneMgr.scoresObj.active = false;
		}
	}

	public void OnGUI()
	{
		// The fade is applied to GUI.color before the window is drawn, so the whole window takes
		// this frame's alpha.
		DoGuiVisibility();
		GUI.skin = guiSkin;
		// The rect is clamped on screen before drawing, and GUI.Window returns it moved by any
		// drag this frame.
		guiScoresWindowRect = GUI.Window(0, DoWindowOffscreenCheck(guiScoresWindowRect), (int windowId) => GuiScoresWindow(), scoresWindowTitle, "window");
		// The post-drag rect is stored in guiMgr by this call, so the position survives closing
		// and reopening.
		DoWindowOffscreenCheck(guiScoresWindowRect);
	}

	/// <summary>
	/// Draws the window contents. The header depends on the license preference: 1 shows a quote, 0
	/// shows a quote and a buy button, and any other value shows no header. Two switches on
	/// toolbarInt then draw the tab body and the tab's bottom controls.
	/// </summary>
	public void GuiScoresWindow()
	{
		// Always true, so the Equals check below holds for every web player.
		bool flag = true;
		int num = Globals.instance.GetLicensePref();
		if (num == 1)
		{
			GUILayout.BeginVertical();
			GUILayout.Space(3f);
			GUILayout.Label(StringMgr.Get(Local.scoresQuote0), "papyrus_black");
			GUILayout.Space(5f);
			GUILayout.EndVertical();
		}
		else if (num == 0)
		{
			GUILayout.BeginVertical();
			GUILayout.Space(6f);
			if (Globals.instance.GetLicensePref() == 0)
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(StringMgr.Get(Local.scoresQuote0), "papyrus_black");
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(StringMgr.Get(Local.demoBuy03), "buy_button_small"))
				{
					// Outside a web player the link opens through Application.OpenURL, as it does
					// in a dash player; other web players run window.open with '_parent' in the
					// hosting page.
					bool isWebPlayer = Globals.instance.GetIsWebPlayer();
					if (!isWebPlayer)
					{
						Application.OpenURL(buyNowURL);
					}
					else if (isWebPlayer.Equals(flag))
					{
						if (Globals.instance.GetIsDashPlayer())
						{
							Application.OpenURL(buyNowURL);
						}
						else
						{
							Application.ExternalEval("window.open('" + buyNowURL + "', '_parent')");
						}
					}
				}
				GUILayout.Space(12f);
				GUILayout.EndHorizontal();
			}
			else
			{
				GUILayout.Label(StringMgr.Get(Local.pauseQuote0), "papyrus_black");
			}
			GUILayout.Space(5f);
			GUILayout.EndVertical();
		}
		GUILayout.Space(4f);
		GUILayout.BeginVertical();
		// Toolbar returns the clicked index, so a click changes which tab both switches below
		// draw.
		toolbarInt = GUILayout.Toolbar(toolbarInt, toolbarStrings, "scores_toolbar_buttons");
		switch (toolbarInt)
		{
		case 0:
		{
			GUILayout.BeginVertical("box");
			scrollPositionScoresOnline = GUILayout.BeginScrollView(scrollPositionScoresOnline);
			// Demo licenses get a notice and a divider above the best-score block.
			if (Globals.instance.GetLicensePref() == 0)
			{
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(StringMgr.Get(Local.scoresDemo), "papyrus_black");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.Space(8f);
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(string.Empty, "icon_decor_mid");
				GUILayout.Label(string.Empty);
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.Space(4f);
			}
			// Best-score block: the player's nickname, then the overall best bounce count from
			// preferences.
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(StringMgr.Get(Local.scoresBestScores) + " - " + userNickname, "arialblack");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(string.Empty, "icon_bouncy");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(StringMgr.Get(Local.youHaveMade), "levelsuccess_label_small");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(StringMgr.Get(Local.grandTotal), "levelsuccess_label_big");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// A best count of exactly 1 uses bouncy twice instead of bouncy then bouncys, picking
			// the singular wording.
			if (Globals.instance.GetMaxBounceCountOverallPref() == 1)
			{
				GUILayout.Label(Globals.instance.GetMaxBounceCountOverallPref().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncy) + " !!", "levelsuccess_arial_black");
			}
			else
			{
				GUILayout.Label(Globals.instance.GetMaxBounceCountOverallPref().ToString("f0") + " " + StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncys) + " !!", "levelsuccess_arial_black");
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(8f);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(string.Empty, "icon_decor_bottom");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(8f);
			GUILayout.Space(8f);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.Label(StringMgr.Get(Local.levelPath0), "arialblack");
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			// Each path is drawn as three side-by-side columns (rank, level name, high score), and
			// each column loops over the same path length, so row i of every column is the same
			// level.
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.Label("#", "papyrus_black");
			for (int i = 0; i < path0Length; i++)
			{
				GUILayout.Label((i + 1) + ".");
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresSpace), "papyrus_black");
			for (int i = 0; i < path0Length; i++)
			{
				// The names are untyped Array entries, so GUILayout.Label is called through the
				// runtime's dynamic dispatch to pick an overload for the stored value.
				UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[]
				{
					path0Names[i]
				}, typeof(MonoBehaviour));
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresScore), "papyrus_black");
			for (int i = 0; i < path0Length; i++)
			{
				// Stored high scores are clamped to 0 to 2048 before display, so -1 shows as 0 and
				// 5000 shows as 2048.
				currentScore = Mathf.Clamp(Globals.scoreMgr.GetHighScore(0, i), 0, 2048);
				GUILayout.Label(currentScore.ToString());
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.Space(8f);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.Label(StringMgr.Get(Local.levelPath1), "arialblack");
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.Label("#", "papyrus_black");
			for (int i = 0; i < path1Length; i++)
			{
				GUILayout.Label((i + 1) + ".");
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresSpace), "papyrus_black");
			for (int i = 0; i < path1Length; i++)
			{
				UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[]
				{
					path1Names[i]
				}, typeof(MonoBehaviour));
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresScore), "papyrus_black");
			for (int i = 0; i < path1Length; i++)
			{
				currentScore = Mathf.Clamp(Globals.scoreMgr.GetHighScore(1, i), 0, 2048);
				GUILayout.Label(currentScore.ToString());
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.Space(8f);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.Label(StringMgr.Get(Local.levelPath2), "arialblack");
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.Label("#", "papyrus_black");
			for (int i = 0; i < path2Length; i++)
			{
				GUILayout.Label((i + 1) + ".");
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresSpace), "papyrus_black");
			for (int i = 0; i < path2Length; i++)
			{
				UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[]
				{
					path2Names[i]
				}, typeof(MonoBehaviour));
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresScore), "papyrus_black");
			for (int i = 0; i < path2Length; i++)
			{
				currentScore = Mathf.Clamp(Globals.scoreMgr.GetHighScore(2, i), 0, 2048);
				GUILayout.Label(currentScore.ToString());
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.Space(8f);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.Label(StringMgr.Get(Local.levelPath3), "arialblack");
			GUILayout.Label(string.Empty, "icon_decor_mid");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.Label("#", "papyrus_black");
			for (int i = 0; i < path3Length; i++)
			{
				GUILayout.Label((i + 1) + ".");
			}
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresSpace), "papyrus_black");
			for (int i = 0; i < path3Length; i++)
			{
				UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[]
				{
					path3Names[i]
				}, typeof(MonoBehaviour));
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.Label(StringMgr.Get(Local.scoresScore), "papyrus_black");
			for (int i = 0; i < path3Length; i++)
			{
				currentScore = Mathf.Clamp(Globals.scoreMgr.GetHighScore(3, i), 0, 2048);
				GUILayout.Label(currentScore.ToString());
			}
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.EndScrollView();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			break;
		}
		case 1:
		{
			GUILayout.BeginVertical("box");
			scrollPositionScoresOnline = GUILayout.BeginScrollView(scrollPositionScoresOnline);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(StringMgr.Get(Local.scoresBestScores) + " - " + StringMgr.Get(Local.scoresButton1), "arialblack");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			// Three states: leaderboard rows when any have arrived, a loading text while the
			// countdown is not negative and there is no request error, and an error text
			// otherwise.
			if (onlineScoresArr.length > 0)
			{
				GUILayout.BeginVertical();
				GUILayout.Label("#", "papyrus_black");
				for (int i = 0; i < onlineScoresArr.length - 1; i++)
				{
					GUILayout.Label((i + 1) + ".");
				}
				GUILayout.EndVertical();
				GUILayout.BeginVertical();
				// Nickname and score columns both read through PopulateBox2D and loop over the
				// same count as the rank column, so rows line up.
				GUILayout.Label(StringMgr.Get(Local.scoresNick), "papyrus_black");
				for (int i = 0; i < onlineScoresArr.length - 1; i++)
				{
					PopulateBox2D(onlineScoresArr, i, 0);
				}
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
				GUILayout.Label(StringMgr.Get(Local.scoresScore), "papyrus_black");
				for (int i = 0; i < onlineScoresArr.length - 1; i++)
				{
					PopulateBox2D(onlineScoresArr, i, 1);
				}
				GUILayout.EndVertical();
			}
			else if (!(SceneMgr.scoresSrc.GetCurrentGetOnlineScoresTimeRemaining() < 0f) && !SceneMgr.scoresSrc.GetIsWWWError())
			{
				GUILayout.Label(StringMgr.Get(Local.scoresLoading));
				// Blank lines keep the box about as tall as a filled leaderboard.
				GUILayout.Label("\n\n\n\n\n\n\n\n\n");
			}
			else
			{
				GUILayout.Label(StringMgr.Get(Local.unlockReturn3));
				GUILayout.Label("\n\n\n\n\n\n\n\n\n");
			}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndScrollView();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			break;
		}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		switch (toolbarInt)
		{
		case 0:
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			// Back returns to the pause GUI if gameplay is paused and to the main menu otherwise;
			// a pending userOK triggers it too.
			if (GUILayout.Button(StringMgr.Get(Local.back)) || userOK)
			{
				userOK = false;
				if (SceneMgr.gameplaySrc.GetIsPaused())
				{
					Globals.guiMgr.SetGuiState((int)GuiStates.PauseGUI);
				}
				else
				{
					Globals.guiMgr.SetGuiState((int)GuiStates.MainMenuGUI);
				}
			}
			GUILayout.Space(0f);
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			break;
		}
		case 1:
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(StringMgr.Get(Local.scoresNick), "arial_small_left_black");
			// The nickname is capped at 16 characters and drawn 128 pixels wide; edits stay local
			// until Send saves them.
			userNickname = GUILayout.TextField(userNickname, 16, GUILayout.Width(128f));
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (!counterInterrupted)
			{
				responseStyle = "credits_names";
				// Shows the reload countdown rounded to whole seconds, or an error text when the
				// countdown is negative or the last request failed.
				if (!(SceneMgr.scoresSrc.GetCurrentGetOnlineScoresTimeRemaining() < 0f) && !SceneMgr.scoresSrc.GetIsWWWError())
				{
					responseString = StringMgr.Get(Local.scoresOnlineReloading) + " " + SceneMgr.scoresSrc.GetCurrentGetOnlineScoresTimeRemaining().ToString("f0");
				}
				else
				{
					responseString = StringMgr.Get(Local.unlockReturn5);
				}
				GUILayout.Label(responseString, responseStyle);
			}
			else
			{
				// A timed reply or the text frozen by DoOnlineScoresUpdate is shown as it stands.
				GUILayout.Label(responseString, responseStyle);
			}
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Send, or a pending userOK, starts the upload coroutine on this component.
			if (GUILayout.Button(StringMgr.Get(Local.scoresSend)) || userOK)
			{
				userOK = false;
				StartCoroutine_Auto(DoOnlineScoresUpdate());
			}
			// This Back button does not check userOK, which on this tab is taken by Send.
			if (GUILayout.Button(StringMgr.Get(Local.back)))
			{
				if (SceneMgr.gameplaySrc.GetIsPaused())
				{
					Globals.guiMgr.SetGuiState((int)GuiStates.PauseGUI);
				}
				else
				{
					Globals.guiMgr.SetGuiState((int)GuiStates.MainMenuGUI);
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(4f);
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.Space(4f);
			break;
		}
		}
		GUILayout.Space(8f);
		// Called after all controls, so any part of the window not taken by a control can be used
		// to drag it.
		GUI.DragWindow();
	}

	/// <summary>
	/// Draws one cell as a label: element indexIndex of row arrayIndex, read through the runtime's
	/// dynamic slicing because the rows are untyped.
	/// </summary>
	public void PopulateBox2D(UnityScript.Lang.Array array2D, int arrayIndex, int indexIndex)
	{
		UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[]
		{
			RuntimeServices.GetSlice(array2D[arrayIndex], string.Empty, new object[]
			{
				indexIndex
			})
		}, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Stores the given array reference, which the online tab reads on each later draw.
	/// </summary>
	public void SetOnlineScoresArr(UnityScript.Lang.Array arr2dim)
	{
		onlineScoresArr = arr2dim;
	}

	/// <summary>
	/// Saves the nickname, then posts the overall best bounce count only if it differs from the
	/// last count recorded as sent; an equal count only shows the already-sent reply. After a post,
	/// success or failure, scoresSrc's previous fetch time is set to now.
	/// </summary>
	public IEnumerator DoOnlineScoresUpdate()
	{
		Globals.instance.StartCoroutine_Auto(Globals.instance.SetUserNicknamePref(userNickname));
		if (Globals.instance.GetSentScorePref() != Globals.instance.GetMaxBounceCountOverallPref())
		{
			// Set before the post so the status label stops following the countdown and keeps its
			// last text while the request runs.
			counterInterrupted = true;
			yield return SceneMgr.scoresSrc.StartCoroutine_Auto(SceneMgr.scoresSrc.PostScoreOnline(userNickname, Globals.instance.GetMaxBounceCountOverallPref().ToString("f0")));
			// The error flag is read once the post has finished, so it reports this request. Only
			// a score that reached the server counts as sent, so a failed one can be sent again.
			if (!SceneMgr.scoresSrc.GetIsWWWError())
			{
				Globals.instance.StartCoroutine_Auto(Globals.instance.SetSentScorePref(Globals.instance.GetMaxBounceCountOverallPref()));
				StartCoroutine_Auto(SetReplyString(StringMgr.Get(Local.scoresOnlineSent), "arial_small_center_green", true, true));
			}
			else
			{
				StartCoroutine_Auto(SetReplyString(StringMgr.Get(Local.unlockReturn5), "arial_small_center_red", true, true));
			}
			SceneMgr.scoresSrc.SetPrevGetOnlineScoresTimeToCurrent();
		}
		else
		{
			counterInterrupted = true;
			StartCoroutine_Auto(SetReplyString(StringMgr.Get(Local.scoresAlreadySent), "arial_small_center_red", true, true));
		}
	}

	/// <summary>
	/// Sets the style at once and, if doAutoCountDown is true, rewrites the text each frame with
	/// the seconds left. With a timeout of 5 and 1.2 elapsed the suffix is 3.8 formatted with no
	/// decimals, so " 4". At the end it clears counterInterrupted. With doAutoCountDown false only
	/// the style changes and the flag is left set.
	/// </summary>
	public IEnumerator SetReplyString(string newResponseString, string newResponseStyle, bool doAutoCountDown, bool finished)
	{
		responseStyle = newResponseStyle;
		float replyNotificationTimestamp = 0f;
		float deltaTime = 0f;
		if (doAutoCountDown)
		{
			replyNotificationTimestamp = replyNotificationTimeout;
			deltaTime = 0f;
			while (deltaTime < replyNotificationTimeout)
			{
				replyNotificationTimestamp = replyNotificationTimeout - deltaTime;
				responseString = newResponseString + " " + replyNotificationTimestamp.ToString("f0");
				yield return null;
				// Time is added after the yield, so the first frame always shows the full timeout.
				deltaTime += GameTimeMgr.GetRealDeltaTime();
			}
			counterInterrupted = false;
		}
	}

	public int GetToolBarInt()
	{
		return toolbarInt;
	}

	/// <summary>
	/// Clears the given array and refills it with the localized name of each level in the path,
	/// returning the same array. For path 2, level 3 the key built is "path2LevelName3".
	/// </summary>
	public UnityScript.Lang.Array UpdateLevelNames(int pathInt, int pathLength, UnityScript.Lang.Array pathNameArr)
	{
		pathNameArr.Clear();
		for (int i = 0; i < pathLength; i++)
		{
			string str = "path" + pathInt.ToString() + "LevelName" + i.ToString();
			pathNameArr.Add(StringMgr.GetFromStr(str));
		}
		return pathNameArr;
	}

	public void SetGuiVisible(bool state)
	{
		// Changes only the target; DoGuiVisibility moves the alpha toward it over the following
		// frames.
		if (guiVisible != state)
		{
			guiVisible = state;
		}
	}

	/// <summary>
	/// Moves guiAlpha toward the target and clamps it to 0 to 1. At rate 0.5 and a delta of 0.02,
	/// one frame adds 0.01, so 0 reaches 1 after 100 such frames.
	/// </summary>
	public void DoGuiVisibility()
	{
		if (guiVisible)
		{
			guiAlpha = Mathf.Min(guiAlpha + guiAlphaChangeRate * GameTimeMgr.GetRealDeltaTime(), 1f);
		}
		else
		{
			guiAlpha = Mathf.Max(guiAlpha - guiAlphaChangeRate * GameTimeMgr.GetRealDeltaTime(), 0f);
		}
		Color color = GUI.color;
		color.a = guiAlpha;
		GUI.color = color;
	}

	/// <summary>
	/// Saves the rect as given to guiMgr, then returns a copy clamped inside the screen. On a
	/// 1024-pixel-wide screen a 400-pixel-wide window at x 700 is moved to x 624.
	/// </summary>
	public Rect DoWindowOffscreenCheck(Rect windowRect)
	{
		Globals.guiMgr.SetGuiWindowRect(windowRect);
		windowRect.x = Mathf.Clamp(windowRect.x, 0f, Screen.width - windowRect.width);
		windowRect.y = Mathf.Clamp(windowRect.y, 0f, Screen.height - windowRect.height);
		return windowRect;
	}
}
