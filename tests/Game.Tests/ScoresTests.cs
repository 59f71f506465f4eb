/*
 * Checks the scores window. The progress tab reads the score file. The online tab sends the best
 * total set by Best to the local test server, whose add-score script refuses a score with no
 * nickname.
 */
using System.Linq;
using Xunit;

public class ScoresTests
{
	const string ToOnlineTab = Run.ToMainMenu + "\nclick Scores\nwait 1\nclick Online\nwait 1";
	/// <summary>
	/// type 1 fills the nickname field, and show prints the screen right after the send.
	/// </summary>
	const string SendAsTester = "\ntype 1 Tester\nclick Send Scores\nwait 1\nshow";
	const string ToOnline = ToOnlineTab + SendAsTester;

	[Fact]
	public void TheProgressTabShowsTheScoreFile()
	{
		var run = new Run();
		var scores = new ScoreDataSerializer();
		scores.highScores0[2] = 9;
		run.Scores = scores;
		run.Play(Run.ToMainMenu + "\nclick Scores\nwait 1\nshow\nkey Return\nwait 1");
		var progress = run.LastScreenWith("toolbar: [Progress] | Online").ToList();
		Assert.Contains("label: Saving your scores is available in the non-demo version! Buy your copy today!", progress);
		int column = progress.IndexOf("label: Scores:");
		// The four lines after the Scores heading follow path 0's level order, so only the third
		// shows the stored 9.
		Assert.Equal(new[] { "label: 0", "label: 0", "label: 9", "label: 0" }, progress.Skip(column + 1).Take(4));
		Assert.Contains("button: Press To Begin", run.Screens.Last());
	}

	[Fact]
	public void ASentScoreIsListedAndNotSentTwice()
	{
		using var server = new Server();
		var run = new Run().Best(7);
		// Sent first with no nickname, the score is refused; with one, the next send goes through.
		run.Play(ToOnlineTab + "\ntype 1\nclick Send Scores\nwait 6" + SendAsTester + "\nwait 15\nclick Send Scores\nwait 1", "--server", server.Url);
		Assert.Contains("label: An strange error has occurred. 5", run.Output);
		Assert.Contains("label: Your score has been sent! 5", run.Output);
		var list = run.LastScreenWith("label: Tester").ToList();
		// The listed score is the total written by Best(7).
		Assert.Equal("label: 7", list[list.IndexOf("label: Scores:") + 1]);
		// The third send, after the wait, finds the same score already sent.
		Assert.Contains("label: Your current score has already been registered... 5", run.Output);
		Assert.Contains("mbb1PrefUserNickname\tstring\tTester", run.Prefs);
	}

	[Fact]
	public void ASendWithNoServerDoesNotSayItWasSent()
	{
		var run = new Run().Best(7);
		// A free port has no listener, so every send fails to connect.
		var output = run.Play(ToOnline + "\nwait 6\nclick Send Scores\nwait 1", "--server", "http://127.0.0.1:" + Server.FreePort());
		Assert.DoesNotContain("Your score has been sent!", output);
		Assert.Contains("label: An strange error has occurred. 5", output);
		// The score that did not reach the server is sent again, not taken as already registered.
		Assert.DoesNotContain("already been registered", output);
	}
}
