/*
 * Draws a draggable pause window with Unity's immediate-mode GUI that fades in while the component
 * is enabled. OnEnable resets the fade, marks the window visible and builds a title from the
 * license preference and whether a next level exists. Each OnGUI call then advances the fade,
 * applies the cached skin and draws GuiPauseWindow. The window rectangle is read from and written
 * back to the GUI manager, so a dragged position carries over to the next opening. Buttons hand
 * control to the gameplay script, the scene manager or the GUI manager's state switch.
 */
using UnityEngine;

[System.Serializable]
public class GuiPauseSrc
    : MonoBehaviour
{
    Rect			guiPauseWindowRect;
    /// <summary>
    /// Opacity kept between 0 and 1; with a change rate of 0.5 per unit of delta time, a full fade
    /// from 0 to 1 takes deltas summing to 2.
    /// </summary>
    float 			guiAlpha 				= 0.0f;
    float 			guiAlphaChangeRate 		= 0.5f;
    bool			guiVisible 				= false;
    string 			pauseWindowTitle;
    GUISkin			guiSkin;
    string 			buyNowURL;

    public void Awake()
    {
        // Fetched once in Awake, so later changes to the manager's skin or URL are not picked up
        // by this instance.
        guiSkin = Globals.guiMgr.GetGuiSkin();
        buyNowURL = Globals.netMgr.GetBuyNowURL();
    }

    public void OnEnable()
    {
        // Taken from the GUI manager on every enable, so the window reopens where it was last
        // dragged.
        guiPauseWindowRect = Globals.guiMgr.GetGuiWindowRect();

        // Resetting to zero makes every opening fade in from fully transparent.
        guiAlpha = 0.0f;
        if(guiVisible != true)
            guiVisible = true;

        // Four cases: with no next level (-1) the title uses moodCompleted, otherwise pauseTitle.
        // When the license preference is 0, the licenseDemo string is appended after " - ".
        if(Globals.instance.GetLicensePref() == 0 && SceneMgr.gameplaySrc.GetNextLevel() == -1)
            pauseWindowTitle = StringMgr.Get(Local.moodCompleted) + " - " + StringMgr.Get(Local.licenseDemo);
        else if(Globals.instance.GetLicensePref() != 0 && SceneMgr.gameplaySrc.GetNextLevel() == -1)
            pauseWindowTitle = StringMgr.Get(Local.moodCompleted);
        else if(Globals.instance.GetLicensePref() == 0 && SceneMgr.gameplaySrc.GetNextLevel() != -1)
            pauseWindowTitle = StringMgr.Get(Local.pauseTitle) + " - " + StringMgr.Get(Local.licenseDemo);
        else
            pauseWindowTitle = StringMgr.Get(Local.pauseTitle);
    }

    public void OnDisable()
    {
        if(guiVisible)
            guiVisible = false;
    }

    public void OnGUI()
    {
        DoGuiVisibility();

        GUI.skin = guiSkin;
        // Window id 0; the rectangle is clamped on screen before drawing. GUI.Window returns it
        // with any drag applied, and that is stored for the next frame.
        guiPauseWindowRect = GUI.Window(0, DoWindowOffscreenCheck(guiPauseWindowRect), windowId => GuiPauseWindow(), pauseWindowTitle, "window");
        // Stores the post-drag rectangle in the GUI manager; the clamped copy it returns is not
        // kept here.
        DoWindowOffscreenCheck(guiPauseWindowRect);
    }

    public void GuiPauseWindow()
    {
        GUILayout.BeginVertical();

        // Purchase text and buy now button.
        if(Globals.instance.GetLicensePref() == 0)
        {
            GUILayout.Space(6.0f);
            GUILayout.BeginHorizontal();
            GUILayout.Label(StringMgr.Get(Local.demoTitle0)+" "+GameUtils.GetTimeString(Globals.trackingMgr.GetDemoTimeRemaining()), "papyrus_black");
            GUILayout.FlexibleSpace();

            if(GUILayout.Button(StringMgr.Get(Local.demoBuy03), "buy_button_small"))
            {
                // Non-web builds and dash players open the URL directly. Other web-player builds
                // run JavaScript that opens it in the parent frame.
                bool isWebPlayer = Globals.instance.GetIsWebPlayer();

                if(!isWebPlayer)
                    Application.OpenURL(buyNowURL);
                else if(isWebPlayer == true)
                {
                    if(Globals.instance.GetIsDashPlayer())
                        Application.OpenURL(buyNowURL);
                    else
                        Application.ExternalEval("window.open('"+buyNowURL+"', '_parent')");
                }
            }

            GUILayout.Space(12.0f);
            GUILayout.EndHorizontal();
        }
        else
        {
            GUILayout.Space(4.0f);
            GUILayout.Label(StringMgr.Get(Local.pauseQuote0), "papyrus_black");
            
        }
        GUILayout.Space(5.0f);
        GUILayout.EndVertical();

        GUILayout.BeginVertical();

        // Top score + up time.
        GUILayout.BeginHorizontal();
        GUILayout.Space(24.0f);
        GUILayout.Label(StringMgr.Get(Local.maxBounceCountOverall));
        GUILayout.FlexibleSpace();
        GUILayout.Label(Globals.instance.GetMaxBounceCountOverallPref().ToString("f0"), "arial_small_left_black");
        GUILayout.Space(24.0f);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(24.0f);
        GUILayout.Label(StringMgr.Get(Local.upTimeSession));
        GUILayout.FlexibleSpace();
        GUILayout.Label(GameUtils.GetTimeString(Globals.trackingMgr.GetUpTimeSession()), "arial_small_left_black");
        GUILayout.Space(24.0f);
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();

        // Resume, Quit to menu, and Restart buttons.
        if(SceneMgr.gameplaySrc.GetNextLevel() != -1 || Globals.instance.GetLicensePref() == 0)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Space(16.0f);
            if(GUILayout.Button(StringMgr.Get(Local.pauseResume), "button_big"))
            {
                SceneMgr.gameplaySrc.DoPauseUnPause();
            }
            GUILayout.Space(16.0f);
            GUILayout.EndHorizontal();
        }
        else
        {
            GUILayout.BeginHorizontal();
            GUILayout.Space(16.0f);
            if(GUILayout.Button(StringMgr.Get(Local.restartMood), "button_big"))
            {
                // Unpauses first, then hides the gameplay GUI, starts the quit coroutine with
                // true, resets the tracked level to 0 and switches the scene state to the main
                // menu.
                SceneMgr.gameplaySrc.DoPauseUnPause();
                GUIMgr.guiGameplaySrc.SetGuiVisible(false);
                SceneMgr.gameplaySrc.StartCoroutine(SceneMgr.gameplaySrc.QuitGameplay(true));
                Globals.trackingMgr.SetCurrentGameplayLevel(0);
                Globals.sceneMgr.SetSceneState((int)Scenes.MainMenu);
            }
            GUILayout.Space(16.0f);
            GUILayout.EndHorizontal();
        }

        GUILayout.Space(4.0f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(32.0f);
        if(GUILayout.Button(StringMgr.Get(Local.scoresTitle), "button_big"))
        {
            Globals.guiMgr.SetGuiState((int)GuiStates.ScoresGUI);
        }
        GUILayout.Space(32.0f);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(32.0f);
        if(GUILayout.Button(StringMgr.Get(Local.optionsTitle), "button_big"))
        {
            Globals.guiMgr.SetGuiState((int)GuiStates.OptionsGUI);
        }
        GUILayout.Space(32.0f);
        GUILayout.EndHorizontal();

        GUILayout.Space(4.0f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(32.0f);
        if(GUILayout.Button(StringMgr.Get(Local.levelSelectChange), "button_big"))
        {
            Globals.guiMgr.SetGuiState((int)GuiStates.PathSelectGUI);
        }
        GUILayout.Space(32.0f);
        GUILayout.EndHorizontal();

        GUILayout.Space(4.0f);
        GUILayout.BeginHorizontal();
        GUILayout.Space(16.0f);
        if(GUILayout.Button(StringMgr.Get(Local.pauseQuit), "button_big"))
        {
            SceneMgr.gameplaySrc.StartCoroutine(SceneMgr.gameplaySrc.QuitGameplay(false));
        }
        GUILayout.Space(16.0f);
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        // Called last so the whole window acts as a drag handle while the buttons above still
        // receive their clicks.
        GUI.DragWindow();
    }

    public void SetGuiVisible(bool state)
    {
        // Setting this to false does not hide the window at once; later OnGUI calls fade the alpha
        // down to zero.
        if(guiVisible != state)
            guiVisible = state;
    }

    public void DoGuiVisibility()
    {
        float guiFadeInDeltaTime = GameTimeMgr.GetRealDeltaTime();

        // With alpha 0.2, rate 0.5 and a delta of 0.1, the new alpha is 0.25, capped at 1.
        if(guiVisible)
            guiAlpha = Mathf.Min(guiAlpha+(guiAlphaChangeRate*guiFadeInDeltaTime), 1.0f);
        else
            guiAlpha = Mathf.Max(guiAlpha-(guiAlphaChangeRate*guiFadeInDeltaTime), 0.0f);

        // Only alpha changes, so everything drawn after this in OnGUI uses the fade while keeping
        // the current tint.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, guiAlpha);
    }

    public Rect DoWindowOffscreenCheck(Rect windowRect)
    {
        // Saving window here because it draggable.
        Globals.guiMgr.SetGuiWindowRect(windowRect);

        // With a screen width of 800 and a window width of 300, x is clamped to 0..500, so an x of
        // 650 becomes 500.
        windowRect.x = Mathf.Clamp(windowRect.x, 0.0f, Screen.width - windowRect.width);
        windowRect.y = Mathf.Clamp(windowRect.y, 0.0f, Screen.height - windowRect.height);

        return windowRect;
    }
}
