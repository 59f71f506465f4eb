/*
 * Acts as the scene-wide hub for the game's managers, cached object references and saved
 * preferences. Awake stores itself in the static instance, fills static fields with manager
 * components and camera references, marks listed objects to survive scene loads, and then loads
 * the preferences into private fields. On standalone platforms they come straight from
 * PlayerPrefs; on web and dashboard players the DoWebPlayerPrefs coroutine waits for
 * PlayerPrefsx's loaded flag and then reads the same keys from it. Most Set...Pref methods are
 * coroutines that update the field and then write one key, gameAcronym plus a fixed suffix, to
 * whichever store the platform uses. Session counters kept by trackingMgr and scoreMgr are added
 * onto the stored totals by the getters and written back when the application quits, and
 * OnApplicationQuit can cancel that quit to show a scene state first.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Instance fields are set in the Inspector and shape startup; the static fields let other scripts
/// reach managers and the player without lookups. Statics are not cleared by scene loads, and every
/// lookup in Awake and InitPlayer is guarded by a ! check, so a cached reference is replaced only
/// when it is null or its object has been destroyed, which Unity's overloaded ! also treats as
/// null.
/// </summary>
[System.Serializable]
public class Globals : MonoBehaviour {

        //[+]--------------------------------->
        //[+]--------------------------------->
        //[+]--------------------------------->

        public string version = "0.1.1";
        /// <summary>
        /// Prefixes every stored key, so prefVolumeMusic is kept under "mbb1PrefVolumeMusic".
        /// Changing the acronym makes all existing saved values look absent, and every getter falls
        /// back to its default.
        /// </summary>
        public string gameAcronym = "mbb1";

        /// <summary>
        /// When true, GetCurrentPlatform returns currentPlatformOverride instead of
        /// Application.platform. That value also decides isWebPlayer and isDashPlayer in Awake, so
        /// choosing a web player value sends preference loading through DoWebPlayerPrefs.
        /// </summary>
        public bool overrideCurrentPlatform = false;
        public RuntimePlatform currentPlatformOverride;
        /// <summary>
        /// When true, startup passes currentLicenseOverride to SetLicensePref. That setter writes
        /// the value to the store, so it stays saved even after this switch is turned off again.
        /// </summary>
        public bool overrideCurrentLicense = false;
        public int currentLicenseOverride = 0;
        /// <summary>
        /// The chosen enum is cast to int and sent through SetLangPref. It changes the active
        /// language only if its integer value matches one of the cases 0 to 4 there; prefLang is
        /// stored either way.
        /// </summary>
        public bool overrideCurrentLang = false;
        public Language currentLangOverride;

        //[_]--------------------------------->
        //[_]--------------------------------->
        //[_]--------------------------------->

        //STATIC VARS.....

                public static InputMgr inputMgr;
                /// <summary>
                /// Like inputMgr, these are taken in Awake from components on this same GameObject.
                /// The exception is camMgr, which comes from the main camera. A missing component
                /// leaves its field null.
                /// </summary>
                public static GUIMgr guiMgr;
                public static SceneMgr sceneMgr;
                public static CamMgr camMgr;
                public static SoundMgr soundMgr;
                public static NetMgr netMgr;
                public static GameTimeMgr gameTimeMgr;
                public static TrackingMgr trackingMgr;
                public static ScoreMgr scoreMgr;

        //[_]--------------------------------->
        //[_]--------------------------------->
        //[_]--------------------------------->

        //REFERENCES.....

                public static GameObject player;
                /// <summary>
                /// The player references are filled by InitPlayer, not by Awake. They stay null
                /// until InitPlayer has run, so any code that reads them earlier gets null.
                /// </summary>
                public static Transform playerTr;
                public static Transform playerTrRoot;
                public static GameObject playerMesh;
                public static PlayerMove playerMove;
                public static PlayerMain playerMain;
                /// <summary>
                /// mainCam comes from Camera.main, and guiCam from the object tagged GUICamera;
                /// both are set in Awake.
                /// </summary>
                public static Camera mainCam;
                public static Camera guiCam;

                /// <summary>
                /// This is the AudioListener on the main camera, found in Awake and returned by
                /// GetMainListener.
                /// </summary>
                private AudioListener mainListener;

        //[_]--------------------------------->
        //[_]--------------------------------->
        //[_]--------------------------------->

        //$PREFS.....

                private int prefLicense;
                /// <summary>
                /// Each pref field maps to one stored key: gameAcronym followed by the field name
                /// with a capital P, for example prefLang to "mbb1PrefLang". The fields are what
                /// the game reads at runtime. The store changes only through the setters, through
                /// the quit-time save, or through the startup overrides, which also go through the
                /// setters.
                /// </summary>
                private string prefUserEmail;
                private string prefUserRegCode;
                /// <summary>
                /// The email, registration code and registration hash are read only on standalone
                /// platforms. On web players their setters keep the value in memory for the session
                /// and write nothing.
                /// </summary>
                private string prefUserRegHash;
                private string prefUserNickname;
                private int prefSentScore;
                private float prefVolumeEffects;
                private float prefVolumeMusic;
                private int prefLang;
                private int prefGraphics;
                private int prefScreenResIndex;
                private int prefFullScreen; //0 = false, 1 = true;
                private int prefCompanion;
                private int prefGameMode; //0 = normal, 1 = auto, 2 = endless
                private float prefInputSensitivity;
                /// <summary>
                /// These hold totals from earlier sessions only. GetDemoTimeOverallPref and
                /// GetUpTimeOverallPref add trackingMgr's current-session values on top when read.
                /// </summary>
                private float prefDemoTimeOverall;
                private float prefUpTimeOverall;
                /// <summary>
                /// This holds the stored total without the current session.
                /// GetBounceCountOverallPref adds scoreMgr's session count to it.
                /// </summary>
                private int prefBounceCountOverall;
                /// <summary>
                /// The count and its hash are written together by SetMaxBounceCountOverallHashPref.
                /// During loading, the count read from the store is then replaced by the value from
                /// trackingMgr.DoMaxBouncyCountOverallHash(false, 0).
                /// </summary>
                private int prefMaxBounceCountOverall;
                private string prefMaxBounceCountOverallHash;
                /// <summary>
                /// This is read only on standalone platforms, and SetPlayTimeLimitPref writes it to
                /// PlayerPrefs on every platform.
                /// </summary>
                private int prefPlayTimeLimit;
                private int prefShowLangSelect;
                /// <summary>
                /// On first run, when the keys are absent, the defaults are a random path from
                /// trackingMgr, a random level of that path, and the current ddHHmm stamp.
                /// </summary>
                private int prefDailyLevelPath;
                private int prefDailyLevel;
                private int prefDailyLevelDay;
                /// <summary>
                /// This is loaded only in the web and dashboard branches, with a default of 3. On
                /// other platforms it starts at 0 until SetHighestLevelPath0 raises it.
                /// </summary>
                private int prefHighestLevelPath0;

        //[_]--------------------------------->
        //[_]--------------------------------->
        //[_]--------------------------------->

        //[$]--------------------------------->
        //runtime settings
        //[$]--------------------------------->

                private RuntimePlatform currentPlatform;
                /// <summary>
                /// isWebPlayer is true for the OSX web, Windows web and OSX dashboard platforms.
                /// isDashPlayer is true only for the dashboard, so isDashPlayer being true always
                /// means isWebPlayer is true as well.
                /// </summary>
                private bool isWebPlayer;
                private bool isDashPlayer;

        //[$]--------------------------------->
        //array of instantiated objects...for easy remove from scene on loading
        //[$]--------------------------------->

                private UnityScript.Lang.Array instantiatedObjects = new UnityScript.Lang.Array();

        //[$]--------------------------------->
        //instantiate parent of dynamical clones...to keep hierarchy clean.
        //[$]--------------------------------->
        public static Transform cloneParentTR;

        //[$]--------------------------------->
        //general helper function references
        //[$]--------------------------------->
        public static GameUtils gameUtils;
        //[$]--------------------------------->
        //[$]--------------------------------->
        //[$]--------------------------------->

        //[*]--------------------------->
        //[+]------->
        //DON'T DESTROY ON LOAD OBJECTS


             public GameObject[] startDontDestroyObjs; //[E]
                    /// <summary>
                    /// This list collects startDontDestroyObjs plus anything passed to
                    /// AddObjectToDontDestroy. Each addition runs DontDestroyOnLoad again over the
                    /// whole list, and nothing removes entries or checks for duplicates.
                    /// </summary>
                    private UnityScript.Lang.Array actualDontDestroyObjs = new UnityScript.Lang.Array(); //[H]

        //[+]------->
        //[*]--------------------------->


             private bool allowQuitting = false;
             /// <summary>
             /// Set to true on the first OnApplicationQuit and never reset in this class;
             /// GetIsQuitting exposes it to other scripts.
             /// </summary>
             private bool isQuitting = false;
             /// <summary>
             /// Set only at the end of DoWebPlayerPrefs, so on standalone platforms it stays false.
             /// </summary>
             private bool isWebPlayerPrefsInit = false;


        /// <summary>
        /// Assigned in Awake and cleared only when OnApplicationQuit lets the quit go through. If
        /// more than one Globals wakes, the last one to run Awake is the one kept here.
        /// </summary>
        public static Globals instance;

        //FRAMEWORK FUNCTIONS----------->

                public void Awake() {
                        //analyze runtime envirionment
                        instance = this;

                        if (instance == null) Debug.Log("Could not locate an Globals object. You need to add exactly one Globals typed object in the scene.");
                        // Platform detection runs first because every later branch, including
                        // which preference store is used, depends on isWebPlayer.
                        currentPlatform = GetCurrentPlatform();
                        // These three platform values are the ones whose preferences come from
                        // PlayerPrefsx instead of PlayerPrefs.
                        if(currentPlatform == RuntimePlatform.OSXDashboardPlayer || currentPlatform == RuntimePlatform.OSXWebPlayer || currentPlatform == RuntimePlatform.WindowsWebPlayer) {
                                isWebPlayer = true;
                                if(currentPlatform == RuntimePlatform.OSXDashboardPlayer) isDashPlayer = true;
                        }

                //----------->
                Physics.gravity = new Vector3((0), 19.62f * -1, (0));

                        //GLOBAL COMPONENTS................
                        if(!inputMgr) inputMgr = GetComponent<InputMgr>();
                        // Each lookup runs only while its static is empty, so a second Awake keeps
                        // the managers it already has.
                        if(!guiMgr) guiMgr = GetComponent<GUIMgr>();
                        if(!sceneMgr) sceneMgr = GetComponent<SceneMgr>();
                        // This needs a camera tagged MainCamera; without one, Camera.main is null
                        // and this line throws.
                        if(!camMgr) camMgr = Camera.main.camera.GetComponent<CamMgr>();
                        if(!soundMgr) soundMgr = GetComponent<SoundMgr>();
                        if(!netMgr) netMgr = GetComponent<NetMgr>();
                        if(!gameTimeMgr) gameTimeMgr = GetComponent<GameTimeMgr>();
                        if(!trackingMgr) trackingMgr = GetComponent<TrackingMgr>();
                        if(!scoreMgr) scoreMgr = GetComponent<ScoreMgr>();

                //----------->
                if(!mainCam) mainCam = Camera.main.camera;
                // This needs objects tagged GUICamera and CloneParent in the scene; without them,
                // FindWithTag returns null and reading .camera or .transform throws.
                if(!guiCam) guiCam = GameObject.FindWithTag("GUICamera").camera;
                if(!mainListener) mainListener = mainCam.GetComponent<AudioListener>();
                if(!cloneParentTR) cloneParentTR = GameObject.FindWithTag("CloneParent").transform;
                if(!gameUtils) gameUtils = GetComponent<GameUtils>();

                        //----------->
                        //before we run other scripts.....wake CamMgr up so GUIMgr.Awake can get our initial reference for GUI (doesn't like noise)
                        camMgr.WakeyWakey();

                        //----------->
                        DoStartDontDestroy();

                        //-->
                        //$PREFS!!!
                        if(!isWebPlayer) {
                                //not web player...retrieve our "registry-based' prefs
                                prefLicense = PlayerPrefs.GetInt(gameAcronym + "PrefLicense", 0); //0=trial 1=licensed
                                // In the standalone branch, each value falls back to the second
                                // argument when its key is absent.
                                prefUserEmail = PlayerPrefs.GetString(gameAcronym + "PrefUserEmail", string.Empty);
                                prefUserRegCode = PlayerPrefs.GetString(gameAcronym + "PrefUserRegCode", string.Empty);
                                prefUserRegHash = PlayerPrefs.GetString(gameAcronym + "PrefUserRegHash", string.Empty);
                                // The default nickname is the operating-system login name, whereas
                                // the web branches default to an empty string.
                                prefUserNickname = PlayerPrefs.GetString(gameAcronym + "PrefUserNickname", System.Environment.UserName);
                                prefSentScore = PlayerPrefs.GetInt(gameAcronym + "PrefSentScore", 0);
                                prefVolumeEffects = PlayerPrefs.GetFloat(gameAcronym + "PrefVolumeEffects", 0.5f);
                                prefVolumeMusic = PlayerPrefs.GetFloat(gameAcronym + "PrefVolumeMusic", 0.5f);
                                prefLang = PlayerPrefs.GetInt(gameAcronym + "PrefLang", 0); //0=english 1=french 2=german 3=spanish 4=italian
                                // On this path the quality value is only stored in the field and
                                // QualitySettings is not touched. The web branches apply it
                                // through SetQualityLevelPref.
                                prefGraphics = PlayerPrefs.GetInt(gameAcronym + "PrefGraphics", 3);
                                // The index is only read here; it is applied later, when
                                // SetCurrentScreenResIndexPref is called.
                                prefScreenResIndex = PlayerPrefs.GetInt(gameAcronym + "PrefScreenResIndex", 1);
                                prefFullScreen = PlayerPrefs.GetInt(gameAcronym + "PrefFullScreen", 0);
                                // The stored flag is made to match the real screen state. For
                                // example, a stored 1 while the game runs windowed becomes 0, and
                                // a stored 0 while running full screen becomes 1.
                                if(prefFullScreen == 1 && !Screen.fullScreen) prefFullScreen = 0;
                                else if(prefFullScreen == 0 && Screen.fullScreen == true) prefFullScreen = 1;
                                prefCompanion = PlayerPrefs.GetInt(gameAcronym + "PrefCompanion", 0);
                                prefGameMode = PlayerPrefs.GetInt(gameAcronym + "PrefGameMode", 1);
                                prefInputSensitivity = PlayerPrefs.GetFloat(gameAcronym + "PrefInputSensitivity", 0.875f);
                                prefDemoTimeOverall = PlayerPrefs.GetFloat(gameAcronym + "PrefDemoTimeOverall", 0.0f);
                                prefUpTimeOverall = PlayerPrefs.GetFloat(gameAcronym + "PrefUpTimeOverall", 0.0f);
                                prefBounceCountOverall = PlayerPrefs.GetInt(gameAcronym + "PrefBounceCountOverall", 0);
                                prefMaxBounceCountOverall = PlayerPrefs.GetInt(gameAcronym + "PrefMaxBounceCountOverall", 0);
                                prefMaxBounceCountOverallHash = PlayerPrefs.GetString(gameAcronym + "PrefMaxBounceCountOverallHash", string.Empty);
                                prefPlayTimeLimit = PlayerPrefs.GetInt(gameAcronym + "PrefPlayTimeLimit", 0); //0=has playtimelimit 1=no playtime limit
                                prefShowLangSelect = PlayerPrefs.GetInt(gameAcronym + "PrefShowLangSelect", 1);
                                // C# evaluates the default arguments before the call, so
                                // GetRandomPath and GetRandomLevel run on every start even when a
                                // value is already stored. The path has to be read first because
                                // the level's default is drawn from that path.
                                prefDailyLevelPath = PlayerPrefs.GetInt(gameAcronym + "PrefDailyLevelPath", trackingMgr.GetRandomPath());
                                prefDailyLevel = PlayerPrefs.GetInt(gameAcronym + "PrefDailyLevel", trackingMgr.GetRandomLevel(prefDailyLevelPath));
                                // "ddHHmm" gives the day of the month, the hour on a 24-hour clock
                                // and the minute. For example, the 14th at 09:05 gives "140905",
                                // which parses to 140905; the largest possible value, 312359, fits
                                // easily in an int.
                                int todayDate = int.Parse(DateTime.Now.ToString("ddHHmm"));
                                prefDailyLevelDay = PlayerPrefs.GetInt(gameAcronym + "PrefDailyLevelDay", todayDate);

                                //override??
                                if(overrideCurrentLicense) StartCoroutine(SetLicensePref(currentLicenseOverride));
                                // On standalone platforms these coroutines never yield, so they
                                // finish inside StartCoroutine. The language override therefore
                                // sets prefLang before the following SetLangPref(prefLang) call,
                                // which then reapplies the override language instead of the stored
                                // one.
                                if(overrideCurrentLang) StartCoroutine(SetLangPref((int)currentLangOverride));

                                //after we retrieve saved language...have to retrieve MaxBouncyCountHashes.....FIRST! before doing lang stuff (BestForMenuUpdate relies on this)
                                prefMaxBounceCountOverall = Convert.ToInt32(trackingMgr.DoMaxBouncyCountOverallHash(false, 0));

                                //----------->
                                StartCoroutine(SetLangPref(prefLang));

                                //validate license prefs
                                trackingMgr.VerifyLicenseOnStartUp();

                        } else {
                                //web or dashboard player >> prefs come from PlayerPrefsx
                                StartCoroutine(DoWebPlayerPrefs());
                        }
                }

                /// <summary>
                /// Until PlayerPrefsx reports loaded, the web pref fields keep their field defaults
                /// (0, 0f or null), and their getters return those values.
                /// </summary>
                public IEnumerator DoWebPlayerPrefs() {
                        //wait until PlayerPrefsx has retrieved...
                        while(!PlayerPrefsx.loaded) yield return null;

                // The web branch and the dashboard branch below read the same keys in the same
                // order. A call on a standalone platform matches neither branch and only sets
                // isWebPlayerPrefsInit.
                if(isWebPlayer && !isDashPlayer) { //...VERY un-DRY but trying to do a global reference to variables was hopeless under time constraints...(was gonna pass to a Globals.instance script)
                        // The license starts as 0 whatever is stored; only the license override
                        // below can change it on these platforms.
                        prefLicense = 0;
                        prefUserNickname = PlayerPrefsx.GetString(gameAcronym + "PrefUserNickname", string.Empty);
                        prefSentScore = PlayerPrefsx.GetInt(gameAcronym + "PrefSentScore", 0);
                        prefVolumeEffects = PlayerPrefsx.GetFloat(gameAcronym + "PrefVolumeEffects", 0.5f);
                        prefVolumeMusic = PlayerPrefsx.GetFloat(gameAcronym + "PrefVolumeMusic", 0.5f);
                        prefLang = PlayerPrefsx.GetInt(gameAcronym + "PrefLang", 0); //0=english 1=french 2=german 3=spanish 4=italian
                        // SetLangPref sets the active language before it writes. Because loaded is
                        // already true at this point, the write back to PlayerPrefsx also happens
                        // immediately.
                        StartCoroutine(SetLangPref(prefLang));
                        prefGraphics = PlayerPrefsx.GetInt(gameAcronym + "PrefGraphics", 3);
                        // Unlike the standalone branch, the stored quality level is applied to
                        // QualitySettings here.
                        StartCoroutine(SetQualityLevelPref(prefGraphics));
                        // The full-screen value is taken as stored; it is not checked against
                        // Screen.fullScreen as it is on standalone platforms.
                        prefFullScreen = PlayerPrefsx.GetInt(gameAcronym + "PrefFullScreen", 0);
                        prefCompanion = PlayerPrefsx.GetInt(gameAcronym + "PrefCompanion", 0);
                        prefGameMode = PlayerPrefsx.GetInt(gameAcronym + "PrefGameMode", 1);
                        prefInputSensitivity = PlayerPrefsx.GetFloat(gameAcronym + "PrefInputSensitivity", 0.875f);
                        prefDemoTimeOverall = PlayerPrefsx.GetFloat(gameAcronym + "PrefDemoTimeOverall", 0.0f);
                        prefUpTimeOverall = PlayerPrefsx.GetFloat(gameAcronym + "PrefUpTimeOverall", 0.0f);
                        prefBounceCountOverall = PlayerPrefsx.GetInt(gameAcronym + "PrefBounceCountOverall", 0);
                        prefMaxBounceCountOverall = PlayerPrefsx.GetInt(gameAcronym + "PrefMaxBounceCountOverall", 0);
                        prefMaxBounceCountOverallHash = PlayerPrefsx.GetString(gameAcronym + "PrefMaxBounceCountOverallHash", string.Empty);
                        prefShowLangSelect = PlayerPrefsx.GetInt(gameAcronym + "PrefShowLangSelect", 1);
                        // As on standalone platforms, the random defaults are computed before the
                        // call on every start, and the path is read before the level.
                        prefDailyLevelPath = PlayerPrefsx.GetInt(gameAcronym + "PrefDailyLevelPath", trackingMgr.GetRandomPath());
                        prefDailyLevel = PlayerPrefsx.GetInt(gameAcronym + "PrefDailyLevel", trackingMgr.GetRandomLevel(prefDailyLevelPath));
                        int todayDate = int.Parse(DateTime.Now.ToString("ddHHmm"));
                        prefDailyLevelDay = PlayerPrefsx.GetInt(gameAcronym + "PrefDailyLevelDay", todayDate);
                        // This key is loaded only on web and dashboard players.
                        prefHighestLevelPath0 = PlayerPrefsx.GetInt(gameAcronym + "PrefHighestLevelPath0", 3);

                        //override??
                        if(overrideCurrentLicense) StartCoroutine(SetLicensePref(currentLicenseOverride));
                        // These overrides run after the stored language has been applied, so the
                        // override language replaces it and is written back to PlayerPrefsx.
                        if(overrideCurrentLang) StartCoroutine(SetLangPref((int)currentLangOverride));

                        //after we retrieve saved language...have to retrieve MaxBouncyCountHashes.....FIRST! before doing lang stuff (BestForMenuUpdate relies on this)
                        prefMaxBounceCountOverall = Convert.ToInt32(trackingMgr.DoMaxBouncyCountOverallHash(false, 0));

                        //----------->
                        //validate license prefs
                        trackingMgr.VerifyLicenseOnStartUp();

                } else if(isDashPlayer) {
                        // This is the dashboard version of the branch above and reads the same
                        // keys in the same order.
                        prefLicense = 0;
                        prefUserNickname = PlayerPrefsx.GetString(gameAcronym + "PrefUserNickname", string.Empty);
                        prefSentScore = PlayerPrefsx.GetInt(gameAcronym + "PrefSentScore", 0);
                        prefVolumeEffects = PlayerPrefsx.GetFloat(gameAcronym + "PrefVolumeEffects", 0.5f);
                        prefVolumeMusic = PlayerPrefsx.GetFloat(gameAcronym + "PrefVolumeMusic", 0.5f);
                        prefLang = PlayerPrefsx.GetInt(gameAcronym + "PrefLang", 0); //0=english 1=french 2=german 3=spanish 4=italian
                        StartCoroutine(SetLangPref(prefLang));
                        prefGraphics = PlayerPrefsx.GetInt(gameAcronym + "PrefGraphics", 3);
                        StartCoroutine(SetQualityLevelPref(prefGraphics));
                        prefFullScreen = PlayerPrefsx.GetInt(gameAcronym + "PrefFullScreen", 0);
                        prefCompanion = PlayerPrefsx.GetInt(gameAcronym + "PrefCompanion", 0);
                        prefGameMode = PlayerPrefsx.GetInt(gameAcronym + "PrefGameMode", 1);
                        prefInputSensitivity = PlayerPrefsx.GetFloat(gameAcronym + "PrefInputSensitivity", 0.875f);
                        prefDemoTimeOverall = PlayerPrefsx.GetFloat(gameAcronym + "PrefDemoTimeOverall", 0.0f);
                        prefUpTimeOverall = PlayerPrefsx.GetFloat(gameAcronym + "PrefUpTimeOverall", 0.0f);
                        prefBounceCountOverall = PlayerPrefsx.GetInt(gameAcronym + "PrefBounceCountOverall", 0);
                        prefMaxBounceCountOverall = PlayerPrefsx.GetInt(gameAcronym + "PrefMaxBounceCountOverall", 0);
                        prefMaxBounceCountOverallHash = PlayerPrefsx.GetString(gameAcronym + "PrefMaxBounceCountOverallHash", string.Empty);
                        prefShowLangSelect = PlayerPrefsx.GetInt(gameAcronym + "PrefShowLangSelect", 1);
                        prefDailyLevelPath = PlayerPrefsx.GetInt(gameAcronym + "PrefDailyLevelPath", trackingMgr.GetRandomPath());
                        prefDailyLevel = PlayerPrefsx.GetInt(gameAcronym + "PrefDailyLevel", trackingMgr.GetRandomLevel(prefDailyLevelPath));
                        int todayDate = int.Parse(DateTime.Now.ToString("ddHHmm"));
                        prefDailyLevelDay = PlayerPrefsx.GetInt(gameAcronym + "PrefDailyLevelDay", todayDate);
                        prefHighestLevelPath0 = PlayerPrefsx.GetInt(gameAcronym + "PrefHighestLevelPath0", 3);

                        //override??
                        if(overrideCurrentLicense) StartCoroutine(SetLicensePref(currentLicenseOverride));
                        // As in the web branch, the overrides come after the stored language and
                        // take its place.
                        if(overrideCurrentLang) StartCoroutine(SetLangPref((int)currentLangOverride));

                        //after we retrieve saved language...have to retrieve MaxBouncyCountHashes.....FIRST! before doing lang stuff (BestForMenuUpdate relies on this)
                        prefMaxBounceCountOverall = Convert.ToInt32(trackingMgr.DoMaxBouncyCountOverallHash(false, 0));

                        //----------->
                        //validate license prefs
                        trackingMgr.VerifyLicenseOnStartUp();

                }

                //tell globals that webplayer specific prefs are initialized
                isWebPlayerPrefsInit = true;
        }

        /// <summary>
        /// When quitting is not yet allowed, the quit is cancelled: trial users (license 0) are
        /// sent to scene state 8, and licensed users get a short noise effect before DoActualQuit
        /// quits again. The second quit sets allowQuitting first, so this method re-enters, takes
        /// the last branch and clears instance.
        /// </summary>
        public void OnApplicationQuit() {
                //$PREFS

                //-.-
                //on quit give 'em the option to keep it open....OR exit
                isQuitting = true;

                // On standalone platforms this coroutine never yields, so the totals are written
                // before the line below runs. On web players it may wait for PlayerPrefsx to load.
                StartCoroutine(SavePrefsOnQuit()); //run async

                // Cached clones are destroyed on every quit attempt, including ones that are then
                // cancelled.
                FlushInstantiatedObjectsCache();

                // This branch is for trial users (license 0) when quitting has not been allowed
                // yet.
                if(GetLicensePref() == 0 && !allowQuitting) {
                         //start ad here because no actual time has elapsed because we cant pause coroutines
                        Application.CancelQuit();
                        // The quit is cancelled, so the application keeps running in scene state
                        // 8. Nothing in this class sets allowQuitting on this path.
                        sceneMgr.SetSceneState(8);
                } else if (!allowQuitting) {
                        // This is the licensed path. The noise effect is turned on, the main menu
                        // is hidden and the scene is set to state 0 while DoActualQuit waits.
                        camMgr.SetCamScreenFX("noise", true);
                        GUIMgr.guiMainMenuSrc.SetGuiVisible(false);
                        sceneMgr.SetSceneState(0);

                        Application.CancelQuit();

                        // The real quit happens from this coroutine, which sets allowQuitting
                        // before calling Application.Quit again.
                        StartCoroutine(DoActualQuit());
                } else instance = null;
        }

        public IEnumerator DoActualQuit() {
                // WaitForSeconds counts scaled time, so if Time.timeScale is 0 this wait never
                // ends and the quit never happens.
                yield return new WaitForSeconds(2);
                // This must be set before Application.Quit, because the re-entered
                // OnApplicationQuit reads it to decide whether to cancel again.
                allowQuitting = true;
                Application.Quit();
                camMgr.SetCamScreenFX("noise", false);
        }

        /// <summary>
        /// Session totals are folded into the stored totals at quit. The max count is not: each
        /// finished level has already added its score to it (ScoreMgr.DoEndOfLevelScoring).
        /// </summary>
        public IEnumerator SavePrefsOnQuit() {
                // The standalone writes have no yield, so they finish as soon as StartCoroutine is
                // called.
                if(!isWebPlayer) {
                        PlayerPrefs.SetFloat(gameAcronym + "PrefUpTimeOverall", GetUpTimeOverallPref());
                        // When trackingMgr asks for a demo-time reset, 0 is stored instead of the
                        // old total plus the session time.
                        if(trackingMgr.GetResetDemoTime()) PlayerPrefs.SetFloat(gameAcronym + "PrefDemoTimeOverall", 0f);
                        else PlayerPrefs.SetFloat(gameAcronym + "PrefDemoTimeOverall", GetDemoTimeOverallPref());
                        // The float sum is cut to an int when saved; for example, a stored 1200
                        // plus a session of 35 saves 1235.
                        PlayerPrefs.SetInt(gameAcronym + "PrefBounceCountOverall", (int)GetBounceCountOverallPref());
                } else {
                        while(!PlayerPrefsx.loaded) yield return null;
                        // This waits for PlayerPrefsx to load, then writes the same three totals
                        // as the standalone path.
                        PlayerPrefsx.SetFloat(gameAcronym + "PrefUpTimeOverall", GetUpTimeOverallPref());
                        if(trackingMgr.GetResetDemoTime()) PlayerPrefsx.SetFloat(gameAcronym + "PrefDemoTimeOverall", 0f);
                        else PlayerPrefsx.SetFloat(gameAcronym + "PrefDemoTimeOverall", GetDemoTimeOverallPref());
                        PlayerPrefsx.SetInt(gameAcronym + "PrefBounceCountOverall", (int)GetBounceCountOverallPref());
                }
        }

        //GETS&SETS ok!

        public int GetLicensePref() { return prefLicense; }
                /// <summary>
                /// The field changes at once, before any wait, so GetLicensePref returns the new
                /// value straight away, even before a web write completes.
                /// </summary>
                public IEnumerator SetLicensePref(int newLicensePref) { //0=trial 1=licensed
                         prefLicense = newLicensePref;
                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefLicense", prefLicense);
                        } else  PlayerPrefs.SetInt(gameAcronym + "PrefLicense", prefLicense);

                }

        public string GetUserEmailPref() { return prefUserEmail; }
                /// <summary>
                /// On web players, the value is kept only for the session and nothing is written.
                /// </summary>
                public IEnumerator SetUserEmailPref(string newUserEmail) {
                        prefUserEmail = newUserEmail;
                        if(isWebPlayer) yield return new WaitForSeconds(0.1f);
                        else PlayerPrefs.SetString(gameAcronym + "PrefUserEmail", prefUserEmail);
                }

        public string GetUserRegCodePref() { return prefUserRegCode; }
                public IEnumerator SetUserRegCodePref(string newUserRegCode) {
                        prefUserRegCode = newUserRegCode;
                        if(isWebPlayer) yield return new WaitForSeconds(0.1f);
                        else PlayerPrefs.SetString(gameAcronym + "PrefUserRegCode", prefUserRegCode);

                }

        public string GetUserRegHashPref() { return prefUserRegHash; }
                public IEnumerator SetUserRegHashPref(string newUserRegHash) {
                        prefUserRegHash = newUserRegHash;

                        if(isWebPlayer) yield return new WaitForSeconds(0.1f);
                        else PlayerPrefs.SetString(gameAcronym + "PrefUserRegHash", prefUserRegHash);

                }

        /// <summary>
        /// The field is set first, so getters see the new nickname at once; the PlayerPrefsx write
        /// may come later, after loaded turns true.
        /// </summary>
        public string GetUserNicknamePref() { return prefUserNickname; }
                public IEnumerator SetUserNicknamePref(string newUserNickname) {
                        prefUserNickname = newUserNickname;
                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetString(gameAcronym + "PrefUserNickname", prefUserNickname);
                        } else PlayerPrefs.SetString(gameAcronym + "PrefUserNickname", prefUserNickname);
                }

        /// <summary>
        /// Like the other web-aware setters, this updates the field at once and writes to the store
        /// for the platform.
        /// </summary>
        public int GetSentScorePref() { return prefSentScore; }
                public IEnumerator SetSentScorePref(int newSentScore) {
                        prefSentScore = newSentScore;
                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefSentScore", prefSentScore);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefSentScore", prefSentScore);
                }

        public float GetCurrentEffectsVolumePref() { return prefVolumeEffects; }
                /// <summary>
                /// Only the stored value changes here; unlike the music setter, nothing is applied
                /// to live audio.
                /// </summary>
                public IEnumerator SetEffectsVolumePref(float newEffectsVol) {
                        prefVolumeEffects = newEffectsVol;
                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetFloat(gameAcronym + "PrefVolumeEffects", prefVolumeEffects);
                        } else PlayerPrefs.SetFloat(gameAcronym + "PrefVolumeEffects", prefVolumeEffects);

                }

        public float GetCurrentMusicVolumePref() { return prefVolumeMusic; }
                /// <summary>
                /// The new volume is applied to the music player at once, then stored, then used to
                /// decide whether to resume or stop the music.
                /// </summary>
                public IEnumerator SetMusicVolumePref(float newMusicVol) {
                        prefVolumeMusic = newMusicVol;
                        soundMgr.GetMusicPlayer().volume = prefVolumeMusic; //live

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetFloat(gameAcronym + "PrefVolumeMusic", prefVolumeMusic);
                        } else PlayerPrefs.SetFloat(gameAcronym + "PrefVolumeMusic", prefVolumeMusic);

                        // The 0.01 threshold decides the action. For example, 0.5 while paused and
                        // silent restarts the active level's music, and 0 while music plays fades
                        // it out over 1 second; a volume of exactly 0.01 does neither.
                        if(prefVolumeMusic > 0.01f && SceneMgr.gameplaySrc.GetIsPaused() && !soundMgr.GetMusicIsPlaying()) soundMgr.StartCoroutine("DownloadPlayMusic", SceneMgr.gameplaySrc.GetActiveLevelInfo().GetLevelMusicName()); //continue the music!
                        else if(prefVolumeMusic < 0.01f && soundMgr.GetMusicIsPlaying()) soundMgr.StartCoroutine(soundMgr.StopMusic(1f)); //stop the music!
                }

        /// <summary>
        /// This returns StringMgr.activeLanguage, not prefLang. The two differ after SetLangPref is
        /// given a value outside 0 to 4, which is stored but leaves the language unchanged.
        /// </summary>
        public Language GetCurrentLangPref() { return StringMgr.activeLanguage; }
                public IEnumerator SetLangPref(int newLangPref) { //0=english 1=french 2=german 3=spanish 4=italian
                        int myLang = newLangPref;
                        switch (myLang) {
                                case 0:
                                        StringMgr.activeLanguage = Language.English; break;
                                case 1:
                                        StringMgr.activeLanguage = Language.French; break;
                                case 2:
                                        StringMgr.activeLanguage = Language.German; break;
                                case 3:
                                        StringMgr.activeLanguage = Language.Spanish; break;
                                case 4:
                                        StringMgr.activeLanguage = Language.Italian; break;
                                // An unknown value leaves the active language as it is, but it is
                                // still saved as prefLang below.
                                default:
                                        break;
                        }

                        prefLang = newLangPref;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefLang", prefLang);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefLang", prefLang);

                }

        /// <summary>
        /// This reads the engine's current quality level rather than prefGraphics, so it shows
        /// whatever the engine is running at.
        /// </summary>
        public int GetCurrentQualityLevelPref() {
                int txtReturn = (int)QualitySettings.currentLevel;
                return txtReturn;
        }
                public IEnumerator SetQualityLevelPref(int newQualityLevel) { //0=FASTEST 3=FANCIEST
                        // The int is cast straight to QualityLevel and applied before it is
                        // stored.
                        QualitySettings.currentLevel = (QualityLevel)newQualityLevel;
                        prefGraphics = newQualityLevel;
                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefGraphics", prefGraphics);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefGraphics", prefGraphics);

                        //fancy legit GO?
                        DoQualityLevelSpecifics(newQualityLevel);

                }

        public int GetCurrentScreenResIndexPref() { return prefScreenResIndex; }
                /// <summary>
                /// This runs synchronously. It applies the resolution at the given index using
                /// prefFullScreen, and saves the index only on standalone platforms.
                /// </summary>
                public void SetCurrentScreenResIndexPref(int newIndex) {
                        Resolution[] tempRes =  Screen.resolutions;

                        bool theFullScreenVal = false;
                        // Any prefFullScreen value other than 0 or 1 leaves full screen off.
                        switch(prefFullScreen) {
                                case 0:
                                        theFullScreenVal = false;
                                        break;
                                case 1:
                                        theFullScreenVal = true;
                                        break;
                                default:
                                        break;
                        }

                        // The index expression works out to newIndex; for example, with 10
                        // resolutions and index 3 it gives 10 - (10 - 3) = 3. An index below 0, or
                        // at or above the array length, throws.
                        Screen.SetResolution(tempRes[tempRes.Length - (tempRes.Length - newIndex)].width, tempRes[tempRes.Length - (tempRes.Length - newIndex)].height, theFullScreenVal);
                        prefScreenResIndex = newIndex;
                        if(!isWebPlayer) PlayerPrefs.SetInt(gameAcronym + "PrefScreenResIndex", prefScreenResIndex);
                }

        public Resolution[] GetAvailableScreenRes() { return Screen.resolutions; }

        public int GetCurrentFullScreenPref() { return prefFullScreen; }
                /// <summary>
                /// When the requested state already matches the screen, neither the field nor the
                /// store changes.
                /// </summary>
                public IEnumerator SetFullScreenPref(bool state) {
                        if(Screen.fullScreen != state) { //if state has NOT changed..dont call it!
                                Screen.fullScreen = state;
                                prefFullScreen = state ? 1 : 0;

                                if(isWebPlayer) {
                                        while(!PlayerPrefsx.loaded) yield return null;
                                        PlayerPrefsx.SetInt(gameAcronym + "PrefFullScreen", prefFullScreen);
                                } else PlayerPrefs.SetInt(gameAcronym + "PrefFullScreen", prefFullScreen);
                        }
                }

        public int GetCurrentEnableCompanionPref() { return prefCompanion; }
                /// <summary>
                /// The preference changes only when it differs from the current value. Each change
                /// is stored, and the player's companion is updated if playerMain exists.
                /// </summary>
                public IEnumerator SetEnableCompanionPref(bool state) { //0=none 1=companioncube
                        if(state == true) {
                                if(prefCompanion != 1) {
                                        prefCompanion = 1;

                                        if(isWebPlayer) PlayerPrefsx.SetInt(gameAcronym + "PrefCompanion", prefCompanion);
                                        else PlayerPrefs.SetInt(gameAcronym + "PrefCompanion", prefCompanion);
                                        //spawn....can only spawn, not destroy...
                                        if(playerMain) playerMain.SetCompanionCube(true);
                                }
                        } else if(state == false) {
                                if(prefCompanion != 0) {
                                        prefCompanion = 0;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefCompanion", prefCompanion);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefCompanion", prefCompanion);


                                        if(playerMain) playerMain.SetCompanionCube(false);
                                }
                        }


                }

        public int GetCurrentGameModePref() { return prefGameMode; }
                /// <summary>
                /// Nothing is written when the mode is unchanged.
                /// </summary>
                public IEnumerator SetGameModePref(int newValue) { //0=normal, 1=auto, 2=endless
                        if(prefGameMode != newValue) {
                                prefGameMode = newValue;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefGameMode", prefGameMode);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefGameMode", prefGameMode);
                        }

                }

        public float GetCurrentInputSensitivityPref() { return prefInputSensitivity; }
                /// <summary>
                /// Every call starts a separate coroutine that writes the value to the store.
                /// </summary>
                public IEnumerator SetInputSensitivityPref(float newMouseStrength) {
                        prefInputSensitivity = newMouseStrength; //THIS CAN GET CALLED 1000TIMES
                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetFloat(gameAcronym + "PrefInputSensitivity", prefInputSensitivity);
                        } else PlayerPrefs.SetFloat(gameAcronym + "PrefInputSensitivity", prefInputSensitivity);
                }

        /// <summary>
        /// This is the stored total plus the current session; for example, a stored 100 plus 20 in
        /// this session gives 120.
        /// </summary>
        public float GetDemoTimeOverallPref() { return prefDemoTimeOverall + trackingMgr.GetDemoTimeSession(); }
                public IEnumerator SetDemoTimeOverallPref() {
                        // The sum is written to the store, but prefDemoTimeOverall keeps the old
                        // total. The getter therefore still adds the session time, so in the
                        // example above it keeps returning 120 and does not count the session
                        // twice.
                        float temp = GetDemoTimeOverallPref();

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetFloat(gameAcronym + "PrefDemoTimeOverall", temp);
                        } else PlayerPrefs.SetFloat(gameAcronym + "PrefDemoTimeOverall", temp);
        }

        /// <summary>
        /// Stored up time plus trackingMgr's session up time.
        /// </summary>
        public float GetUpTimeOverallPref() { return prefUpTimeOverall + trackingMgr.GetUpTimeSession(); }

        /// <summary>
        /// Stored bounce count plus scoreMgr's session count, returned as a float.
        /// </summary>
        public float GetBounceCountOverallPref() { return prefBounceCountOverall + scoreMgr.GetBounceCountSession(); }

        public int GetMaxBounceCountOverallPref() { return prefMaxBounceCountOverall; }
                /// <summary>
                /// This just runs the hash setter below and finishes when it does.
                /// </summary>
                public IEnumerator SetMaxBounceCountOverallPref() { //dont get confused w sessionsave...
                                yield return StartCoroutine(SetMaxBounceCountOverallHashPref());
        }

        public string GetMaxBounceCountOverallHashPref() { return prefMaxBounceCountOverallHash; }
                public IEnumerator SetMaxBounceCountOverallHashPref() {
                        // The current level's session score is added each time this runs; for
                        // example, 500 plus a level score of 40 gives 540, and running it again
                        // for the same level gives 580.
                        prefMaxBounceCountOverall += scoreMgr.GetLevelSessionScore();
                        // The same trackingMgr method, called with false and 0 during loading,
                        // supplies the starting total. Here, called with true and the new total,
                        // its result is stored as the hash string.
                        prefMaxBounceCountOverallHash = (string)trackingMgr.DoMaxBouncyCountOverallHash(true, prefMaxBounceCountOverall);

                                        // The count and the hash are always written together, so
                                        // the stored pair matches.
                                        if(isWebPlayer) {
                                                while(!PlayerPrefsx.loaded) yield return null;
                                                PlayerPrefsx.SetInt(gameAcronym + "PrefMaxBounceCountOverall", prefMaxBounceCountOverall);
                                                PlayerPrefsx.SetString(gameAcronym + "PrefMaxBounceCountOverallHash", prefMaxBounceCountOverallHash);
                                        } else {
                                                PlayerPrefs.SetInt(gameAcronym + "PrefMaxBounceCountOverall", prefMaxBounceCountOverall);
                                                PlayerPrefs.SetString(gameAcronym + "PrefMaxBounceCountOverallHash", prefMaxBounceCountOverallHash);
                                                }
                }

        public int GetPlayTimeLimitPref() { return prefPlayTimeLimit; }
                /// <summary>
                /// This runs synchronously and writes to PlayerPrefs whatever the platform.
                /// </summary>
                public void SetPlayTimeLimitPref(int newPlayTimeLimit) {
                        prefPlayTimeLimit = newPlayTimeLimit;
                        PlayerPrefs.SetInt(gameAcronym + "PrefPlayTimeLimit", newPlayTimeLimit);
                }

        public int GetShowLangSelectPref() { return prefShowLangSelect; }
                /// <summary>
                /// The setters from here down set the field first and then store it, waiting for
                /// PlayerPrefsx on web players.
                /// </summary>
                public IEnumerator SetShowLangSelectPref(int newShowLangSelect) {
                        prefShowLangSelect = newShowLangSelect;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefShowLangSelect", newShowLangSelect);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefShowLangSelect", newShowLangSelect);

                }

        public int GetDailyLevelPathPref() { return prefDailyLevelPath; }
                public IEnumerator SetDailyLevelPathPref(int newValue) {
                    prefDailyLevelPath = newValue;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefDailyLevelPath", prefDailyLevelPath);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefDailyLevelPath", prefDailyLevelPath);



                }

        public int GetDailyLevelPref() { return prefDailyLevel; }
                public IEnumerator SetDailyLevelPref(int newValue) {
                    prefDailyLevel = newValue;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefDailyLevel", prefDailyLevel);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefDailyLevel", prefDailyLevel);


                }

        public int GetDailyLevelDayPref() { return prefDailyLevelDay; }
                public IEnumerator SetDailyLevelDayPref(int newValue) {
                    prefDailyLevelDay = newValue;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefDailyLevelDay", prefDailyLevelDay);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefDailyLevelDay", prefDailyLevelDay);
                }

        public int GetHighestLevelPath0() { return prefHighestLevelPath0; }
                /// <summary>
                /// The value only ever goes up. For example, with 3 stored, 2 changes nothing and 5
                /// is stored; a value that is not higher ends the coroutine before any write.
                /// </summary>
                public IEnumerator SetHighestLevelPath0(int newValue) {
                    //only set it if it's higher than current path 0 max or wont show on MenuLv2 for initial unlock..
                    if(newValue > prefHighestLevelPath0) prefHighestLevelPath0 = newValue;
                    else yield break;

                        if(isWebPlayer) {
                                while(!PlayerPrefsx.loaded) yield return null;
                                PlayerPrefsx.SetInt(gameAcronym + "PrefHighestLevelPath0", prefHighestLevelPath0);
                        } else PlayerPrefs.SetInt(gameAcronym + "PrefHighestLevelPath0", prefHighestLevelPath0);

                }

        /// <summary>
        /// The steps run in order: find the player, cache its transforms and components, set up
        /// player sound, point the main camera at the player, set input limits, and keep the player
        /// root across scene loads.
        /// </summary>
        public IEnumerator InitPlayer() {
                GameObject playerRoot = null;
                // Expects an object tagged PlayerRoot with an ObjectInfo whose namedChild is the
                // player; playerRoot stays null when player is already set.
                if(!player) {
                        playerRoot = GameObject.FindWithTag("PlayerRoot");
                        ObjectInfo playerRootInfo = playerRoot.GetComponent<ObjectInfo>();
                        player = playerRootInfo.namedChild;
                }

                if(!playerTr) playerTr = player.transform;

                if(!playerTrRoot) playerTrRoot = player.transform.parent;
                // This expects a child at the path "Mesh _parent/Rendered Object" under the
                // player; if it is missing, Find returns null and .gameObject throws.
                if(!playerMesh) playerMesh = playerTr.Find("Mesh _parent/Rendered Object").gameObject;

                if(!playerMove) playerMove = player.GetComponent<PlayerMove>();
                if(!playerMain) playerMain = player.GetComponent<PlayerMain>();

                // This runs after the player references are cached.
                soundMgr.InitPlayerSoundMgr();

        //cam target sets to player...changed it to inherit from globals.playertr
        mainCam.SendMessage("SetCamTarget", true, SendMessageOptions.RequireReceiver);

        //----------->
        //CLOSEST
                SceneMgr.gameplaySrc.InitInputLimits();

        //don't destroy
        AddObjectToDontDestroy(playerRoot);

                // The coroutine waits one frame at the end, so a caller that yields on InitPlayer
                // resumes on the next frame.
                yield return null;
        }

        public string GetVersion() {
                return version;
        }



        /// <summary>
        /// Besides returning the platform, this also overwrites the cached currentPlatform field.
        /// </summary>
        public RuntimePlatform GetCurrentPlatform() {
                if(!overrideCurrentPlatform) currentPlatform = Application.platform;
                else currentPlatform = currentPlatformOverride;

                return currentPlatform;
        }

        //[+]------------->
        //?dontdest?

        public void DoStartDontDestroy() {
                // The Inspector list is copied into the runtime list, then DontDestroyOnLoad is
                // applied to every entry.
                foreach(GameObject obj in startDontDestroyObjs) {
                        actualDontDestroyObjs.Add(obj);
                }
                DoDontDestroy();
        }

        //[x]------------->
        //otherdd

        public string GetBowl() {
                string txtReturn = null;

                // On web players the result is trackingMgr.GetSalt(); on other platforms it is
                // built from values of the local environment.
                if(isWebPlayer) {
                        txtReturn = trackingMgr.GetSalt();

                } else {
                // The result looks like "<os>/<machine>/<domain>\<user>/<drive count>"; the
                // escaped "\\" in the code puts a single backslash between the domain and the user
                // name.
                txtReturn = System.Environment.OSVersion
                                                + "/"
                                                + System.Environment.MachineName
                                                + "/"
                                                + System.Environment.UserDomainName
                                                + "\\"
                                                + System.Environment.UserName
                                                + "/"
                                                + System.Environment.GetLogicalDrives().Length;
                }

            return txtReturn;


        }

        public string GetGameAcronym() {
                return gameAcronym;
        }

        /// <summary>
        /// The new object is added and DontDestroyOnLoad runs again over the whole list, including
        /// entries already marked.
        /// </summary>
        public void AddObjectToDontDestroy(GameObject objToAdd) {
                        actualDontDestroyObjs.Add(objToAdd);
                        DoDontDestroy();
        }

        public void DoDontDestroy() {
                foreach(GameObject obj in actualDontDestroyObjs) {
                        DontDestroyOnLoad(obj);
                }
        }

        public void DoQualityLevelSpecifics(int newQualityLevel) { //0=FASTEST 3=FANCIEST
                switch(newQualityLevel) {
                        case 0:
                                break;
                        case 1:
                                break;
                        case 2:
                                break;
                        case 3:
                                break;
                        case 4:
                                break;
                        case 5:
                                break;
                        default:
                                return; //this should never happen!
                }

        }

        public AudioListener GetMainListener() { return mainListener; }
        public bool GetIsWebPlayer() { return isWebPlayer; }
        public bool GetIsDashPlayer() { return isDashPlayer; }

        public bool GetAllowQuitting() { return allowQuitting; }
        /// <summary>
        /// Once this is true, the next OnApplicationQuit skips both cancel branches and lets the
        /// application close.
        /// </summary>
        public void SetAllowQuitting(bool newAllowQuitting) {
                if(allowQuitting != newAllowQuitting) allowQuitting = newAllowQuitting;
        }

        public bool GetIsQuitting() { return isQuitting; }

        //[_]-------------->
        //[_]-------------->
        //[_]-------------->

        public bool GetIsWebPlayerPrefsInit() { return isWebPlayerPrefsInit; }

        //[_]-------------->
        //[_]-------------->
        //[_]-------------->

        public void AddToInstantiatedObjectsCache(object newObject) {
                // The cache accepts any object; FlushInstantiatedObjectsCache later destroys each
                // entry.
                instantiatedObjects.Add(newObject);
        }

        public void FlushInstantiatedObjectsCache() {
                foreach(object obj in instantiatedObjects) {
                        // Each entry is cast to UnityEngine.Object before Destroy, so an entry
                        // that is not a Unity object throws InvalidCastException.
                        Destroy((UnityEngine.Object)obj);
                }

                // After every entry has been destroyed, the list is emptied so the next flush
                // starts clean.
                if(instantiatedObjects.length != 0) instantiatedObjects.Clear();
        }

        //[_]-------------->
        //[_]-------------->
        //[_]-------------->

        public bool GetOverrideCurrentLicense() { return overrideCurrentLicense; }
        public int GetCurrentLicenseOverride() { return currentLicenseOverride; }
}
