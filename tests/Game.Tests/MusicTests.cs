using System.Linq;
using Xunit;

public class MusicTests
{
	/// <summary>Path 0's levels 6 and 7, marked as reached so that the path select opens them.</summary>
	static Run Reached()
	{
		var run = new Run();
		var scores = new ScoreDataSerializer();
		scores.highScores0[5] = scores.highScores0[6] = -1;
		run.Scores = scores;
		return run;
	}


	[Fact]
	public void APreloadedTrackPlaysAtOnceStopsAtVolumeZeroAndComesBack()
	{
		var run = Reached();
		var output = run.Play(Run.ToLevel(6) + "\nkey p\nwait 0.5\nclick Options\nwait 0.5\nslide 2 0\nclick Back\nwait 0.5\nkey p\nwait 2\n" +
			"show\nkey p\nwait 0.5\nclick Options\nwait 0.5\nslide 2 0.6\nclick Back\nwait 0.5\nkey p\nwait 1");
		var lines = output.Split('\n').ToList();
		Assert.Contains("label: Playing: 'mbb_theme'", lines);
		int muted = lines.IndexOf("slider 2: 0.00");
		Assert.DoesNotContain("label: Playing: 'mbb_theme'", lines.Skip(muted).TakeWhile(l => l != "slider 2: 0.60"));
		Assert.Equal(2, lines.Count(l => l == "play: mbb_theme"));
		Assert.True(lines.LastIndexOf("play: mbb_theme") > lines.IndexOf("slider 2: 0.60"));
	}

	[Fact]
	public void AStreamedTrackShowsItsDownloadThenPlays()
	{
		using var server = new Server();
		var run = Reached();
		var output = run.Play(Run.ToLevel(7), "--server", server.Url);
		var lines = output.Split('\n').ToList();
		int downloading = lines.IndexOf("label: Track 'mbb track 2' downloading: 20.00%");
		Assert.True(downloading >= 0);
		Assert.True(lines.IndexOf("play: mbb track 2") > downloading);
		Assert.True(lines.IndexOf("label: Playing: 'mbb track 2'") > downloading);
	}
}
