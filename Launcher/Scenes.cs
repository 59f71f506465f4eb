/*
 * Builds the game's scenes in code and registers one builder per scene index with EngineHost.
 * Index 0 creates the global managers, cameras, screen roots, GUI and debug objects. Index 1
 * creates the player ball with its effects and sounds, and indices 2 to 5 each create one root of
 * levels for a path. Small helpers create named objects, boxes, meshes and sound sources. Most
 * screens and levels are built inactive, and the managers wired to them switch them on. The level
 * builder reads each path's length from the score manager, so scene 0's managers must exist before
 * a levels scene is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The stand-in scenes, built in code with the plainest inspector values that let the game's code
/// run: scene 0 is the main scene, scene 1 the player, scenes 2 to 5 the levels of the four paths.
/// Art and clips are blank placeholders with a name (and a length for clips and animations).
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The options dictionary is captured, not copied, so Main reads whatever it holds when scene 0
	/// is actually built.
	/// </summary>
	public static void Register(Dictionary<string, string> options)
	{
		EngineHost.RegisterScene(0, () => Main(options));
		EngineHost.RegisterScene(1, Player);
		for (int path = 0; path < 4; path++)
		{
			// A for loop's variable is shared by all its iterations, so each lambda needs its own
			// copy. Capturing path directly would make every levels scene build path 4, the value
			// path holds once the loop ends.
			int p = path;
			EngineHost.RegisterScene(2 + p, () => Levels(p));
		}
	}

	/// <summary>
	/// The parent is set before the position, so the position counts as local to the parent, or as
	/// world position when there is none. Deactivation comes last and covers all children.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, Vector3 position = default, string tag = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		go.transform.localPosition = position;
		if (tag != null) go.tag = tag;
		if (!active) go.SetActiveRecursively(false);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();
	/// <summary>
	/// A clip carries only a name and a length in seconds, which is half a second unless given.
	/// </summary>
	static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);

	/// <summary>
	/// The object gets a filter and a renderer but no mesh. Callers use the returned renderer or
	/// its transform.
	/// </summary>
	static MeshRenderer Mesh(string name, Transform parent, Vector3 position = default)
	{
		var go = Obj(name, parent, position);
		Add<MeshFilter>(go);
		return Add<MeshRenderer>(go);
	}

	/// <summary>
	/// The box's size is carried by its scale, not by the collider's own size. Save later moves
	/// that size into the collider where the scale must stay 1.
	/// </summary>
	static T Box<T>(string name, Transform parent, Vector3 position, Vector3 size, string tag = null) where T : Collider
	{
		var go = Obj(name, parent, position, tag);
		go.transform.localScale = size;
		Add<MeshRenderer>(go);
		return Add<T>(go);
	}

	static AudioSource Sound(string name, Transform parent, AudioClip clip)
	{
		var source = Add<AudioSource>(Obj(name, parent));
		source.clip = clip;
		return source;
	}

	static void Deactivate(params GameObject[] objs)
	{
		foreach (var o in objs) o.SetActiveRecursively(false);
	}

	// ---------------------------------------------------------------- scene 0

	static void Main(Dictionary<string, string> options)
	{
		// Every top-level object of scene 0 is gathered in this list and handed to Globals as
		// startDontDestroyObjs at the end.
		var roots = new List<GameObject>();
		var globalsObj = Obj("Globals");
		roots.Add(globalsObj);
		var globals = Add<Globals>(globalsObj);
		// The platform option overrides the platform the game believes it runs on. Enum.Parse
		// throws on a name that is not a RuntimePlatform member, so a mistyped option stops the
		// scene from building.
		if (options.TryGetValue("platform", out var platform))
		{
			globals.overrideCurrentPlatform = true;
			globals.currentPlatformOverride = Enum.Parse<RuntimePlatform>(platform);
		}
		// All the managers share one object with Globals.
		var inputMgr = Add<InputMgr>(globalsObj);
		var guiMgr = Add<GUIMgr>(globalsObj);
		var sceneMgr = Add<SceneMgr>(globalsObj);
		var soundMgr = Add<SoundMgr>(globalsObj);
		Add<NetMgr>(globalsObj);
		Add<GameTimeMgr>(globalsObj);
		Add<TrackingMgr>(globalsObj);
		Add<ScoreMgr>(globalsObj);
		Add<GameUtils>(globalsObj);

		// cameras, clone parent and music player
		var camObj = Obj("Main Camera", null, new Vector3(0, 3, -10), "MainCamera");
		roots.Add(camObj);
		Add<Camera>(camObj);
		Add<AudioListener>(camObj);
		var camMgr = Add<CamMgr>(camObj);
		// Each camera effect is present on the camera but starts disabled, so code that finds it
		// there can switch it on later.
		Add<BlurEffect>(camObj).enabled = false;
		Add<MotionBlur>(camObj).enabled = false;
		Add<GrayscaleEffect>(camObj).enabled = false;
		Add<GlowEffect>(camObj).enabled = false;
		Add<NoiseEffect>(camObj).enabled = false;
		Add<SepiaToneEffect>(camObj).enabled = false;
		Add<VortexEffect>(camObj).enabled = false;
		Add<ContrastStretchEffect>(camObj).enabled = false;
		Add<CamFollow>(camObj).enabled = false;
		Add<CamWobble>(camObj).enabled = false;
		Add<FadeOutLineOfSight>(camObj).enabled = false;
		// The shadow camera and its two dummies are children of the main camera and move with it.
		// The dummies sit 5 and 8 units above it.
		camMgr.shadowCam = Obj("ShadowCam", camObj.transform);
		Add<CharacterShadowPlus>(camMgr.shadowCam);
		camMgr.shadowCamDummy1 = Obj("ShadowCamDummy1", camObj.transform, new Vector3(0, 5, 0));
		camMgr.shadowCamDummy2 = Obj("ShadowCamDummy2", camObj.transform, new Vector3(0, 8, 0));
		var guiCam = Obj("GUI Camera", null, default, "GUICamera");
		roots.Add(guiCam);
		Add<Camera>(guiCam);
		roots.Add(Obj("CloneParent", null, default, "CloneParent"));
		var music = Obj("MusicPlayer", null, default, "MusicPlayer");
		roots.Add(music);
		Add<AudioSource>(music);

		soundMgr.splashIntroSnd = Clip("splashIntro", 2);
		soundMgr.squeakSnd = Clip("squeak");
		soundMgr.jumpASnd = Clip("jumpA");
		soundMgr.jumpBSnd = Clip("jumpB");
		soundMgr.whistleSnd = Clip("whistle");
		// The single preloaded music clip is named PreloadedTrack, the name Levels gives to most
		// levels' music, and lasts 60 seconds.
		soundMgr.preloadedMusicClips = new[] { Clip(PreloadedTrack, 60) };

		// screen roots (SceneMgr)
		var screens = Obj("Screens");
		roots.Add(screens);
		// The Splash, MainMenu and Gameplay builders deactivate their roots recursively, while
		// Screen deactivates only the root it makes.
		sceneMgr.splashObj = Splash(screens.transform);
		sceneMgr.mainMenuObj = MainMenu(screens.transform);
		sceneMgr.gameplayObj = Gameplay(screens.transform);
		sceneMgr.pauseObj = Screen<PauseSrc>("Pause", screens.transform);
		sceneMgr.optionsObj = Screen<OptionsSrc>("Options", screens.transform);
		sceneMgr.demoObj = Screen<DemoSrc>("Demo", screens.transform);
		sceneMgr.langSelectObj = Screen<LangSelectSrc>("LangSelect", screens.transform);
		sceneMgr.unlockObj = Screen<UnlockSrc>("Unlock", screens.transform);
		sceneMgr.creditsObj = Screen<CreditsSrc>("Credits", screens.transform);
		sceneMgr.scoresObj = Screen<ScoresSrc>("Scores", screens.transform);

		// GUI screens (GUIMgr)
		var gui = Obj("GUI");
		roots.Add(gui);
		guiMgr.guiRoot = gui.transform;
		guiMgr.guiSkin = new GUISkin();
		guiMgr.guiMainMenuObj = Screen<GuiMainMenuSrc>("GuiMainMenu", gui.transform);
		guiMgr.guiGameplayObj = Screen<GuiGameplaySrc>("GuiGameplay", gui.transform);
		guiMgr.guiPauseObj = Screen<GuiPauseSrc>("GuiPause", gui.transform);
		guiMgr.guiOptionsObj = Screen<GuiOptionsSrc>("GuiOptions", gui.transform);
		// These five names fill the options screen's language list.
		guiMgr.guiOptionsObj.GetComponent<GuiOptionsSrc>().guiLanguagesStr = new[] { "English", "Français", "Deutsch", "Español", "Italiano" };
		guiMgr.guiLevelSuccessObj = Screen<GuiLevelSuccessSrc>("GuiLevelSuccess", gui.transform);
		guiMgr.guiDemoObj = Screen<GuiDemoSrc>("GuiDemo", gui.transform);
		guiMgr.guiLangSelectObj = Screen<GuiLangSelectSrc>("GuiLangSelect", gui.transform);
		guiMgr.guiUnlockObj = Screen<GuiUnlockSrc>("GuiUnlock", gui.transform);
		guiMgr.guiCreditsObj = Screen<GuiCreditsSrc>("GuiCredits", gui.transform);
		guiMgr.guiPathSelectObj = Screen<GuiPathSelectSrc>("GuiPathSelect", gui.transform);
		var pathSelect = guiMgr.guiPathSelectObj.GetComponent<GuiPathSelectSrc>();
		// Each path gets 16 one-pixel textures named by path and index; the last one of path 2,
		// for example, is path2Backdrop15.
		pathSelect.backdropsPath0 = Backdrops(0);
		pathSelect.backdropsPath1 = Backdrops(1);
		pathSelect.backdropsPath2 = Backdrops(2);
		pathSelect.backdropsPath3 = Backdrops(3);
		guiMgr.guiScoresObj = Screen<GuiScoresSrc>("GuiScores", gui.transform);

		// the 3D parts of the HUD
		var gui3D = Obj("GUI3D", gui.transform);
		guiMgr.gui3DPlayerRoot = Obj("Gui3DPlayer", gui3D.transform, default, null, false).transform;
		guiMgr.gui3DPlayerCore = Mesh("Core", guiMgr.gui3DPlayerRoot).transform;
		guiMgr.gui3DPlayerShell = Mesh("Shell", guiMgr.gui3DPlayerRoot).transform;
		guiMgr.gui3DSavePadRoot = Obj("Gui3DSavePad", gui3D.transform).transform;
		guiMgr.gui3DSavePadCore = Mesh("Core", guiMgr.gui3DSavePadRoot).transform;
		guiMgr.gui3DSavePadShell = Mesh("Shell", guiMgr.gui3DSavePadRoot).transform;
		guiMgr.gui3DBouncyRoot = Obj("Gui3DBouncy", gui3D.transform).transform;
		guiMgr.gui3DBouncyParticles = Add<ParticleEmitter>(Obj("Particles", guiMgr.gui3DBouncyRoot));
		var text = Mesh("Text", guiMgr.gui3DBouncyRoot);
		guiMgr.gui3DBouncyTextMesh = Add<TextMesh>(text.gameObject);
		guiMgr.gui3DBouncyLerpParticles = Add<ParticleEmitter>(Obj("LerpParticles", guiMgr.gui3DBouncyRoot));
		// The three HUD roots are switched off with all their children only after those children
		// exist. PlayerMove later asks GUIMgr to set the player and bouncy roots active when it
		// enables the player.
		Deactivate(guiMgr.gui3DPlayerRoot.gameObject, guiMgr.gui3DSavePadRoot.gameObject, guiMgr.gui3DBouncyRoot.gameObject);

		// the developers' debug keys and displays, allowed with --debug
		var debugObj = Obj("Debug");
		roots.Add(debugObj);
		var debug = Add<DebugMgr>(debugObj);
		debug.fpsGUI = Obj("FPS", debugObj.transform, new Vector3(0, 1, 0));
		Add<GUIText>(debug.fpsGUI);
		Add<DspVarFPS>(debug.fpsGUI);
		debug.netGUI = Obj("Network", debugObj.transform, new Vector3(0, 0.9f, 0));
		Add<GUIText>(debug.netGUI);
		Add<DspNetworkActivity>(debug.netGUI);
		Deactivate(debug.fpsGUI, debug.netGUI);
		// With a debug option, every public DebugMgr field whose name starts with allowDebug is
		// set to true by reflection, so each such field must accept a bool. The leak detector is
		// added only in this case, and the FPS and network displays stay inactive either way.
		if (options.ContainsKey("debug"))
		{
			foreach (var f in typeof(DebugMgr).GetFields().Where(f => f.Name.StartsWith("allowDebug")))
				f.SetValue(debug, true);
			Add<DetectLeaks>(Obj("DetectLeaks", debugObj.transform));
		}

		globals.startDontDestroyObjs = roots.ToArray();
	}

	static GameObject Screen<T>(string name, Transform parent) where T : MonoBehaviour
	{
		var go = Obj(name, parent);
		Add<T>(go);
		// Only the root is deactivated here; its children keep their own active flags.
		go.active = false;
		return go;
	}

	static Texture2D[] Backdrops(int path) =>
		Enumerable.Range(0, 16).Select(i => new Texture2D(1, 1) { name = "path" + path + "Backdrop" + i }).ToArray();

	static GameObject Splash(Transform parent)
	{
		var root = Obj("Splash", parent);
		var splash = Add<SplashSrc>(root);
		Add<AudioSource>(root);
		splash.rollSnd = Clip("roll", 2);
		splash.tinkSndA = Clip("tinkA");
		splash.popSndA = Clip("popA");
		splash.stretchSndA = Clip("stretchA");
		splash.fadeInSnd = Clip("fadeIn", 1);
		splash.bubblesSnd = Clip("bubbles");
		splash.dummyCamTR = Obj("DummyCam", root.transform, new Vector3(0, 2, -8)).transform;
		splash.splashLight = Add<Light>(Obj("SplashLight", root.transform));
		// The floor box is centred at y -0.5 and is 1 high, so its top is at y 0, where the balls
		// roll.
		splash.floorPlane = Box<BoxCollider>("Floor", root.transform, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20)).transform;
		var wall = Box<BoxCollider>("StopWall", root.transform, new Vector3(2, 1, 0), new Vector3(0.5f, 2, 4));
		splash.stopWall = wall.transform;

		splash.ballRedRoot = Obj("BallRedRoot", root.transform, new Vector3(-4, 0.5f, 0)).transform;
		var red = Mesh("BallRed", splash.ballRedRoot);
		splash.ballRedTR = red.transform;
		Add<SphereCollider>(red.gameObject);
		// The red ball starts kinematic, and its push component is disabled. Enabling
		// AddForceOnEnable is what applies the force of 300 along x.
		Add<Rigidbody>(red.gameObject).isKinematic = true;
		splash.ballRedCrumpleMesh = Add<FX_CrumpleMesh>(red.gameObject);
		splash.ballRedCrumpleMesh.enabled = false;
		splash.ballRedAddForceOnEnable = Add<AddForceOnEnable>(red.gameObject);
		splash.ballRedAddForceOnEnable.forceOnStart = new Vector3(300, 0, 0);
		splash.ballRedAddForceOnEnable.enabled = false;

		// When the red ball hits the stop wall, the wall sends SetCrumpleMeshEnabled to the splash
		// root, where SplashSrc sits.
		var stop = Add<SendMessageOnCollisionName>(wall.gameObject);
		stop.objName = red.name;
		stop.msgToSend = "SetCrumpleMeshEnabled";
		stop.objToSendTo = root.transform;

		splash.ballYellowRoot = Obj("BallYellowRoot", root.transform, new Vector3(0, 6, 0)).transform;
		var yellow = Mesh("BallYellow", splash.ballYellowRoot);
		splash.ballYellowTR = yellow.transform;
		Add<SphereCollider>(yellow.gameObject);
		splash.ballYellowCrumpleMesh = Add<FX_CrumpleMesh>(yellow.gameObject);
		splash.ballYellowCrumpleMesh.enabled = false;

		var logo = Obj("Logo", root.transform, new Vector3(0, 1, 0));
		splash.logoRotationTR = Obj("LogoRotation", logo.transform).transform;
		// Six logo pieces are created with their renderers hidden.
		splash.logoPieces = Enumerable.Range(0, 6).Select(i => { var m = Mesh("LogoPiece" + i, logo.transform); m.enabled = false; return m; }).ToArray();
		var swirls = Obj("Swirls", root.transform);
		splash.swirlA = Obj("SwirlA", swirls.transform).transform;
		splash.swirlB = Obj("SwirlB", swirls.transform).transform;
		// The root is deactivated only after every field above has been wired, so those fields
		// still reference the objects.
		root.SetActiveRecursively(false);
		return root;
	}

	static GameObject MainMenu(Transform parent)
	{
		var root = Obj("MainMenu", parent);
		var menu = Add<MainMenuSrc>(root);
		Box<BoxCollider>("Floor", root.transform, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
		var target = Mesh("SquashTarget", root.transform, new Vector3(0, 3, 0));
		menu.squashTarget = target.transform;
		Add<SphereCollider>(target.gameObject);
		Add<Rigidbody>(target.gameObject).useGravity = false;
		// The squash target gets a single animation state, named for the main menu trajectory,
		// lasting 3 seconds.
		Add<Animation>(target.gameObject).AddState("GUI_MainMenu_Trajectory", 3);
		menu.guiGameLogo = Mesh("GameLogo", root.transform, new Vector3(0, 4, 0)).transform;
		menu.guiTarget = Mesh("GuiTarget", root.transform, new Vector3(0, 4, 1)).transform;
		menu.dummyCam = Obj("DummyCam", root.transform, new Vector3(0, 2, -8)).transform;
		menu.dummySquashStart = Obj("DummySquashStart", root.transform, new Vector3(-6, 6, 0)).transform;
		menu.dummySquashEnd = Obj("DummySquashEnd", root.transform, new Vector3(0, 0.5f, 0)).transform;
		menu.dummyLookAt0 = Obj("DummyLookAt0", root.transform).transform;
		menu.dummyLookAt1 = Obj("DummyLookAt1", root.transform).transform;
		menu.dummyLookAt2 = Obj("DummyLookAt2", root.transform).transform;
		menu.doFauxSnd = Sound("FauxSnd", root.transform, Clip("fauxLoop", 1)).gameObject;
		menu.doFauxSndA = Clip("fauxA");
		menu.jumpSndA = Clip("jumpSndA");
		menu.jumpSndB = Clip("jumpSndB");
		menu.jumpSndC = Clip("jumpSndC");
		menu.doWhistle = Clip("doWhistle");
		menu.ambientLightColor = Color.white;
		menu.projectedShadow = Add<CharacterShadowPlus>(Obj("ProjectedShadow", root.transform));
		// The companion mesh is a child of the squash target, so it moves with it.
		menu.companionMR = Mesh("Companion", target.transform);
		root.SetActiveRecursively(false);
		return root;
	}

	static GameObject Gameplay(Transform parent)
	{
		var root = Obj("Gameplay", parent);
		var gameplay = Add<GameplaySrc>(root);
		// The force field becomes a prefab that GameplaySrc receives as prefabForceField.
		// PlayerMove bounces the ball back from any trigger that has a ForceField component.
		var field = EngineHost.Prefab(Obj("ForceField"));
		Add<ForceField>(field);
		// Wider than the exit stage (6 x 6), so that no edge of the stage lies outside the field.
		Add<BoxCollider>(field).size = new Vector3(8, 6, 8);
		gameplay.prefabForceField = field.transform;
		// Every public Material field of GameplaySrc gets a new material named after the field, so
		// a Material field added to GameplaySrc is filled without changing this builder.
		foreach (var f in typeof(GameplaySrc).GetFields().Where(f => f.FieldType == typeof(Material)))
			f.SetValue(gameplay, new Material(f.Name));
		root.SetActiveRecursively(false);
		return root;
	}

	// ---------------------------------------------------------------- scene 1

	static void Player()
	{
		var root = Obj("PlayerRoot", null, default, "PlayerRoot");
		var player = Obj("Player", root.transform, default, "Player");
		Add<ObjectInfo>(root).namedChild = player;
		// The body starts kinematic. PlayerMove.DoEnablePlayer sets isKinematic to the opposite of
		// the enabled state it is given.
		Add<Rigidbody>(player).isKinematic = true;
		Add<SphereCollider>(player);
		// PlayerMove caches the Rigidbody in Awake, which is why the body is added before it.
		Add<PlayerMove>(player);
		var main = Add<PlayerMain>(player);
		var sounds = Add<PlayerSounds>(player);
		main.playerSounds = sounds;

		var proxy = Obj("Mesh _parent", player.transform);
		main.playerProxy = proxy.transform;
		main.playerMesh = Mesh("Rendered Object", proxy.transform).gameObject;
		main.companionCube = Mesh("CompanionCube", proxy.transform).gameObject;
		main.companionCube.renderer.enabled = false;

		var fx = Obj("FX", player.transform);
		ParticleEmitter Particles(string name, Transform parent)
		{
			var go = Obj(name, parent);
			Add<MeshRenderer>(go);
			return Add<ParticleEmitter>(go);
		}
		main.particlesEngine = Particles("EngineParticles", fx.transform);
		main.particlesGrowth = Particles("GrowthParticles", fx.transform);
		main.particlesRays = Particles("RayParticles", fx.transform);
		main.particlesGlobs = Particles("GlobParticles", fx.transform);
		main.particlesLevelComplete = Particles("LevelCompleteParticles", fx.transform);
		var deflate = Obj("DeflateParticles", root.transform);
		// The three deflate emitters hang from the root rather than the ball, so they neither move
		// nor scale with it.
		main.particlesDeflate = Enumerable.Range(0, 3).Select(i => Particles("Deflate" + i, deflate.transform)).ToArray();
		main.fxTrailParticles = Particles("TrailParticles", fx.transform);
		main.fxTrailTexture = new Texture2D(1, 1) { name = "trail" };
		main.fxTrailTextureCompanion = new Texture2D(1, 1) { name = "trailCompanion" };

		var bounceFX = Mesh("BounceFX", fx.transform);
		bounceFX.enabled = false;
		main.fxBounceTR = bounceFX.transform;
		main.fxBounceMat = new Material("BounceFX");
		main.fxBounceTexture = new Texture2D(1, 1) { name = "bounce" };
		main.fxBounceTextureCompanion = new Texture2D(1, 1) { name = "bounceCompanion" };
		var holder = Obj("TextBounceHolder", fx.transform);
		var textBounce = Obj("TextBounce", holder.transform, new Vector3(0, 1.5f, 0));
		var text = Mesh("Text", textBounce.transform);
		text.enabled = false;
		Add<TextMesh>(text.gameObject);
		main.fxBounceTextTR = text.transform;

		sounds.tinyBounceSnd = Clip("tinyBounce");
		// These names match the ones PlayerMove plays. Random.Range(0, 3) gives initBounce0 to
		// initBounce2, the growth step capped by maxBuildup 4 gives bounce0 to bounce4, and a max
		// bounce plays bounce5.
		sounds.initBounceSnds = Enumerable.Range(0, 3).Select(i => Clip("initBounce" + i)).ToArray();
		sounds.bounceSnds = Enumerable.Range(0, 6).Select(i => Clip("bounce" + i)).ToArray();
		// Only single AudioClip fields match here, so the arrays above stay as set. Each match
		// gets a clip named after the field without Snd, so tinyBounceSnd gets tinyBounce again.
		foreach (var f in typeof(PlayerSounds).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(sounds, Clip(f.Name.Replace("Snd", "")));
		sounds.fullSizeSndObj = Sound("FullSizeLoop", player.transform, Clip("fullSizeLoop", 2)).gameObject;
		sounds.exhaustSndObj = Sound("ExhaustLoop", player.transform, Clip("exhaustLoop", 2)).gameObject;
		sounds.completedSndObj = Sound("CompletedLoop", player.transform, Clip("completedLoop", 2)).gameObject;
	}

	// ---------------------------------------------------------------- scenes 2 to 5

	const string PreloadedTrack = "theme";

	// Where a ball that keeps Move Forward held lands after each bounce, growing on the way.
	static readonly float[] PadPositions = { 6, 10.4f, 16.2f, 22.7f, 29.8f, 37.3f };
	/// <summary>
	/// The stage is centred at z 46 and is 6 deep, so it spans z 43 to 49. The exit frame stands 3
	/// units past its centre.
	/// </summary>
	const float StagePosition = 46;

	/// <summary>
	/// Each level is a straight run: a start, the floor, pads one after the other, the exit and its
	/// stage. A ball that keeps Move Forward held bounces from pad to pad onto the stage. On path 0,
	/// level B has an exit condition, C a sticky pad, D a save pad over the void, and Joker's Wild
	/// the other kinds of pads and the decor the level code recolours and moves.
	/// </summary>
	static void Levels(int path)
	{
		var root = Obj("LevelsRoot" + path, null, default, "LevelsRoot" + path);
		Add<ObjectInfo>(root);
		var mat = new Material("level");
		// This is the score manager's path length, so the number of levels per path follows
		// ScoreMgr.
		int count = Globals.scoreMgr.GetPathLength(path);
		for (int i = 0; i < count; i++)
		{
			// Levels are placed 1000 units apart along z, far more than the 100-unit floor, so no
			// two levels overlap.
			var level = Obj("Level" + i.ToString("00"), root.transform, new Vector3(0, 0, 1000 * i), "Level");
			var info = Add<LevelInfo>(level);
			info.levelIndex = i;
			info.levelName = "path" + path + "LevelName" + i;
			info.goalText = "path" + path + "GoalText" + i;
			// Every level plays the track the scene holds, but path 0's Granny Apple, which streams one.
			info.levelMusicName = path == 0 && i == 6 ? "track 2" : PreloadedTrack;
			// A single material serves every pad, floor and stage slot of every level on the path.
			info.jumpPadMat1 = info.jumpPadMat2 = info.floorMat1 = info.floorMat2 = info.exitStageMat = mat;
			info.startPos1 = Obj("startPos1", level.transform, new Vector3(0, 0.5f, 0)).transform;
			// Only levels 1 to 4 of path 0 are special: i = 1 gives B, 2 gives C, 3 gives D and 4
			// gives E. Every other level gets an empty string and the plain run.
			string special = path == 0 && i >= 1 && i <= 4 ? "BCDE".Substring(i - 1, 1) : "";
			// Level D's floor spans z -3 to 7.5, ending at the far edge of the first pad (6 plus
			// 1.5), so everything past that pad is over the void. The usual floor spans z -10 to
			// 90 and is 30 wide.
			if (special == "D") Box<BoxCollider>("Floor", level.transform, new Vector3(0, -0.5f, 2.25f), new Vector3(6, 1, 10.5f), "Floor");
			else Box<BoxCollider>("Floor", level.transform, new Vector3(0, -0.5f, 40), new Vector3(30, 1, 100), "Floor");
			if (special == "B") info.exitCondition = 1;
			var pads = special == "E" ? JokersWild(level.transform) : PadPositions.Select(z => Pad("JumpPad", level.transform, z)).ToArray();
			// The sticky pad is the last pad, at 37.3, just before the stage. The save pad is the
			// first, the only one above level D's floor.
			if (special == "C") Sticky(pads[5]);
			if (special == "D") Save(pads[0]);
			// PlayerMove runs DoExit when the ball lands from above on anything tagged ExitStage.
			var stage = Box<BoxCollider>("ExitStage", level.transform, new Vector3(0, 0.05f, StagePosition), new Vector3(6, 0.1f, 6), "ExitStage");
			Add<ExitInfo>(stage.gameObject).isStage = true;
			var exit = Add<ExitInfo>(Obj("Exit_frame", level.transform, new Vector3(0, 3, StagePosition + 3)));
			exit.stage = stage.transform;
			// The last level gets -1: with a count of 10, level 8 points to 9 and level 9 gets -1.
			exit.nextLevel = i + 1 < count ? i + 1 : -1;
			if (special == "E") Mesh("ExitParticles", exit.transform).tag = "ExitParticles";
			level.SetActiveRecursively(false);
		}
	}

	static GameObject Pad(string name, Transform parent, float z, string tag = "JumpPad")
	{
		// A pad is 4 wide and 3 deep. At 0.1 thick and centred at y 0.05, it sits on the floor's
		// top at 0 with its own top at 0.1. PlayerMove bounces the ball only off the tops of pads
		// tagged JumpPad or DblJumpPad.
		var pad = Box<BoxCollider>(name, parent, new Vector3(0, 0.05f, z), new Vector3(4, 0.1f, 3), tag).gameObject;
		pad.layer = 11;
		return pad;
	}

	static void Sticky(GameObject pad)
	{
		pad.name = "JumpPad_Sticky";
		// Once untagged, the sticky pad makes PlayerMove do nothing: a hit from above on an
		// untagged object matches none of its cases.
		pad.tag = "Untagged";
		// The pad sits at the origin of its own root, as its joint anchors are taken from its local position.
		var root = Obj("StickyPadRoot", pad.transform.parent, pad.transform.localPosition);
		pad.transform.parent = root.transform;
		Add<Rigidbody>(pad).isKinematic = true;
		var sticky = Add<StickyPad>(pad);
		sticky.stickyParticles = Add<ParticleEmitter>(Obj("StickyParticles", pad.transform));
		// The trigger plane has the pad's 4 by 3 footprint, is thinner, and sits 0.1 above the
		// root.
		var plane = Obj("ColliderPlane", root.transform, new Vector3(0, 0.1f, 0));
		plane.transform.localScale = new Vector3(4, 0.05f, 3);
		sticky.colliderPlane = Add<BoxCollider>(plane);
		sticky.colliderPlane.isTrigger = true;
	}

	static void Save(GameObject pad)
	{
		pad.name = "SavePad";
		// The pad's size is its collider's, not its scale, so that the cube made under it keeps its own.
		pad.GetComponent<BoxCollider>().size = pad.transform.localScale;
		pad.transform.localScale = Vector3.one;
		var save = Add<SavePad>(pad);
		// The cube stands beside the run, clear of the bounces.
		save.prefabDummy = Obj("SafetyCubeDummy", pad.transform, new Vector3(-5, 1, 0)).transform;
		var cube = Box<BoxCollider>("SafetyCube", null, default, Vector3.one, "SavePadRestore").gameObject;
		Add<TransformPingPong>(cube).enabled = false;
		// PlayerMove finds the cube's clone under the save pad by this prefab's name followed by
		// (Clone).
		save.prefab = EngineHost.Prefab(cube).transform;
	}

	/// <summary>One pad of each other kind, on the run, and decor beside it.</summary>
	static GameObject[] JokersWild(Transform level)
	{
		// Joker's Wild uses its own spacing. The last pad, at 40, ends at 41.5, short of the
		// stage's near edge at 43.
		var pads = new[] { 6, 12.5f, 18.5f, 25.2f, 32.4f, 40 }.Select(z => Pad("JumpPad", level, z)).ToArray();
		// For a DblJumpPad, PlayerMove multiplies the bounce height by dblBounceMultiplier.
		pads[0].name = "JumpPad_Dbl";
		pads[0].tag = "DblJumpPad";
		// The angle pad moves under a pivot placed where the pad was, so turning the pivot turns
		// the pad about that point.
		var turn = Obj("AnglePadPivot", level, pads[1].transform.localPosition);
		pads[1].transform.parent = turn.transform;
		pads[1].name = "JumpPad_Angle_collider";
		var angle = Add<AnglePad>(pads[1]);
		angle.rotateOnContact = true;
		pads[2].name = "JumpPad_Moving";
		var pingPong = Add<TransformPingPong>(pads[2]);
		pingPong.direction = Directions.X;
		pingPong.distance = new Vector3(0.5f, 0, 0);
		pads[3].name = "JumpPad2_Moving";
		var pingPongFixed = Add<TransformPingPongFixed>(pads[3]);
		pingPongFixed.distance = new Vector3(0.5f, 0, 0);
		pads[4].name = "JumpPad_Sink";
		Add<SinkPad>(pads[4]);
		// PlayerMove's collision-exit handler destroys only colliders whose goal text is
		// restorePointInActive, so this tutorialL pad is never removed.
		var goalText = Add<ChangeGoalTextOnCollision>(pads[5]);
		goalText.newGoalText = "tutorialL";
		Add<SetDoPitchChange>(Obj("PitchChange", level));

		var decor = Obj("Decor", level, new Vector3(12, 1, 20));
		Add<RotateSimple>(Mesh("CrumpleSphere", decor.transform).gameObject).speed = new Vector3(0, 45, 0);
		// Find returns the crumple sphere created just above.
		Add<FX_CrumpleMesh>(decor.transform.Find("CrumpleSphere").gameObject);
		var tumbler = Mesh("TumblerObject", decor.transform, new Vector3(0, 0, 4));
		tumbler.tag = "Tumbler";
		Add<RotateSin>(tumbler.gameObject);
		var balls = Obj("Bouncing_Ball", decor.transform, new Vector3(0, 0, 8));
		// Three balls stand 1 unit apart along x, and useChildren makes the material iterator work
		// through them.
		for (int k = 0; k < 3; k++) Mesh("Ball" + k, balls.transform, new Vector3(k, 0, 0));
		var iterate = Add<IterateMaterialOnCollection>(balls);
		iterate.useChildren = true;
		iterate.mat = new Material("decor");
		var flash = Mesh("Flash", decor.transform, new Vector3(0, 0, 12));
		Add<FadeOutDestroy>(flash.gameObject);
		var swap = Add<SetMeshOnEnable>(Mesh("MeshSwap", decor.transform, new Vector3(0, 0, 16)).gameObject);
		swap.meshToSet = new UnityEngine.Mesh { name = "swapped" };
		swap.matToSet = new Material("swapped");
		return pads;
	}
}
