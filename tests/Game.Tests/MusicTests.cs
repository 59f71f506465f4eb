/*
 * Follows the music through the printed play lines and Playing labels. A track already loaded
 * plays at once and follows the music volume slider. A streamed track shows its download after the
 * level before it has started its theme.
 */
using System.Linq;
using Xunit;

public class MusicTests
{
	[Fact]
	public void APreloadedTrackPlaysAtOnceStopsAtVolumeZeroAndComesBack()
	{
		var run = new Run();
		var output = run.Play(Run.ToLevel(1) + "\nkey p\nwait 0.5\nclick Options\nwait 0.5\nslide 2 0\nclick Back\nwait 0.5\nkey p\nwait 2\n" +
			"show\nkey p\nwait 0.5\nclick Options\nwait 0.5\nslide 2 0.7\nclick Back\nwait 0.5\nkey p\nwait 1");
		var lines = output.Split('\n').ToList();
		Assert.Contains("label: Playing: 'theme'", lines);
		// From the mute until the volume is set back to 0.70, no Playing label may appear.
		int muted = lines.IndexOf("slider 2: 0.00");
		Assert.DoesNotContain("label: Playing: 'theme'", lines.Skip(muted).TakeWhile(l => l != "slider 2: 0.70"));
		// There is one play at the level start and one more after the volume comes back, never one
		// while muted.
		Assert.Equal(2, lines.Count(l => l == "play: theme"));
		Assert.True(lines.LastIndexOf("play: theme") > lines.IndexOf("slider 2: 0.70"));
		Assert.DoesNotContain(lines, l => l.StartsWith("error: "));
	}

	[Fact]
	public void AStreamedTrackShowsItsDownloadThenPlaysAfterTheLevelBefore()
	{
		using var server = new Server();
		var run = new Run();
		// Path 0's levels 6 and 7, marked as reached so that the path select opens them.
		var scores = new ScoreDataSerializer();
		scores.highScores0[5] = scores.highScores0[6] = -1;
		run.Scores = scores;
		// --server gives the game the address of the local test server for this run.
		var output = run.Play(Run.ToLevel(6) + "\ndown space\nwait 30", "--server", server.Url);
		var lines = output.Split('\n').ToList();
		int theme = lines.IndexOf("play: theme");
		int downloading = lines.IndexOf("label: Track 'track 2' downloading: 20.00%");
		Assert.True(theme >= 0);
		Assert.True(downloading > theme);
		Assert.True(lines.IndexOf("play: track 2") > downloading);
		Assert.True(lines.LastIndexOf("label: Playing: 'track 2'") > downloading);
	}
}
