// Stand-in for the engine's player loop and its static services (UnityEngine): the frame loop
// with a fixed 1/60 s clock, scene loading by builders, quitting, Time, Application, Screen, Debug,
// Input with its virtual buttons, PlayerPrefs in a file of the data folder, and the settings classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The part of the engine that the Launcher drives: scenes, frames and output.</summary>
	public static class EngineHost
	{
		/// <summary>
		/// Each frame runs pending Start calls, then as many FixedUpdate and physics steps as the
		/// clamped time allows, then Update, coroutines, LateUpdate, audio, one recorded OnGUI pass
		/// and timed destroys. After that comes any queued level load or quit, so a LoadLevel or
		/// Quit made during a frame takes effect at the frame's end. Screen and QualitySettings
		/// keep their state in PlayerPrefs.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		internal static readonly List<Object> objects = new List<Object>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static bool building;
		internal static int pendingLevel = -1;
		internal static bool quitRequested, quitCancelled;
		static float fixedTimeLeft;

		/// <summary>The data folder: prefs and score file.</summary>
		public static string DataPath = Directory.GetCurrentDirectory();
		/// <summary>When set, every WWW request goes to this address, keeping path and query.</summary>
		public static string ServerUrl;
		/// <summary>Where logs, opened URLs and played clips are printed.</summary>
		public static TextWriter Out = Console.Out;
		public static bool Quitted { get; private set; }

		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		/// <summary>Makes an object a prefab: kept out of the scene, it serves only to be instantiated.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in go.transform.Tree()) t.gameObject.asset = true;
			go.keep = true;
			return go;
		}
		internal static bool HasScene(int index) => scenes.ContainsKey(index);
		public static void Print(string line) => Out.WriteLine(line);

		internal static void Register(Object o)
		{
			objects.Add(o);
			if (o is MonoBehaviour b) behaviours.Add(b);
		}

		internal static IEnumerable<Object> AllObjects() => objects.Where(o => !o.destroyed).ToList();

		internal static Type FindType(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == name)).FirstOrDefault(t => t != null);

		internal static object Guard(Func<object> call)
		{
			try { return call(); }
			catch (TargetInvocationException ex) { ReportException(ex.InnerException); }
			catch (Exception ex) { ReportException(ex); }
			return null;
		}

		internal static void ReportException(Exception ex)
		{
			var at = ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Debug.LogError(ex.GetType().Name + ": " + ex.Message + " " + at);
		}

		internal static void ScheduleDestroy(Object obj, float at) => destroyQueue.Add((obj, at));

		/// <summary>Loads scene 0, the main scene the program starts in.</summary>
		public static void Start() => LoadLevelNow(0);

		static void LoadLevelNow(int index)
		{
			foreach (var go in AllObjects().OfType<GameObject>().Where(g => g.transform.parentT == null && !g.keep).ToList())
				go.DestroyNow();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(o => o.destroyed);
			int first = objects.Count;
			building = true;
			try { scenes[index](); }
			finally { building = false; }
			foreach (var go in objects.Skip(first).OfType<GameObject>().ToList())
				if (go.active && !go.destroyed) go.ActivationChanged(true);
		}

		static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.active;

		static void Each(string message)
		{
			foreach (var b in behaviours.ToList())
				if (Runs(b) && b.started) b.Call(message);
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			WWW.UpdateAll();
			foreach (var b in behaviours.ToList())
				if (Runs(b) && !b.started) { b.started = true; b.Call("Start"); }

			fixedTimeLeft = Math.Min(fixedTimeLeft + Time.deltaTime, 0.34f);
			while (Time.fixedDeltaTime > 0 && fixedTimeLeft >= Time.fixedDeltaTime)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}

			Each("Update");
			foreach (var b in behaviours.ToList())
				if (b.coroutines.Count > 0) b.RunCoroutines();
			Each("LateUpdate");
			AudioSource.UpdateAll();

			GUI.BeginPass();
			// OnGUI runs once a frame here, while Unity calls it at least for a layout and a
			// repaint event each frame and again for input events.
			Each("OnGUI");
			GUI.EndPass();

			foreach (var d in destroyQueue.ToList())
				if (d.at <= Time.time) { destroyQueue.Remove(d); if (d.obj) d.obj.DestroyNow(); }
			if (objects.Count > 20000 || Time.frameCount % 600 == 0)
			{
				objects.RemoveAll(o => o.destroyed);
				behaviours.RemoveAll(o => o.destroyed);
			}

			if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadLevelNow(level); }
			if (quitRequested) DoQuit();
		}

		/// <summary>A quit request, as closing the window or Application.Quit makes.</summary>
		public static void RequestQuit() => quitRequested = true;

		static void DoQuit()
		{
			quitRequested = quitCancelled = false;
			foreach (var b in behaviours.ToList())
				if (!b.destroyed && b.awoken && b.gameObject.active) b.Call("OnApplicationQuit");
			if (!quitCancelled) Quitted = true;
		}
	}

	public static class Time
	{
		static float frameDelta;
		internal static bool inFixedStep;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

		internal static void BeginFrame()
		{
			frameCount++;
			// Follows the frame count at 1/60 s a frame, not wall-clock time as in Unity.
			realtimeSinceStartup = frameCount * EngineHost.FrameTime;
			frameDelta = EngineHost.FrameTime * timeScale;
			time += frameDelta;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor = 7
	}

	public static class Application
	{
		/// <summary>
		/// Always the Mac player here, whatever the machine, whereas Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.OSXPlayer;
		public static string dataPath => EngineHost.DataPath;
		public static void LoadLevel(int index) => EngineHost.pendingLevel = index;
		public static bool CanStreamedLevelBeLoaded(int index) => EngineHost.HasScene(index);
		public static float GetStreamProgressForLevel(int index) => EngineHost.HasScene(index) ? 1 : 0;
		/// <summary>
		/// Prints the address rather than opening it in a browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) => EngineHost.Print("open: " + url);
		/// <summary>
		/// Prints the script rather than running it in the page that hosts Unity's web player.
		/// </summary>
		public static void ExternalEval(string script) => EngineHost.Print("eval: " + script);
		public static void Quit() => EngineHost.quitRequested = true;
		public static void CancelQuit() => EngineHost.quitCancelled = true;
	}

	/// <summary>The window: a short fixed list of sizes; the player keeps the chosen one in its prefs.</summary>
	public static class Screen
	{
		/// <summary>
		/// A fixed list of four sizes, where Unity lists the modes the display supports.
		/// </summary>
		public static Resolution[] resolutions => new[]
		{
			new Resolution { width = 640, height = 480 }, new Resolution { width = 800, height = 600 },
			new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }
		};
		/// <summary>
		/// Width and height read the stored prefs, not the real window size that Unity reports.
		/// </summary>
		public static int width => PlayerPrefs.GetInt("Screenmanager Resolution Width", 1024);
		public static int height => PlayerPrefs.GetInt("Screenmanager Resolution Height", 768);
		public static bool lockCursor;
		public static bool fullScreen
		{
			get => PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode", 0) == 1;
			set => PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", value ? 1 : 0);
		}
		public static void SetResolution(int w, int h, bool full)
		{
			PlayerPrefs.SetInt("Screenmanager Resolution Width", w);
			PlayerPrefs.SetInt("Screenmanager Resolution Height", h);
			fullScreen = full;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => EngineHost.Print("log: " + message);
		public static void LogError(object message) => EngineHost.Print("error: " + message);
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	/// <summary>The player keeps the chosen quality level in its prefs, as the engine's player does.</summary>
	public static class QualitySettings
	{
		public static QualityLevel currentLevel
		{
			get => (QualityLevel)PlayerPrefs.GetInt("UnityGraphicsQuality", (int)QualityLevel.Good);
			set => PlayerPrefs.SetInt("UnityGraphicsQuality", Mathf.Clamp((int)value, 0, 5));
		}
		public static void IncreaseLevel() => currentLevel = currentLevel + 1;
		public static void DecreaseLevel() => currentLevel = currentLevel - 1;
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogDensity;
		public static Color fogColor;
		public static Color ambientLight;
	}

	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type) => EngineHost.AllObjects().Where(type.IsInstanceOfType).ToArray();
	}

	/// <summary>Prefs kept in a text file of the data folder, one "key type value" line each.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;
		static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				loadedFrom = FilePath;
				values = Load(FilePath);
				return values;
			}
		}

		internal static Dictionary<string, object> Load(string path)
		{
			var d = new Dictionary<string, object>();
			if (!File.Exists(path)) return d;
			foreach (var line in File.ReadAllLines(path))
			{
				var p = line.Split('\t');
				if (p.Length < 3) continue;
				var v = p[2].Replace("\\n", "\n").Replace("\\t", "\t");
				d[p[0]] = p[1] switch
				{
					"int" => int.Parse(v, CultureInfo.InvariantCulture),
					"float" => float.Parse(v, CultureInfo.InvariantCulture),
					_ => v
				};
			}
			return d;
		}

		internal static void Save(string path, Dictionary<string, object> d)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, d.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" +
				Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace("\t", "\\t").Replace("\n", "\\n")));
		}

		static T Get<T>(string key, T fallback) => Values.TryGetValue(key, out var v) && v is T t ? t : fallback;
		/// <summary>
		/// Each set rewrites the whole file, while Unity writes its prefs to disk only on quit or
		/// PlayerPrefs.Save.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(FilePath, values); }

		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
	}

	public enum KeyCode
	{
		None, Return, Space, KeypadEnter, Escape, LeftShift, RightShift, LeftCommand, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	/// <summary>
	/// Keys by KeyCode and by the engine's key names, and the virtual buttons and axes of the
	/// input settings, which the Launcher loads.
	/// </summary>
	public static class Input
	{
		static readonly Dictionary<KeyCode, string> codeNames = new Dictionary<KeyCode, string>
		{
			[KeyCode.Return] = "return", [KeyCode.Space] = "space", [KeyCode.KeypadEnter] = "enter", [KeyCode.Escape] = "escape",
			[KeyCode.LeftShift] = "left shift", [KeyCode.RightShift] = "right shift", [KeyCode.LeftCommand] = "left cmd",
			[KeyCode.UpArrow] = "up", [KeyCode.DownArrow] = "down", [KeyCode.LeftArrow] = "left", [KeyCode.RightArrow] = "right"
		};
		static readonly Dictionary<string, (string[] pos, string[] neg)> axes = new Dictionary<string, (string[], string[])>();
		static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), released = new HashSet<string>();
		static readonly List<(string key, bool down)> pending = new List<(string, bool)>();

		/// <summary>A key's engine name from a KeyCode name or an engine name, e.g. Return or "left shift".</summary>
		public static string KeyName(string name)
		{
			var n = name.Trim().ToLowerInvariant();
			foreach (var kv in codeNames)
				if (kv.Key.ToString().ToLowerInvariant() == n) return kv.Value;
			return n;
		}

		/// <summary>Adds a virtual button or axis: its positive keys and its negative keys.</summary>
		public static void DefineAxis(string name, string[] positive, string[] negative) =>
			axes[name] = (positive.Select(KeyName).ToArray(), negative.Select(KeyName).ToArray());

		/// <summary>Queues a key going down or up; it takes effect at the next frame.</summary>
		public static void QueueKey(string name, bool down) => pending.Add((KeyName(name), down));

		internal static void BeginFrame()
		{
			pressed.Clear();
			released.Clear();
			var later = new List<(string, bool)>();
			foreach (var (key, down) in pending)
			{
				// A key goes down and up in separate frames.
				if (down ? pressed.Contains(key) || released.Contains(key) : pressed.Contains(key)) { later.Add((key, down)); continue; }
				if (down && held.Add(key)) pressed.Add(key);
				if (!down && held.Remove(key)) released.Add(key);
			}
			pending.Clear();
			pending.AddRange(later);
		}

		public static bool GetKey(string name) => held.Contains(KeyName(name));
		public static bool GetKeyUp(string name) => released.Contains(KeyName(name));
		/// <summary>
		/// KeyCode.None has no entry, so it throws KeyNotFoundException here, while Unity's GetKey
		/// gives false for it.
		/// </summary>
		public static bool GetKey(KeyCode key) => held.Contains(codeNames[key]);
		public static bool GetKeyUp(KeyCode key) => released.Contains(codeNames[key]);
		public static bool GetMouseButtonUp(int button) => released.Contains("mouse " + button);

		static (string[] pos, string[] neg) Axis(string name) =>
			axes.TryGetValue(name, out var a) ? a : throw new ArgumentException("Input Button " + name + " is not setup.");
		public static bool GetButton(string name) => Axis(name).pos.Any(held.Contains);
		public static bool GetButtonUp(string name) => Axis(name).pos.Any(released.Contains);
		/// <summary>
		/// Jumps straight to -1, 0 or 1 as keys are held, with none of the ramping by sensitivity
		/// and gravity that Unity's GetAxis has; holding keys in both directions gives 0.
		/// </summary>
		public static float GetAxis(string name)
		{
			var a = Axis(name);
			return (a.pos.Any(held.Contains) ? 1 : 0) - (a.neg.Any(held.Contains) ? 1 : 0);
		}
	}
}
