/*
 * Pauses a level of path 0 with the p key. It checks the pause window, that the level barely moves
 * while paused, that an immediate resume leaves the level able to finish, and that Quit to Menu
 * returns to the main menu.
 */
using System.Linq;
using Xunit;

public class PauseTests
{
	[Fact]
	public void PauseStopsTheLevelAndResumeBringsItBack()
	{
		var run = new Run();
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 1\nkey p\nwait 2\nshow\nclick Resume Game\nwait 1\nkey p\nwait 1\nkey p\nwait 1");
		// Each screen is joined into one string so that it can be searched for a substring.
		var screens = run.Screens.Select(s => string.Join("\n", s)).ToList();
		int paused = screens.FindIndex(s => s.Contains("window: Pause - Demo"));
		Assert.Contains("button: Quit to Menu", screens[paused]);
		Assert.Contains("label: Session Play Time", screens[paused]);
		// The search starts at the pause screen, so the HUD printed before pausing is not counted.
		int resumed = screens.FindIndex(paused, s => s.Contains("label: Warming Up - A"));
		Assert.True(resumed > paused);
		// Time almost stops: in the two seconds of pause the ball does not reach the second pad.
		Assert.DoesNotContain(screens.Take(resumed), s => s.Contains("text: Bouncy!"));
		Assert.Contains("label: Warming Up - A", screens.Last());
	}

	[Fact]
	public void APauseResumedAtOnceLeavesTheLevelRunning()
	{
		var run = new Run();
		run.Play(Run.ToLevel(1) + "\ndown space\nwait 1\nkey p\nwait 0.1\nkey p\nwait 12\nup space\nwait 3");
		Assert.NotNull(run.LastScreenWith("window: Success! - Warming Up - A"));
	}

	[Fact]
	public void QuitToMenuLeavesTheLevel()
	{
		var run = new Run();
		run.Play(Run.ToLevel(1) + "\nkey p\nwait 1\nclick Quit to Menu\nwait 4");
		Assert.Contains("button: Press To Begin", run.Screens.Last());
		// With no x counter text on the last screen, the level HUD is gone.
		Assert.DoesNotContain(run.Screens.Last(), l => l.StartsWith("text: x"));
	}
}
