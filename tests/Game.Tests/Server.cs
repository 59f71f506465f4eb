using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>The stand-in web server, started on a free port of this machine for one test.</summary>
public sealed class Server : IDisposable
{
	readonly Process process;
	public readonly string Url;

	public Server(string version = "0.1.1")
	{
		Url = "http://127.0.0.1:" + FreePort();
		var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "GameServer.dll"), "--port", Url.Split(':')[2], "--version", version })
			info.ArgumentList.Add(a);
		process = Process.Start(info);
		process.StandardOutput.ReadLine();
	}

	/// <summary>A port on this machine that nothing listens to.</summary>
	public static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public void Dispose()
	{
		process.Kill();
		process.Dispose();
	}
}
