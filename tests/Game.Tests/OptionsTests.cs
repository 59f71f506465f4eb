/*
 * Drives the options window from the main menu. It checks that a language choice changes the
 * texts, and that a volume and a quality choice carry over into a second launch in the same data
 * folder.
 */
using Xunit;

public class OptionsTests
{
	const string ToOptions = Run.ToMainMenu + "\nclick Options\nwait 1";

	[Fact]
	public void ChoosingSpanishShowsTheTextsInSpanish()
	{
		var run = new Run();
		run.Play(ToOptions + "\nclick Español\nwait 0.2\nclick Atrás\nwait 1");
		// Atrás leads back to the main menu, whose quit button now reads Salir.
		Assert.Contains("toggle: [x] Español", run.LastScreenWith("window: Opciones"));
		Assert.Contains("button: Salir", run.Screens[run.Screens.Length - 1]);
	}

	[Fact]
	public void AVolumeAndTheQualityLevelAreKeptForTheNextLaunch()
	{
		var run = new Run();
		run.Play(ToOptions + "\nslide 1 0.2\nclick Fastest\nwait 0.2\nkey Escape\nwait 1");
		Assert.Contains("button: Press To Begin", run.Screens[run.Screens.Length - 1]);
		// Escape returns to the main menu with the quality pref already written; Fastest is stored
		// as 0.
		Assert.Contains("mbb1PrefGraphics\tint\t0", run.Prefs);
		run.Play(ToOptions);
		var options = run.LastScreenWith("window: Options");
		Assert.Contains("slider 1: 0.20", options);
		Assert.Contains("toggle: [x] Fastest", options);
		Assert.Contains("toggle: [ ] Fantastic", options);
	}
}
