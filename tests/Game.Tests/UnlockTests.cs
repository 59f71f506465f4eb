/*
 * Sends the unlock form from the demo screen and checks each reply. The local test server's
 * licence check refuses, a port with no listener fails to connect, and an example or empty field
 * is stopped before any send.
 */
using Xunit;

public class UnlockTests
{
	const string ToUnlock = Run.ToMainMenu + "\nclick Press To Begin\nwait 0.5\nclick Activate\nwait 0.5";
	/// <summary>
	/// show, then a six-second wait, lets the reply be printed after the Connecting label.
	/// </summary>
	const string SendLicence = ToUnlock + "\ntype 1 me@home.net\ntype 2 0000-1234-5678-9ABC\nclick Unlock\nwait 1\nshow\nwait 6";

	[Fact]
	public void TheServerRefusesTheLicenceAndTheGameStaysATrial()
	{
		using var server = new Server();
		var run = new Run();
		var output = run.Play(SendLicence, "--server", server.Url);
		Assert.Contains("label: Connecting...", output);
		// The server's licence script always answers 0, which the game shows as not found; the
		// typed fields stay filled.
		Assert.Contains("label: License info not found! Verify your license details and try again.", output);
		var last = run.Screens[run.Screens.Length - 1];
		Assert.Contains("field 1: me@home.net", last);
		Assert.Contains("field 2: 0000-1234-5678-9ABC", last);
		Assert.DoesNotContain("mbb1PrefLicense\tint\t1", run.Prefs);
	}

	[Fact]
	public void WithNoServerTheScreenSaysItCouldNotConnect()
	{
		var run = new Run();
		var output = run.Play(SendLicence, "--server", "http://127.0.0.1:" + Server.FreePort());
		Assert.Contains("label: Could not connect! Check your network status and try again.", output);
	}

	[Fact]
	public void AnExampleOrEmptyFieldIsNotSent()
	{
		var run = new Run();
		// Return on the untouched form, then an emptied field 1, are both tried. The port is free,
		// so showing neither Connecting nor Could not connect means nothing was sent.
		var output = run.Play(ToUnlock + "\nkey Return\nwait 1\ntype 1 \nclick Unlock\nwait 1", "--server", "http://127.0.0.1:" + Server.FreePort());
		Assert.Contains("label: Verify both your email & license code!", output);
		Assert.DoesNotContain("Connecting...", output);
		Assert.DoesNotContain("Could not connect!", output);
	}
}
