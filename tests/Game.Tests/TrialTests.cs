/*
 * Checks trial behaviour: the demo screen with its links and unlock form, and quitting during or
 * after the trial with the demo time saved to the prefs. It also checks that a stored licence
 * whose hash does not match starts as a trial.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TrialTests
{
	[Fact]
	public void PlayInTrialOpensTheDemoScreen()
	{
		var run = new Run();
		var output = run.Play(Run.ToMainMenu + "\nclick Press To Begin\nwait 0.5\nclick Unlock Game\nclick More Info\nclick Activate\nwait 0.5\nclick Back\nwait 0.5\nclick Later\nwait 0.5");
		var demo = run.LastScreenWith("label: Demo time remaining: ");
		Assert.Contains(demo, l => l.StartsWith("label: Demo time remaining: 59:59."));
		Assert.Contains("label:  - More Levels!", demo);
		Assert.Contains("open: http://www.studio.example/mbb/index.html#BuyNow", output);
		Assert.Contains("open: http://www.gamestudio.example/mbb", output);
		Assert.NotNull(run.LastScreenWith("field 1: example: user@domain.com"));
		Assert.Contains("button: Nervous", run.Screens.Last());
	}

	[Fact]
	public void QuitInTrialOrAfterItShowsTheDemoScreenAndItsQuitEndsAfterSavingTheTime()
	{
		var run = new Run();
		// A still running? line is sent after Quit. No unknown command in the output shows that
		// the process had ended before reading it.
		var output = run.Play("wait 2\nquit\nwait 0.5\nclick Quit\nwait 1\nstill running?");
		Assert.Contains("button: Quit", run.Screens.Last());
		Assert.Contains(run.Screens.Last(), l => l.StartsWith("window: ") && l.EndsWith(" - Demo"));
		Assert.DoesNotContain("unknown command", output);
		// Parsed with the invariant culture so that a dot decimal reads the same in any locale.
		float DemoTime() => float.Parse(Regex.Match(run.Prefs, "mbb1PrefDemoTimeOverall\tfloat\t(.*)").Groups[1].Value, CultureInfo.InvariantCulture);
		// This covers the two seconds waited before quitting.
		Assert.InRange(DemoTime(), 2, 3);
		Assert.Contains("mbb1PrefUpTimeOverall", run.Prefs);
		Assert.Contains("mbb1PrefBounceCountOverall\tint\t0", run.Prefs);

		// With this demo time, the launch shows the expired message and plays no roll.
		run.Pref("mbb1PrefDemoTimeOverall", "float", "216001");
		output = run.Play("wait 10\nclick Quit\nwait 1\nstill running?");
		Assert.Contains("label: Demo time expired! Have you enjoyed playing?", output);
		Assert.DoesNotContain("play: roll", output);
		Assert.DoesNotContain("unknown command", output);
		// 216001 plus the ten seconds waited gives about 216011.
		Assert.InRange(DemoTime(), 216010, 216012);
	}

	[Fact]
	public void AStoredLicenceWithoutItsHashStartsAsTrial()
	{
		var run = new Run().Pref("mbb1PrefLicense", "int", "1").Pref("mbb1PrefUserEmail", "string", "me@home.net")
			.Pref("mbb1PrefUserRegCode", "string", "MBB1-0000").Pref("mbb1PrefUserRegHash", "string", "made up");
		run.Play(Run.ToMainMenu);
		Assert.Contains(".: l. Demo :.", run.LastScreenWith("label: .: v."));
		// The launch writes the licence pref back as 0.
		Assert.Contains("mbb1PrefLicense\tint\t0", run.Prefs);
	}
}
