/*
 * Plays levels of path 0 to the end and checks the success screen, the score file and the menu
 * total. It also checks the order and counts of pad texts, high score keeping, and the trial's
 * end-of-path demo screen. ScoreMgr's score and multiplier are tested directly.
 */
using System.Linq;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// The distinct text lines in order of first appearance, since the same text is printed on many
	/// screens.
	/// </summary>
	static string[] Texts(Run run) => run.Output.Split('\n').Where(l => l.StartsWith("text: ")).Distinct().ToArray();

	[Fact]
	public void PlayingALevelScoresItAndMovesOn()
	{
		var run = new Run();
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 10\nup space\nwait 9");
		var success = run.LastScreenWith("window: Success! - Warming Up - A").ToList();
		// The line after the One label is the level's count, 4. The grand total below matches it,
		// since no other level has been scored.
		Assert.Equal("label:    4", success[success.IndexOf("label: " + Run.One) + 1]);
		Assert.Contains("label: 4 " + Run.Many + " !", success);
		Assert.Equal("label: 4 " + Run.Many + " !!", success[success.IndexOf("label: a Grand Total of") + 1]);
		Assert.Contains("label: New High Score!", success);
		Assert.Contains("label: Warming Up - B", run.Screens.Last());
		Assert.Equal(4, run.Scores.highScores0[0]);

		// Quitting ends the first launch, so the next launch must read the totals saved in the
		// data folder.
		run.Play("quit\nwait 0.5\nclick Quit");
		run.Play(Run.ToMainMenu);
		Assert.Contains("label: 4 " + Run.Many + " !!", run.LastScreenWith("label: .: v."));
	}

	[Fact]
	public void AReplayAfterQuitToMenuCountsFromZero()
	{
		var run = new Run();
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 7\nup space\nkey p\nwait 0.5\nclick Quit to Menu\nwait 3" +
			Run.ToLevel(1, fromMainMenu: true) + "\ndown space\nwait 10\nup space\nwait 1");
		// The first attempt reached x2 before quitting, yet the replay still scores 4, not 6.
		Assert.Contains("text: x2", run.Output);
		var success = run.LastScreenWith("window: Success! - Warming Up - A").ToList();
		Assert.Equal("label:    4", success[success.IndexOf("label: " + Run.One) + 1]);
		Assert.Equal(4, run.Scores.highScores0[0]);
	}

	[Fact]
	public void NewPadsGrowTheBallAndTheFloorShrinksIt()
	{
		var run = new Run();
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 2\nup space\nwait 3");
		var texts = Texts(run).ToList();
		Assert.True(texts.IndexOf("text: Growing!") < texts.IndexOf("text: Bouncy!"));
		Assert.True(texts.IndexOf("text: Bouncy!") < texts.IndexOf("text: Shrinking!"));
		Assert.DoesNotContain("text: x2", texts);
	}

	[Fact]
	public void RedPadsCountTwoAndGreenPadsOne()
	{
		var run = new Run();
		// Turned around after the last pad, the ball falls back on the pads it has counted.
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 7.6\nkey down\nwait 3");
		var counts = Texts(run).Where(t => t.StartsWith("text: x")).ToList();
		// Red, red, then green: the count goes from x0 to x2 to x4 to x5.
		Assert.Equal(new[] { "text: x0", "text: x2", "text: x4", "text: x5" }, counts.Take(4));
	}

	[Fact]
	public void ALowerScoreKeepsTheHighScore()
	{
		var run = new Run();
		var best = new ScoreDataSerializer();
		best.highScores0[0] = 10;
		run.Scores = best;
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 10\nup space\nwait 1");
		// The stored 10 stays the high score and no New High Score label appears.
		Assert.DoesNotContain("label: New High Score!", run.LastScreenWith("window: Success!"));
		Assert.Equal(10, run.Scores.highScores0[0]);
	}

	[Fact]
	public void TheEndOfThePathPausesOnTheDemoScreenInTrial()
	{
		var run = new Run();
		// Space held for 140 seconds carries play on until the Granny Apple level is passed.
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 140");
		Assert.NotNull(run.LastScreenWith("window: Success! - Granny Apple"));
		Assert.Contains(run.Screens.Last(), l => l.StartsWith("window: ") && l.EndsWith(" - Demo"));
		Assert.Contains("button: Later", run.Screens.Last());
	}

	[Fact]
	public void TheLevelScoreIsTheBouncesTimesTheConsecutiveMultiplier()
	{
		var score = new ScoreMgr();
		score.SetMaxBounceCountSession(2);
		score.SetMaxBounceCountSession(1);
		score.SetMaxBounceCountSession(3);
		score.SetBonusBounceCountSession(2);
		// 5 matches the highest of the three counts, 3, plus the bonus 2.
		Assert.Equal(5, score.GetLevelSessionScore());
		score.SetConsecutiveMaxBounceCountSession(10);
		score.SetConsecutiveMaxBounceCountSession(4);
		Assert.Equal(2, score.GetConsecutiveMultiplier());
		// With a multiplier of 2, the score doubles from 5 to 10.
		Assert.Equal(10, score.GetLevelSessionScore());
		score.SetConsecutiveMaxBounceCountSession(30);
		// A consecutive count of 30 gives a multiplier of 5; the later -10 gives 1.
		Assert.Equal(5, score.GetConsecutiveMultiplier());
		score.SetConsecutiveMaxBounceCountSession(-10);
		Assert.Equal(1, score.GetConsecutiveMultiplier());
	}
}
