/*
 * Drives the game from a text script. Main reads "--name value" options, sets the data folder and
 * server address, loads the input axes and registers the scenes, then hands each line of standard
 * input to a Runner until the engine quits or input ends. Runner advances the engine frame by
 * frame and prints the screen after "---" whenever it differs from the last one printed. Most
 * commands queue input (keys, clicks, hovers, typed text, slider values) and then run the frames
 * that take it in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start of the game. It does the engine player's part: it registers the stand-in scenes,
/// loads scene 0, runs the frame loop, reads typed commands from standard input and prints the
/// screen each time it changes.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		var options = new Dictionary<string, string>();
		for (int i = 0; i < args.Length; i++)
			if (args[i].StartsWith("--")) options[args[i].Substring(2)] = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : "";
		if (options.TryGetValue("data", out var data)) EngineHost.DataPath = Path.GetFullPath(data);
		Directory.CreateDirectory(EngineHost.DataPath);
		options.TryGetValue("server", out EngineHost.ServerUrl);
		LoadInputSettings(Path.Combine(AppContext.BaseDirectory, "InputSettings.txt"));
		Scenes.Register(options);
		var runner = new Runner(Console.Out);
		runner.Start();
		string line;
		while (!EngineHost.Quitted && (line = Console.ReadLine()) != null)
			runner.Run(line);
		return 0;
	}

	/// <summary>Reads "name = positive keys | negative keys" lines into the engine's input settings.</summary>
	static void LoadInputSettings(string path)
	{
		// Skips lines without '=' and lines whose first non-blank character is '#', so "Horizontal
		// = right | left" makes right positive and left negative.
		foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('=') && !l.TrimStart().StartsWith("#")))
		{
			var parts = line.Split('=', 2);
			var sides = parts[1].Split('|');
			string[] Keys(string s) => s.Split(',').Select(k => k.Trim()).Where(k => k.Length > 0).ToArray();
			Input.DefineAxis(parts[0].Trim(), Keys(sides[0]), sides.Length > 1 ? Keys(sides[1]) : new string[0]);
		}
	}
}

/// <summary>Runs the typed commands, one a line, and prints the screen after each frame that changed it.</summary>
public class Runner
{
	readonly TextWriter output;
	List<string> printed = new List<string>();

	public Runner(TextWriter output)
	{
		this.output = output;
		EngineHost.Out = output;
	}

	public void Start()
	{
		EngineHost.Start();
		// One frame right after start gets the first screen printed before any command runs.
		Frames(1);
	}

	void Frames(int count)
	{
		for (int i = 0; i < count && !EngineHost.Quitted; i++)
		{
			EngineHost.Frame();
			if (!GUI.Screen.SequenceEqual(printed)) Show();
		}
	}

	void Show()
	{
		// Keeps a copy, so a later change to the live screen is seen as a difference.
		printed = GUI.Screen.ToList();
		output.WriteLine("---");
		foreach (var l in printed) output.WriteLine(l);
	}

	public void Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		var parts = line.Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "wait":
				// Converts seconds into a count of frames by dividing by the frame time and
				// rounding.
				Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / EngineHost.FrameTime));
				break;
			case "key":
				Input.QueueKey(arg, true);
				Input.QueueKey(arg, false);
				Frames(2);
				break;
			case "down":
				// Queues input but runs no frame, so the press takes effect on the next command
				// that runs frames.
				Input.QueueKey(arg, true);
				break;
			case "up":
				Input.QueueKey(arg, false);
				break;
			case "mouse":
				Input.QueueKey("mouse 0", true);
				Input.QueueKey("mouse 0", false);
				Frames(2);
				break;
			case "click":
				GUI.QueueClick(arg);
				Frames(1);
				// A click still pending after its frame found no control, so it is cleared and
				// will not land on a later screen.
				if (GUI.ClickPending) { GUI.QueueClick(null); output.WriteLine("no control: " + arg); }
				break;
			case "hover":
				GUI.SetHover(arg.Length > 0 ? arg : null);
				Frames(1);
				break;
			case "type":
			case "slide":
				var np = arg.Split(' ', 2);
				// The first word is the control index; typed text may hold spaces, but a slide
				// must have a value.
				if (parts[0] == "type") GUI.QueueType(int.Parse(np[0]), np.Length > 1 ? np[1] : "");
				else GUI.QueueSlide(int.Parse(np[0]), float.Parse(np[1], CultureInfo.InvariantCulture));
				Frames(1);
				break;
			case "quit":
				EngineHost.RequestQuit();
				Frames(1);
				break;
			case "show":
				Show();
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
	}
}
