/*
 * Plays levels of path 0 with scripted key holds. It reads the printed labels, texts and sound
 * lines to check safety cubes, an exit condition with its bonus time, and a sticky pad.
 */
using System;
using System.Linq;
using Xunit;

public class PadTests
{
	[Fact]
	public void ASafetyCubeStandsClearOfTheRunAndCatchesThreeFallsThenIsGone()
	{
		var run = new Run();
		run.Play(Run.ToLevel(4) + "\ndown space\nwait 12\nup space\nwait 1");
		Assert.DoesNotContain("label: Safety Cube Weakened!", run.Output);
		var success = run.LastScreenWith("window: Success! - Warming Up - D").ToList();
		// The line after the One label holds the level's count, padded with spaces, here 4.
		Assert.Equal("label:    4", success[success.IndexOf("label: " + Run.One) + 1]);

		// Move Forward held, and right as well, through the falls: each fall the cube catches is followed by its own use as the ball lands on it.
		run = new Run();
		var lines = run.Play(Run.ToLevel(4) + "\ndown space\nwait 1\ndown right\nwait 14\nup right\nup space\nwait 3").Split('\n');
		Func<string, bool> isCubeText = l => l.StartsWith("label: Safety Cube") || l.StartsWith("label: Last use!");
		var uses = new[] { "label: Safety Cube Created!", "label: Safety Cube Weakened! 2 more uses available!",
			"label: Safety Cube Weakened Further! 1 more use remaining!", "label: Last use! Safety Cube Destroyed!" };
		var shown = lines.Where(isCubeText).ToList();
		// A label stays on several printed screens. Collapsing the repeats leaves each cube
		// message once, in the order created, weakened, weakened further, destroyed.
		Assert.Equal(uses, shown.Where((l, i) => i == 0 || shown[i - 1] != l));
		var falls = lines.Select((l, i) => (l, i)).Where(f => f.l == "play: falling").Select(f => f.i).Append(lines.Length).ToList();
		for (int fall = 0; fall < 3; fall++)
			Assert.Contains(uses[fall + 1], lines[falls[fall]..falls[fall + 1]]);
		// From falls[3], which is the fourth fall or the end mark, any cube text must be the
		// destroyed message.
		Assert.All(lines.Skip(falls[3]).Where(isCubeText), l => Assert.Equal(uses[3], l));
	}

	[Fact]
	public void MeetingTheExitConditionOpensTheExitAndABonusTime()
	{
		var run = new Run();
		run.Play(Run.ToLevel(2) + "\ndown space\nwait 12\nup space\nwait 1");
		// x0/1 is the exit counter before its condition is met.
		Assert.Contains("text: x0/1", run.Output);
		Assert.Contains("label: Bonus Time: 10.00", run.Output);
		var success = run.LastScreenWith("window: Success! - Warming Up - B").ToList();
		// The line after the Bonus Bouncy label holds the bonus count, 2.
		Assert.Equal("label:    2", success[success.IndexOf("label: Bonus Bouncy") + 1]);
		Assert.Contains("label: 6 " + Run.Many + " !", success);
	}

	[Fact]
	public void TheExitStaysShutUntilItsConditionIsMet()
	{
		var run = new Run();
		// Rolled onto the near edge of the exit stage, the ball meets the force field over it.
		run.Play(Run.ToLevel(2) + "\ndown space\nwait 3.7\nup space\nwait 1.5\ndown space\nwait 8");
		Assert.Contains("play: stuck", run.Output);
		Assert.DoesNotContain("window: Success!", run.Output);
	}

	[Fact]
	public void AStickyPadHoldsThePlayerThenLetsItGo()
	{
		var run = new Run();
		run.Play(Run.ToLevel(3) + "\ndown space\nwait 12\nup space\nwait 1");
		// Distinct keeps each line's first appearance, so the list gives the order in which the
		// three events first happened.
		var events = run.Output.Split('\n').Where(l => l == "text: Oooh Sticky!" || l == "play: stuckReverse" || l == "play: exitLevel2").Distinct().ToList();
		Assert.Equal(new[] { "text: Oooh Sticky!", "play: stuckReverse", "play: exitLevel2" }, events);
	}
}
