/*
 * Runs the level-select screen as an IMGUI window with four path areas, a mode toggle, a daily
 * random-level button and a back button. Start builds per-path tooltip lists, and OnGUI redraws
 * the window each GUI event. Clicking a path calls SetActiveButton, after which PopulateGroup
 * draws that path's level grid in place of the path button and records the hovered button's
 * tooltip. The following Repaint pass splits that tooltip, picks the matching backdrop texture and
 * shows a preview window near the mouse. Choosing a level sets allowInput to false and runs
 * DoGuiLevelPathSelected, which fades out and switches to the gameplay scene.
 */
using UnityEngine;
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class GuiPathSelectSrc : MonoBehaviour {
    /// <summary>
    /// Screen areas for paths 0 to 3. Each rect is both the path button and the frame its level
    /// grid is drawn in.
    /// </summary>
    public Rect  buttonRectA = new Rect(40, 95, 200, 200);
    public Rect  buttonRectB = new Rect(220, 95, 200, 200);
    public Rect  buttonRectC = new Rect(40, 220, 200, 200);
    public Rect  buttonRectD = new Rect(220, 220, 200, 200);
    public Rect  backdropRect = new Rect(11, 82, 379, 250);
    public Rect  toolTipRect = new Rect(100, 110, 200, 200);
    public Rect easyModeBoolRect;
    public Rect easyModeLabelRect;
    public Rect unlockButtonRect;
    /// <summary>
    /// Backdrop textures for each path, indexed by level so that entry i matches entry i of that
    /// path's tooltip list built in Start.
    /// </summary>
    public Texture2D[] backdropsPath0;
    public Texture2D[] backdropsPath1;
    public Texture2D[] backdropsPath2;
    public Texture2D[] backdropsPath3;
    /// <summary>
    /// Backdrop picked for the hovered level; GuiPathSelectWindow writes it into the skin's
    /// "path_backdrop" style.
    /// </summary>
    private Texture2D newBackdrop;
    private GUISkin guiSkin;
    private Rect  guiPathSelectWindowRect;
    public Rect guiLevelPreviewWindowRect = new Rect(0, 0, 180, 120);
    public Rect previewLabelRect = new Rect(0, 0, 180, 120);
    public Vector2 previewWindowOffset = new Vector2(20, 20);
    private float guiAlpha = 0.0f;
    /// <summary>
    /// Alpha change per second of delta time, so a fade from 0 to 1 takes 2 seconds.
    /// </summary>
    private float guiAlphaChangeRate = 0.5f;
    private bool guiVisible = false;
    /// <summary>
    /// Set by UserInput(true) and consumed by the back-button check, which then acts as if Back
    /// were clicked.
    /// </summary>
    private bool userOK = false;
    private int userTimer;
    private string userTimerStr;
    /// <summary>
    /// At most one of these is true after SetActiveButton; the true one makes that path draw its
    /// level grid instead of its button.
    /// </summary>
    private bool button0 = false;
    private bool button1 = false;
    private bool button2 = false;
    private bool button3 = false;
    private int  activeButton;
    private Array currentBackdropArray;
    /// <summary>
    /// Tooltip of the hovered level button in the form "pathName-levelName", read from GUI.tooltip
    /// at the end of PopulateGroup.
    /// </summary>
    private String toolTip = string.Empty;
    private String toolTip0;
    private String toolTip1;
    private bool showPrevWindow = false;
    private Array toolTipArray0;
    private Array toolTipArray1;
    private Array toolTipArray2;
    private Array toolTipArray3;
    private Array currentToolTipArray;
    private bool easyModeBool = false;
    /// <summary>
    /// Cleared on the first level launch so further clicks are ignored during the fade; only
    /// OnEnable sets it back to true.
    /// </summary>
    private bool allowInput = true;
    private String buyNowURL;

    /// <summary>
    /// Loads the skin and mode preference and prebuilds the tooltip lists. Each entry uses the same
    /// "pathName-levelName" string, with the same 24-character truncation, that PopulateGroup gives
    /// its buttons, so the equality test in GuiPathSelectWindow can match a hovered tooltip to its
    /// list index.
    /// </summary>
    public void Start () {
        guiSkin = Globals.guiMgr.GetGuiSkin();
        int levelDataModePref = Globals.instance.GetCurrentGameModePref();
        // Pref 0 checks the mode toggle; any other value leaves it unchecked.
        if(levelDataModePref == 0)     easyModeBool = true;
        else if(levelDataModePref == 1) easyModeBool = false;
        else                            easyModeBool = false;

        toolTipArray0 = new Array();
        toolTipArray1 = new Array();
        toolTipArray2 = new Array();
        toolTipArray3 = new Array();
        // One entry per level in the path, so index i lines up with level index i and with
        // backdropsPath0[i].
        int lvlPathLength0 = Globals.scoreMgr.GetPathLength(0);
        int pathIndex0 = 0;
        for(int i=0; i<lvlPathLength0; i++) {
            toolTipArray0.Add(StringMgr.GetFromStr("levelPath" + pathIndex0) + "-" + TruncateString(StringMgr.GetFromStr("path" + pathIndex0 + "LevelName" + i), 24, "..."));
        }
        int lvlPathLength1 = Globals.scoreMgr.GetPathLength(1);
        int pathIndex1 = 1;
        for(int i=0; i<lvlPathLength1; i++) {
            toolTipArray1.Add(StringMgr.GetFromStr("levelPath" + pathIndex1) + "-" + TruncateString(StringMgr.GetFromStr("path" + pathIndex1 + "LevelName" + i), 24, "..."));
        }
        int lvlPathLength2 = Globals.scoreMgr.GetPathLength(2);
        int pathIndex2 = 2;
        for(int i=0; i<lvlPathLength2; i++) {
            toolTipArray2.Add(StringMgr.GetFromStr("levelPath" + pathIndex2) + "-" + TruncateString(StringMgr.GetFromStr("path" + pathIndex2 + "LevelName" + i), 24, "..."));
        }
        int lvlPathLength3 = Globals.scoreMgr.GetPathLength(3);
        int pathIndex3 = 3;
        for(int i=0; i<lvlPathLength3; i++) {
            toolTipArray3.Add(StringMgr.GetFromStr("levelPath" + pathIndex3) + "-" + TruncateString(StringMgr.GetFromStr("path" + pathIndex3 + "LevelName" + i), 24, "..."));
        }
        buyNowURL = Globals.netMgr.GetBuyNowURL();
    }

    /// <summary>
    /// Only a true value has effect; false does not cancel a pending request.
    /// </summary>
    public void UserInput (bool state) {
        if(state) userOK = true;
    }

    /// <summary>
    /// Runs each time the screen is shown. It collapses all path grids, takes the window position
    /// kept by the GUI manager, and restarts the fade from fully transparent.
    /// </summary>
    public void OnEnable () {
        allowInput = true;
        button0 = false;
        button1 = false;
        button2 = false;
        button3 = false;
        guiPathSelectWindowRect = Globals.guiMgr.GetGuiWindowRect();
        guiAlpha = 0.0f;
        if(guiVisible != true)  guiVisible = true;
        Globals.trackingMgr.ResetPlayTimeLimitSession();
        userTimerStr = Globals.instance.GetPlayTimeLimitPref().ToString();
    }

    /// <summary>
    /// Hides the preview so it does not flash when the screen is shown again.
    /// </summary>
    public void OnDisable () {
        if(guiVisible)  guiVisible = false;
        userOK = false;
        showPrevWindow = false;
    }

    /// <summary>
    /// The fade alpha must be applied before any window is drawn, because GUI.color tints every
    /// control drawn afterward in this call.
    /// </summary>
    public void OnGUI () {
        DoGuiVisibility();
        GUI.skin = guiSkin;
        // Window 0 is the main panel. Its rect is clamped on screen before drawing, and the
        // returned rect keeps any drag from GUI.DragWindow.
        guiPathSelectWindowRect = GUI.Window(0, DoWindowOffscreenCheck(guiPathSelectWindowRect), id => GuiPathSelectWindow(), StringMgr.Get(Local.levelSelectTitle), "window");
        // The returned rect is discarded. This call serves to store the window's latest, possibly
        // dragged, rect with the GUI manager.
        DoWindowOffscreenCheck(guiPathSelectWindowRect);
        if(showPrevWindow == true) {
            // Window 1 follows the mouse and is raised so it stays above the main panel.
            guiLevelPreviewWindowRect = GUI.Window(1, DoWindowMousePos(guiLevelPreviewWindowRect), id => GuiLevelPreviewWindow(), toolTip, "box");
            GUI.BringWindowToFront(1);
        }
    }

    /// <summary>
    /// Draws the preview: the backdrop and gloss styles fill the window, and below them the path
    /// name and the level name are centered on two lines.
    /// </summary>
    public void GuiLevelPreviewWindow () {
        // The "path_backdrop" style draws whatever texture GuiPathSelectWindow last assigned from
        // newBackdrop.
        GUI.Label(previewLabelRect, string.Empty, "path_backdrop");
        GUI.Label(previewLabelRect, string.Empty, "path_backdrop_gloss");
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(("- " + toolTip0 + " -"), "levelSelect_toolTip", GUILayout.MaxWidth(guiLevelPreviewWindowRect.width));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label((".: " + toolTip1 + " :."), "levelSelect_toolTip", GUILayout.MaxWidth(guiLevelPreviewWindowRect.width));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Builds the main panel. Each path area shows a loading label until its level data is
    /// downloaded, then a button, and after a click the level grid. The tooltip read from that grid
    /// is handled at the end, on Repaint only.
    /// </summary>
    public void GuiPathSelectWindow () {
        bool btnState = true;
        GUILayout.BeginVertical();
        GUILayout.Space(1);
        GUILayout.Label(StringMgr.Get(Local.levelSelectQuote0), "papyrus_black");
        GUILayout.Space(5);
        GUILayout.EndVertical();
        // GetStyle returns the skin's own style, so this assignment changes "path_backdrop" for
        // every control that draws with that skin style.
        if(showPrevWindow == true)  guiSkin.GetStyle("path_backdrop").normal.background = newBackdrop;
        // Path 0 depends on download slot 2, and paths 1 to 3 on slots 3, 4 and 5.
        if(!Globals.netMgr.IsLevelDownloaded(2)) {
            GUI.Label(buttonRectA, (StringMgr.Get(Local.loading)+"..."), "levelselect_button0");
        } else if(!button0) {
            if(GUI.Button(buttonRectA, StringMgr.Get(Local.levelPath0), "levelselect_button0")) SetActiveButton(0);
        } else if(button0) {
            PopulateGroup(0);
        }
        // A license pref of 0 shows paths 1 to 3 as locked labels before any download check.
        if(Globals.instance.GetLicensePref() == 0) {
            GUI.Label(buttonRectB, (StringMgr.Get(Local.levelPath1)+"\n"+StringMgr.Get(Local.demoLocked)), "levelselect_label1");
        } else if(!Globals.netMgr.IsLevelDownloaded(3)) {
            GUI.Label(buttonRectB, (StringMgr.Get(Local.loading)+"..."), "levelselect_label1");
        } else if(!button1) {
            if(GUI.Button(buttonRectB, StringMgr.Get(Local.levelPath1), "levelselect_button1")) SetActiveButton(1);
        } else if(button1) {
            PopulateGroup(1);
        }
        if(Globals.instance.GetLicensePref() == 0) {
            GUI.Label(buttonRectC, (StringMgr.Get(Local.levelPath2)+"\n"+StringMgr.Get(Local.demoLocked)), "levelselect_label2");
        } else if(!Globals.netMgr.IsLevelDownloaded(4)) {
            GUI.Label(buttonRectC, (StringMgr.Get(Local.loading)+"..."), "levelselect_label2");
        } else if(!button2) {
            if(GUI.Button(buttonRectC, StringMgr.Get(Local.levelPath2), "levelselect_button2")) SetActiveButton(2);
        } else if(button2) {
            PopulateGroup(2);
        }
        if(Globals.instance.GetLicensePref() == 0) {
            GUI.Label(buttonRectD, (StringMgr.Get(Local.levelPath3)+"\n"+StringMgr.Get(Local.demoLocked)), "levelselect_label3");
        } else if(!Globals.netMgr.IsLevelDownloaded(5)) {
            GUI.Label(buttonRectD, (StringMgr.Get(Local.loading)+"..."), "levelselect_label3");
        } else if(!button3) {
            if(GUI.Button(buttonRectD, StringMgr.Get(Local.levelPath3), "levelselect_button3")) SetActiveButton(3);
        } else if(button3) {
            PopulateGroup(3);
        }
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUI.Label(easyModeLabelRect, StringMgr.Get(Local.levelSelectMode), "arial_small_right_black");
        // The toggle result is written back to the mode pref on every GUI event, as 0 when checked
        // and 1 otherwise.
        easyModeBool = GUI.Toggle(easyModeBoolRect, easyModeBool, string.Empty);
        if(easyModeBool == true)  Globals.instance.StartCoroutine(Globals.instance.SetGameModePref(0));
        else                      Globals.instance.StartCoroutine(Globals.instance.SetGameModePref(1));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
            GUILayout.BeginVertical();
                GUILayout.Space(20);
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                    // The random-level button appears only once download slot 4 is ready; until
                    // then a loading label takes its place.
                    if(Globals.netMgr.IsLevelDownloaded(4)) {
                        if(GUILayout.Button(StringMgr.Get(Local.levelSelectRandomLevel)) && allowInput) {
                            allowInput = false;
                            int pathIndex = 0;
                            int levelIndex = 0;
                            // Packs day, hour and minute into a number. For example, the 14th at
                            // 09:05 gives "140905", which converts to 140905.
                            int dayIndex = Convert.ToInt32(DateTime.Now.ToString("ddHHmm"));
                            // A new random path and level are chosen and stored only when the
                            // tracking manager reports a passed day. Otherwise the stored daily
                            // pick is replayed, so the button gives the same level until then.
                            if(Globals.trackingMgr.GetHasDayPassed()) {
                                pathIndex = Globals.trackingMgr.GetRandomPath();
                                levelIndex = Globals.trackingMgr.GetRandomLevel(pathIndex);
                                Globals.instance.StartCoroutine(Globals.instance.SetDailyLevelPathPref(pathIndex));
                                Globals.instance.StartCoroutine(Globals.instance.SetDailyLevelPref(levelIndex));
                                Globals.instance.StartCoroutine(Globals.instance.SetDailyLevelDayPref(dayIndex));
                            } else {
                                pathIndex = Globals.instance.GetDailyLevelPathPref();
                                levelIndex = Globals.instance.GetDailyLevelPref();
                            }
                            // Passes true for ignoreNextLevel, unlike the grid buttons, which pass
                            // false.
                            StartCoroutine(DoGuiLevelPathSelected(pathIndex, levelIndex, true));
                        }
                    } else {
                        GUILayout.Label(StringMgr.Get(Local.loading), "label_small");
                    }
                    // The paused state of gameplay decides whether Back returns to the pause menu
                    // or the main menu.
                    if(GUILayout.Button(StringMgr.Get(Local.back)) || userOK) {
                        userOK = false;
                        if(SceneMgr.gameplaySrc.GetIsPaused()) Globals.guiMgr.SetGuiState((int)GuiStates.PauseGUI);
                        else                                   Globals.guiMgr.SetGuiState((int)GuiStates.MainMenuGUI);
                    }
                GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.Space(8);
        GUI.DragWindow();
        // The tooltip is parsed on Repaint only, so the split and the backdrop lookup run once per
        // frame rather than on each layout or input event.
        if(Event.current.type == EventType.Repaint)
            if(toolTip.Length > 0) {
                if(toolTip != string.Empty) {
                    string toolTipStr = toolTip;
                    // Splitting on the first '-' relies on the tooltip being built as
                    // "pathName-levelName"; index 1 must exist, so a tooltip with no '-' would fail
                    // here. A level name that holds '-' keeps it.
                    Array toolTipStrArray = ((Array)toolTipStr.Split(new char[] {"-"[0]}, 2));
                    toolTip0 = ((String)toolTipStrArray[0]);
                    toolTip1 = ((String)toolTipStrArray[1]);
                    showPrevWindow = true;
                    // currentToolTipArray is set by SetActiveButton, which has always run before
                    // PopulateGroup can produce a tooltip. The index of the matching entry selects
                    // the backdrop texture at that index.
                    for(int i=0; i <currentToolTipArray.length; i++) {
                        if(object.Equals(toolTip, currentToolTipArray[i])) {
                            if(newBackdrop != currentBackdropArray[i]) {
                                newBackdrop = ((Texture2D)currentBackdropArray[i]);
                            }
                        }
                    }
                }
            } else if(toolTip.Length == 0 && showPrevWindow == btnState) showPrevWindow = false;
    }

    /// <summary>
    /// Only changes the target of the fade; DoGuiVisibility moves the alpha toward it over the
    /// following frames.
    /// </summary>
    public void SetGuiVisible (bool state) {
        if(guiVisible != state) guiVisible = state;
    }

    /// <summary>
    /// Moves guiAlpha toward 1 or 0 by rate × delta time, clamped to [0, 1]. For example, at 0.5
    /// per second and a 0.02 s frame, each step is 0.01. The result is written into GUI.color
    /// alpha.
    /// </summary>
    public void DoGuiVisibility () {
        float deltaTime = GameTimeMgr.GetRealDeltaTime();
        if(guiVisible)  guiAlpha = Mathf.Min(guiAlpha + (guiAlphaChangeRate*deltaTime), 1.0f);
        else            guiAlpha = Mathf.Max(guiAlpha - (guiAlphaChangeRate*deltaTime), 0.0f);
        float changeAlpha = guiAlpha;
        Color changeColor = GUI.color;
        changeColor.a = changeAlpha;
        GUI.color = changeColor;
    }

    /// <summary>
    /// The unclamped rect is stored with the GUI manager first, then a clamped copy is returned.
    /// The stored rect is what OnEnable restores later.
    /// </summary>
    public Rect DoWindowOffscreenCheck (Rect windowRect) {
        Globals.guiMgr.SetGuiWindowRect(windowRect);
        // Keeps the window fully inside the screen, for example x = 900 with width 379 on an
        // 800-wide screen becomes 421.
        windowRect.x = Mathf.Clamp(windowRect.x, 0, (Screen.width-windowRect.width));
        windowRect.y = Mathf.Clamp(windowRect.y, 0, (Screen.height-windowRect.height));
        return windowRect;
    }

    /// <summary>
    /// Places the preview at the mouse plus previewWindowOffset, then clamps it inside the screen
    /// like the main window.
    /// </summary>
    public Rect DoWindowMousePos (Rect windowRect) {
        windowRect.x = (Event.current.mousePosition.x + previewWindowOffset.x);
        windowRect.y = (Event.current.mousePosition.y + previewWindowOffset.y);
        windowRect.x = Mathf.Clamp(windowRect.x, 0, (Screen.width-windowRect.width));
        windowRect.y = Mathf.Clamp(windowRect.y, 0, (Screen.height-windowRect.height));
        return windowRect;
    }

    /// <summary>
    /// Starts a level. It quits paused gameplay, or else fades the screen to white over 2 seconds
    /// and fades out the menu sound. It then sets the path and the ignoreNextLevel flag and hides
    /// this screen.
    /// </summary>
    public IEnumerator DoGuiLevelPathSelected (int pathIndex, int levelIndex, bool ignoreNextLevel) {
        if(SceneMgr.gameplaySrc.GetIsPaused())  SceneMgr.gameplaySrc.StartCoroutine(SceneMgr.gameplaySrc.QuitGameplay(true));
        else {
            GameUtils.FadeScreenIn(Color.white, 2.0f, 0);
            if(SceneMgr.mainMenuSrc.gameObject.active)  SceneMgr.mainMenuSrc.StartCoroutine(SceneMgr.mainMenuSrc.FadeOutFauxSnd());
        }
        Globals.soundMgr.PlayGuiSound("jumpBSnd");
        SceneMgr.gameplaySrc.SetCurrentPath(pathIndex);
        SceneMgr.gameplaySrc.SetIgnoreNextLevel(ignoreNextLevel);
        GUIMgr.guiPathSelectSrc.SetGuiVisible(false);
        // The wait of 1.9 s lets the 2-second fade nearly finish before the GUI state and the
        // scene change.
        yield return new WaitForSeconds(1.9f);
        Globals.guiMgr.SetGuiState((int)GuiStates.DoNothing);
        Globals.trackingMgr.SetCurrentGameplayLevel(levelIndex);
        Globals.sceneMgr.SetSceneState((int)Scenes.Gameplay);
        yield break;
    }

    /// <summary>
    /// Draws one path's level grid inside its rect, in up to four rows of up to four buttons, each
    /// 28×24 and spaced 32 px apart. A level gets a clickable button if it is level 1, is on path
    /// 0's first row, or its high score is above 0 or exactly -1. Otherwise it gets a "_level_na"
    /// label.
    /// </summary>
    public void PopulateGroup (int pathIndex) {
        int lvlPathLength = Globals.scoreMgr.GetPathLength(pathIndex);
        int lvlPathPopulateCount = 4;
        Rect groupRect = new Rect(0, 0, 0, 0);
        switch(pathIndex) {
            case 0:
                groupRect = buttonRectA;
            break;
            case 1:
                groupRect = buttonRectB;
            break;
            case 2:
                groupRect = buttonRectC;
            break;
            case 3:
                groupRect = buttonRectD;
            break;
        }
        float INC = 24.0f;
        float randDot = 1.0f;
        // randDot is 1, so the first row starts 9 px right of and 4 px below the group's corner.
        // Later rows start 8 px right and 24 px lower each.
        Rect buttonRect = new Rect(groupRect.x+(randDot*9), groupRect.y+(randDot*4), groupRect.width, groupRect.height);
        float buttonXOrig = buttonRect.x;
        string toolTipHeaderStr = null;
        GUI.Label(groupRect, string.Empty, ("label_path"+pathIndex+"_selected"));
        // The first row always draws four slots, whatever the path length.
        for(int i=0; i<lvlPathPopulateCount; i++) {
            buttonRect = new Rect (buttonXOrig, buttonRect.y, 28, 24);
            // On path 0 the whole first row is clickable; on other paths only the first level is
            // always clickable.
            if(pathIndex == 0 || i == 0) {
                toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + i), 24, "...");
                // The GUIContent tooltip is "pathName-levelName", the form GuiPathSelectWindow
                // splits on the first '-' and compares with the lists built in Start.
                if(GUI.Button(buttonRect, new GUIContent(((i+1)).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                    allowInput = false;
                    StartCoroutine(DoGuiLevelPathSelected(pathIndex, i, false));
                }
            } else if(Globals.scoreMgr.GetHighScore(pathIndex, i) > 0 || Globals.scoreMgr.GetHighScore(pathIndex, i) == -1) {
                toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + i), 24, "...");
                if(GUI.Button(buttonRect, new GUIContent(((i+1)).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                    allowInput = false;
                    StartCoroutine(DoGuiLevelPathSelected(pathIndex, i, false));
                }
            } else {
                GUI.Label(buttonRect, ((i+1)).ToString(), ("label_path"+pathIndex+"_level_na"));
            }
            buttonXOrig = buttonXOrig + 32;
        }
        buttonRect = new Rect(groupRect.x+(randDot*9)-1, buttonRect.y+(INC), groupRect.width, groupRect.height);
        buttonXOrig = buttonRect.x;
        if(lvlPathLength > 3) {
            // Row size is min(length − 4, 4). For example, a 10-level path gives rows of 4, 4 and
            // 2, and the fourth row is skipped because 10 is not above 11.
            if((lvlPathLength-4) < 4) lvlPathPopulateCount = (lvlPathLength-4);
            else lvlPathPopulateCount = 4;
            for(int i=0; i<lvlPathPopulateCount; i++) {
                buttonRect = new Rect (buttonXOrig, buttonRect.y, 28, 24);
                // On the web player, path 0 also opens every level up to GetHighestLevelPath0. For
                // example, a value of 5 opens row-two slots 0 and 1, which are levels 5 and 6.
                if(Globals.instance.GetIsWebPlayer() && pathIndex == 0 && i <= (Globals.instance.GetHighestLevelPath0()-4)) {
                    toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + (i+4)), 24, "...");
                    if(GUI.Button(buttonRect, new GUIContent(((i+1)+4).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                        allowInput = false;
                        StartCoroutine(DoGuiLevelPathSelected(pathIndex, (i+4), false));
                    }
                } else if(Globals.scoreMgr.GetHighScore(pathIndex, (i+4)) > 0 || Globals.scoreMgr.GetHighScore(pathIndex, (i+4)) == -1) {
                    toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + (i+4)), 24, "...");
                    if(GUI.Button(buttonRect, new GUIContent(((i+1)+4).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                        allowInput = false;
                        StartCoroutine(DoGuiLevelPathSelected(pathIndex, (i+4), false));
                    }
                } else {
                    GUI.Label(buttonRect, ((i+1)+4).ToString(), ("label_path"+pathIndex+"_level_na"));
                }
                buttonXOrig = buttonXOrig + 32;
            }
        }
        buttonRect = new Rect(groupRect.x+(randDot*9)-1, buttonRect.y+(INC), groupRect.width, groupRect.height);
        buttonXOrig = buttonRect.x;
        if(lvlPathLength > 7) {
            if((lvlPathLength-8) < 4) lvlPathPopulateCount = (lvlPathLength-8);
            else lvlPathPopulateCount = 4;
            for(int i=0; i<lvlPathPopulateCount; i++) {
                buttonRect = new Rect (buttonXOrig, buttonRect.y, 28, 24);
                if(Globals.instance.GetIsWebPlayer() && pathIndex == 0 && i <= (Globals.instance.GetHighestLevelPath0()-8)) {
                    toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + (i+8)), 24, "...");
                    if(GUI.Button(buttonRect, new GUIContent(((i+1)+8).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                        allowInput = false;
                        StartCoroutine(DoGuiLevelPathSelected(pathIndex, (i+8), false));
                    }
                } else if(Globals.scoreMgr.GetHighScore(pathIndex, (i+8)) > 0 || Globals.scoreMgr.GetHighScore(pathIndex, (i+8)) == -1) {
                    toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + (i+8)), 24, "...");
                    if(GUI.Button(buttonRect, new GUIContent(((i+1)+8).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                        allowInput = false;
                        StartCoroutine(DoGuiLevelPathSelected(pathIndex, (i+8), false));
                    }
                } else {
                    GUI.Label(buttonRect, ((i+1)+8).ToString(), ("label_path"+pathIndex+"_level_na"));
                }
                buttonXOrig = buttonXOrig + 32;
            }
        }
        // The row origin moves down even when the previous row was skipped, so row positions
        // depend only on the row number.
        buttonRect = new Rect(groupRect.x+(randDot*9)-1, buttonRect.y+(INC), groupRect.width, groupRect.height);
        buttonXOrig = buttonRect.x;
        if(lvlPathLength > 11) {
            if((lvlPathLength-12) < 4) lvlPathPopulateCount = (lvlPathLength-12);
            else lvlPathPopulateCount = 4;
            for(int i=0; i<lvlPathPopulateCount; i++) {
                buttonRect = new Rect (buttonXOrig, buttonRect.y, 28, 24);
                if(Globals.instance.GetIsWebPlayer() && pathIndex == 0 && i <= (Globals.instance.GetHighestLevelPath0()-12)) {
                    toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + (i+12)), 24, "...");
                    if(GUI.Button(buttonRect, new GUIContent(((i+1)+12).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                        allowInput = false;
                        StartCoroutine(DoGuiLevelPathSelected(pathIndex, (i+12), false));
                    }
                } else if(Globals.scoreMgr.GetHighScore(pathIndex, (i+12)) > 0 || Globals.scoreMgr.GetHighScore(pathIndex, (i+12)) == -1) {
                    toolTipHeaderStr = TruncateString(StringMgr.GetFromStr("path" + pathIndex + "LevelName" + (i+12)), 24, "...");
                    if(GUI.Button(buttonRect, new GUIContent(((i+1)+12).ToString(), (StringMgr.GetFromStr("levelPath" + pathIndex) + "-" + toolTipHeaderStr)), ("button_path"+pathIndex+"_level")) && allowInput) {
                        allowInput = false;
                        StartCoroutine(DoGuiLevelPathSelected(pathIndex, (i+12), false));
                    }
                } else {
                    GUI.Label(buttonRect, ((i+1)+12).ToString(), ("label_path"+pathIndex+"_level_na"));
                }
                buttonXOrig = buttonXOrig + 32;
            }
        }
        // GUI.tooltip holds the hovered control's tooltip at this point, or an empty string. That
        // empty string is what hides the preview.
        toolTip = GUI.tooltip;
    }

    /// <summary>
    /// Marks exactly one path as expanded for valid indices 0 to 3 and switches the tooltip list
    /// and backdrop textures used for the hover lookup. Any other index changes only activeButton
    /// and plays the sound.
    /// </summary>
    public void SetActiveButton (int newActiveButton) {
        Globals.soundMgr.PlayGuiSound("jumpASnd");
        activeButton = newActiveButton;
        switch(newActiveButton) {
            case 0:
                button0 = true;
                button1 = false;
                button2 = false;
                button3 = false;
                currentToolTipArray = toolTipArray0;
                currentBackdropArray = ((Array) backdropsPath0);
            break;
            case 1:
                button0 = false;
                button1 = true;
                button2 = false;
                button3 = false;
                currentToolTipArray = toolTipArray1;
                currentBackdropArray = ((Array) backdropsPath1);
            break;
            case 2:
                button0 = false;
                button1 = false;
                button2 = true;
                button3 = false;
                currentToolTipArray = toolTipArray2;
                currentBackdropArray = ((Array) backdropsPath2);
            break;
            case 3:
                button0 = false;
                button1 = false;
                button2 = false;
                button3 = true;
                currentToolTipArray = toolTipArray3;
                currentBackdropArray = ((Array) backdropsPath3);
            break;
        }
    }

    /// <summary>
    /// Caps a string at nLength characters including the trailing text. For example, with 24 and
    /// "..." a 30-character name keeps its first 21 characters plus "...", and a 21-character name
    /// is returned unchanged. nLength must be at least strTrailing.Length, or Substring gets a
    /// negative length and throws.
    /// </summary>
    public string TruncateString(string strString, int nLength, string strTrailing) {
        nLength -= strTrailing.Length;
        if (strString.Length > nLength)  return strString.Substring(0, nLength) + strTrailing;
        return strString;
    }
}
