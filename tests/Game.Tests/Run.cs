using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

/// <summary>Runs the Launcher the way a user does: typed commands in, printed screens out.</summary>
public class Run
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	public string Output { get; private set; } = "";

	static readonly string Launcher = Path.Combine(AppContext.BaseDirectory, "Launcher.dll");

	public Run(bool languageChosen = true)
	{
		Directory.CreateDirectory(Data);
		if (languageChosen) Pref("mbb1PrefShowLangSelect", "int", "0");
	}

	/// <summary>Writes a pref into the prefs file, as a previous run would have.</summary>
	public Run Pref(string key, string type, string value)
	{
		File.AppendAllText(Path.Combine(Data, "PlayerPrefs.txt"), key + "\t" + type + "\t" + value + "\n");
		return this;
	}

	/// <summary>Writes a best total into the prefs, with the hash the game checks it against.</summary>
	public Run Best(int best)
	{
		var salt = new TrackingMgr().dearMrCrackerHackerGuy;
		return Pref("mbb1PrefMaxBounceCountOverall", "int", best.ToString())
			.Pref("mbb1PrefMaxBounceCountOverallHash", "string", EncryptorDecryptor.Md5Sum((best * (salt.Length * 0.25f)).ToString() + salt));
	}

	/// <summary>The score file in the data folder, by the name the game gives it.</summary>
	public ScoreDataSerializer Scores
	{
		get { using var file = File.OpenRead(Path.Combine(Data, new ScoreMgr().scoresFilename)); return (ScoreDataSerializer)new XmlSerializer(typeof(ScoreDataSerializer)).Deserialize(file); }
		set { using var file = File.Create(Path.Combine(Data, new ScoreMgr().scoresFilename)); new XmlSerializer(typeof(ScoreDataSerializer)).Serialize(file, value); }
	}

	public string Prefs => File.ReadAllText(Path.Combine(Data, "PlayerPrefs.txt"));

	/// <summary>Starts the game with these commands and returns what it printed.</summary>
	public string Play(string commands, params string[] options)
	{
		var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		foreach (var a in new[] { Launcher, "--data", Data }.Concat(options)) info.ArgumentList.Add(a);
		using var p = Process.Start(info);
		var reading = p.StandardOutput.ReadToEndAsync();
		p.StandardInput.Write(commands + "\n");
		p.StandardInput.Close();
		if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(commands); }
		Output = reading.Result;
		return Output;
	}

	/// <summary>The screens printed, each as its lines.</summary>
	public string[][] Screens => Output.Split("---\n").Skip(1).Select(s => s.Split('\n')).ToArray();

	/// <summary>The last screen printed that holds a line starting with this text.</summary>
	public string[] LastScreenWith(string line) => Screens.LastOrDefault(s => s.Any(l => l.StartsWith(line)));

	/// <summary>From a launch with the language chosen: the path select, through the demo screen.</summary>
	public const string ToPathSelect = ToMainMenu + MenuToPathSelect;
	const string MenuToPathSelect = "\nclick Press To Begin\nwait 0.5\nclick Later\nwait 0.5";

	/// <summary>From a launch with the language chosen, or from the main menu: a level of path 0 by its button, ready to play.</summary>
	public static string ToLevel(int button, bool fromMainMenu = false) =>
		(fromMainMenu ? MenuToPathSelect : ToPathSelect) + "\nclick Nervous\nwait 0.2\nclick " + button + "\nwait 6";

	/// <summary>The score's unit as the game's string table gives it, for one and for several.</summary>
	public static readonly string One = StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncy), Many = StringMgr.Get(Local.bouncy) + " " + StringMgr.Get(Local.bouncys);

	/// <summary>From a launch with the language chosen: the splash, then the intro skipped.</summary>
	public const string ToMainMenu = "wait 10\nkey Return\nwait 5\nkey Return\nwait 0.5";
}
