/*
 * Starts levels from the path select of path 0. It covers a normal start through the preview, a
 * level or daily button clicked twice, a daily pick stored earlier, and clicks on a locked path
 * and a locked level.
 */
using System.Linq;
using Xunit;

public class PathTests
{
	[Fact]
	public void FirstLevelOfPathZeroStartsFromThePathSelect()
	{
		var run = new Run();
		run.Play(Run.ToPathSelect + "\nclick Nervous\nwait 0.2\nhover 1\nwait 0.2\nclick 1\nwait 6");
		var preview = run.LastScreenWith("window: Nervous-Warming Up - A");
		Assert.Contains("label: .: Warming Up - A :.", preview);
		var hud = run.Screens.Last();
		Assert.Contains("label: Warming Up - A", hud);
		Assert.Contains("label: Use the Space key or your Mouse Button to move forward...", hud);
	}

	[Fact]
	public void ALevelButtonClickedTwiceStartsTheLevelOnce()
	{
		var run = new Run();
		var scores = new ScoreDataSerializer();
		// A stored score for the fifth level opens button 5, which stays shut with no scores, as
		// the last test shows.
		scores.highScores0[4] = 4;
		run.Scores = scores;
		foreach (var button in new[] { "5", "Daily Level!" })
		{
			var output = run.Play(Run.ToPathSelect + "\nclick Nervous\nwait 0.2\nclick " + button + "\nclick " + button + "\nwait 6");
			// Exactly one jumpB sound per run shows that the second click did not start the level
			// again.
			Assert.Single(output.Split('\n'), l => l == "play: jumpB");
		}
	}

	[Fact]
	public void ADailyLevelPickedInAnEarlierMonthIsPickedAgain()
	{
		var run = new Run().Pref("mbb1PrefDailyLevelDay", "int", "312359").Pref("mbb1PrefDailyLevelPath", "int", "0").Pref("mbb1PrefDailyLevel", "int", "0");
		var output = run.Play(Run.ToPathSelect + "\nclick Nervous\nwait 0.2\nclick Daily Level!\nwait 6");
		// The stored pick is replaced: Warming Up - A never shows, and the stored day line is
		// rewritten.
		Assert.DoesNotContain("Warming Up - A", output);
		Assert.DoesNotContain("mbb1PrefDailyLevelDay\tint\t312359", run.Prefs);
	}

	[Fact]
	public void LockedPathsAndLevelsDoNotStart()
	{
		var run = new Run();
		var output = run.Play(Run.ToPathSelect + "\nclick Curious\nclick Nervous\nwait 0.2\nclick 5\nwait 6");
		// With no scores, the clicks on Curious and 5 print no control, while the label 5 is still
		// on screen.
		Assert.Contains("no control: Curious", output);
		Assert.Contains("label: 5", run.Screens.Last());
		Assert.Contains("no control: 5", output);
		Assert.DoesNotContain("Warming Up", output);
	}
}
