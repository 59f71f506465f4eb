// Stand-in for the game's web server, on 127.0.0.1 only. It answers the script names the game's
// NetMgr holds, under any base path: the licence check (which always refuses), the version check
// (the version the server was started with), adding a score and listing the top scores (kept in
// memory while it runs, best first). Any other path is a file from the files folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

public static class Program
{
	static readonly List<(string name, int score)> scores = new List<(string, int)>();

	public static void Main(string[] args)
	{
		var options = new Dictionary<string, string>();
		for (int i = 0; i + 1 < args.Length; i += 2) options[args[i].TrimStart('-')] = args[i + 1];
		string port = options.GetValueOrDefault("port", "8099");
		string version = options.GetValueOrDefault("version", "0.1.1");
		string files = Path.GetFullPath(options.GetValueOrDefault("files", Path.Combine(AppContext.BaseDirectory, "files")));
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
		while (true)
		{
			var context = listener.GetContext();
			try { Answer(context, version, files); }
			catch (Exception ex) { context.Response.StatusCode = 500; Console.WriteLine(ex.Message); }
			context.Response.Close();
		}
	}

	static void Answer(HttpListenerContext context, string version, string files)
	{
		var request = context.Request;
		var query = request.QueryString;
		string script = request.Url.AbsolutePath.Split('/').Last();
		string reply;
		Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);
		switch (script)
		{
			case "mbb1_VerifyRegCode.php":
				// No licence is ever found here.
				reply = "0";
				break;
			case "mbb1_VersionCheck.php":
				reply = version;
				break;
			case "mbb1_AddScore.php":
				string name = query["nickname"];
				if (string.IsNullOrEmpty(name) || !int.TryParse(query["score"], out int score) || (query["hash"] ?? "").Length != 32)
				{
					context.Response.StatusCode = 400;
					reply = "bad score";
				}
				else
				{
					lock (scores) scores.Add((name, score));
					reply = "";
				}
				break;
			case "mbb1_DisplayTopScores.php":
				lock (scores)
					reply = string.Concat(scores.OrderByDescending(s => s.score).Take(10).Select(s => s.name + "\t" + s.score + "\n"));
				break;
			default:
				SendFile(context, files);
				return;
		}
		var bytes = Encoding.UTF8.GetBytes(reply);
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
	}

	/// <summary>Serves the file whose path ends the request path, whatever base path comes before it.</summary>
	static void SendFile(HttpListenerContext context, string files)
	{
		var parts = HttpUtility.UrlDecode(context.Request.Url.AbsolutePath).Split('/', StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < parts.Length; i++)
		{
			var path = Path.GetFullPath(Path.Combine(files, Path.Combine(parts.Skip(i).ToArray())));
			if (!path.StartsWith(files) || !File.Exists(path)) continue;
			var bytes = File.ReadAllBytes(path);
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			return;
		}
		context.Response.StatusCode = 404;
	}
}
