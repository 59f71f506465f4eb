/*
 * Plays two web-player launches on one Run and checks that the language and slider choices from
 * the first launch survive into the second.
 */
using Xunit;

public class WebTests
{
	[Fact]
	public void APrefSetInTheWebPlayerIsReadBackOnTheNextLaunch()
	{
		var run = new Run(languageChosen: false);
		run.Play(Run.ToMainMenu + "\nclick Unlock Game\nclick Options\nwait 1\nclick Español\nslide 2 0.3\nwait 0.5\nclick Atrás", "--platform", "OSXWebPlayer");
		Assert.Contains("eval: window.open('http://www.studio.example/mbb/index.html#BuyNow', '_parent')", run.Output);
		// The menu label is Opciones here because the Spanish choice persisted.
		run.Play(Run.ToMainMenu + "\nclick Opciones\nwait 1", "--platform", "OSXWebPlayer");
		var options = run.LastScreenWith("window: Opciones");
		Assert.Contains("toggle: [x] Español", options);
		Assert.Contains("slider 2: 0.30", options);
		// The language persisted, yet Prefs holds no such key.
		Assert.DoesNotContain("mbb1PrefLang", run.Prefs);
	}
}
