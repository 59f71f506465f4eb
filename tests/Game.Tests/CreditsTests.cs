/*
 * Opens the credits in German from the main menu twice, leaving once by the back button and once
 * by Return. It checks the labels shown and the order in which the screens were visited.
 */
using System.Linq;
using Xunit;

public class CreditsTests
{
	[Fact]
	public void CreditsShowEveryTitleAndNameAndBackAndReturnLeadToTheMenu()
	{
		// Language pref 2 makes the menus German, which is why the clicks use German button names.
		var run = new Run().Pref("mbb1PrefLang", "int", "2");
		run.Play(Run.ToMainMenu + "\nclick Mitwirkende\nwait 1\nclick Zurück\nwait 1\nclick Mitwirkende\nwait 1\nkey Return\nwait 1");
		var credits = run.LastScreenWith("window: Mitwirkende").ToList();
		Assert.Contains("label: Ohne, wer dieses Spiel nicht bestehen würde...", credits);
		Assert.Contains("label: Graphisches Design:", credits);
		Assert.Contains("label: PopCap Games", credits);
		// The test asserts the exact number of label lines on the last credits screen: 45 in all.
		Assert.Equal(1 + 16 + 28, credits.Count(l => l.StartsWith("label: ")));
		var screens = run.Screens.Select(s => s.Contains("window: Mitwirkende") ? "credits" : s.Contains("button: Beenden") ? "menu" : null).Where(s => s != null);
		Assert.Equal(new[] { "menu", "credits", "menu", "credits", "menu" }, screens.Collapsed());
	}
}

/// <summary>
/// Keeps an item only when it differs from the one before it, so menu, menu, credits, menu becomes
/// menu, credits, menu; each visit then counts once however many screens it printed.
/// </summary>
static class SequenceExtensions
{
	/// <summary>The sequence with runs of equal items collapsed into one.</summary>
	public static string[] Collapsed(this System.Collections.Generic.IEnumerable<string> items) =>
		items.Where((s, i) => i == 0 || s != items.ElementAt(i - 1)).ToArray();
}
