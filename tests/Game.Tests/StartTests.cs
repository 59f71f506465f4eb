/*
 * Launches the game from a fresh data folder. It checks the first-launch language choice, the
 * splash sounds and both ways of leaving the splash, and the main menu's contents once the intro
 * is skipped.
 */
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchPicksTheLanguageAndTheNextOpensInIt()
	{
		var run = new Run(languageChosen: false);
		// Without the lang-select pref, the first screen offers language icons. icon_fr sets
		// language 1, and the menu's quit button then reads Exiter.
		var first = run.Play("wait 0.5\nclick icon_fr\n" + Run.ToMainMenu);
		Assert.Contains("button: icon_fr", first);
		Assert.Contains("mbb1PrefShowLangSelect\tint\t0", run.Prefs);
		Assert.Contains("mbb1PrefLang\tint\t1", run.Prefs);
		Assert.Contains("button: Exiter", run.LastScreenWith("label: .: v."));

		// The second launch in the same folder skips the icons and goes straight to the splash.
		var second = run.Play("wait 1");
		Assert.DoesNotContain("icon_fr", second);
		Assert.Contains("play: splashIntro", second);
	}

	[Fact]
	public void SplashStopsTheBallAtTheWallThenMovesOnByItselfOrOnReturn()
	{
		var run = new Run();
		var alone = run.Play("wait 17");
		var sounds = alone.Split('\n').Where(l => l.StartsWith("play: ")).ToList();
		Assert.True(sounds.IndexOf("play: roll") < sounds.IndexOf("play: tinkA"));
		Assert.True(sounds.IndexOf("play: tinkA") < sounds.LastIndexOf("play: popA"));
		Assert.Contains("play: doWhistle", sounds);

		// Fourteen seconds alone is too early for the whistle, while Return at ten brings it
		// within the next five.
		Assert.DoesNotContain("play: doWhistle", run.Play("wait 14"));
		Assert.Contains("play: doWhistle", run.Play("wait 10\nkey Return\nwait 5"));
	}

	[Fact]
	public void MainMenuShowsAfterTheIntroIsSkipped()
	{
		var run = new Run().Best(12);
		// Sixteen seconds without input does not reach the main menu.
		Assert.DoesNotContain("button: Press To Begin", run.Play("wait 16"));
		run.Play(Run.ToMainMenu);
		var menu = run.LastScreenWith("label: .: v.");
		Assert.Contains(menu, l => l.StartsWith(".: t. 59."));
		Assert.Contains("label: 12 " + Run.Many + " !!", menu);
		foreach (var control in new[] { "button: Press To Begin", "toggle: [ ] Options", "toggle: [ ] Credits", "button: Scores", "button: Unlock Game", "button: Quit" })
			Assert.Contains(control, menu);
	}
}
