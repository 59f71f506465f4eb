/*
 * Checks the debug keys, which act only when --debug is given and the left command and shift keys
 * are held.
 */
using System.Linq;
using Xunit;

public class DebugTests
{
	/// <summary>
	/// Both modifiers stay down for every key sent after them in these scripts.
	/// </summary>
	const string Held = Run.ToMainMenu + "\ndown left cmd\ndown left shift";

	[Fact]
	public void TheFpsKeyTurnsTheDisplayOnAndOff()
	{
		var run = new Run();
		run.Play(Held + "\nkey f\nwait 1", "--debug");
		Assert.Contains(run.Screens.Last(), l => l.StartsWith("text: FPS:"));
		run.Play(Held + "\nkey f\nwait 1\nkey f\nwait 1", "--debug");
		Assert.Contains("text: FPS:", run.Output);
		Assert.DoesNotContain(run.Screens.Last(), l => l.StartsWith("text: FPS:"));
		// Without the held modifiers, f shows no FPS text even in debug mode.
		Assert.DoesNotContain("text: FPS", run.Play(Run.ToMainMenu + "\nkey f\nwait 1", "--debug"));
	}

	[Fact]
	public void TheSceneKeyStepsToTheNextSceneState()
	{
		var run = new Run();
		run.Play(Held + "\nkey e\nwait 6", "--debug");
		Assert.Contains("label: Warming Up - A", run.Screens.Last());
	}
}
