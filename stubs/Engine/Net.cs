// Stand-in for the engine's WWW and WWWForm (UnityEngine): real HTTP requests, made in the
// background and handed to the game after a fixed latency and at a fixed rate of bytes per frame,
// so that a run is repeatable whatever the speed of the machine. When the Launcher's --server setting is given, every request
// goes to that address, keeping its path and query, so no run reaches a host or fixed address that
// the code names.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW
	{
		/// <summary>Frames before the first bytes, and bytes handed to the game per frame after them.</summary>
		public const int LatencyFrames = 6, BytesPerFrame = 32 * 1024;
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(5) }) { Timeout = TimeSpan.FromSeconds(20) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly object gate = new object();
		readonly MemoryStream received = new MemoryStream();
		long expected = -1;
		volatile bool finished;
		string errorText;
		int shown, age;
		bool done;
		AudioClip clip;
		public readonly string url;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			lock (pending) pending.Add(this);
			Task.Run(() => Fetch(form));
		}

		/// <summary>The address the request really goes to.</summary>
		internal static string Target(string url)
		{
			if (string.IsNullOrEmpty(EngineHost.ServerUrl)) return url;
			string pathAndQuery = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.PathAndQuery : "/" + url.TrimStart('/');
			return EngineHost.ServerUrl.TrimEnd('/') + pathAndQuery;
		}

		async Task Fetch(WWWForm form)
		{
			var target = Target(url);
			try
			{
				using var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
				if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				expected = response.Content.Headers.ContentLength ?? -1;
				using var stream = await response.Content.ReadAsStreamAsync();
				var buffer = new byte[8192];
				int n;
				while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
					lock (gate) received.Write(buffer, 0, n);
			}
			catch (HttpRequestException ex) when (ex.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound)
			{
				errorText = "Couldn't resolve host '" + new Uri(target).Host + "'";
			}
			catch (Exception ex)
			{
				errorText = ex.InnerException?.Message ?? ex.Message;
			}
			finished = true;
		}

		/// <summary>At each frame, hands the game the next bytes of every request, waiting for them to arrive.</summary>
		internal static void UpdateAll()
		{
			List<WWW> list;
			lock (pending) list = new List<WWW>(pending);
			foreach (var w in list)
			{
				if (++w.age <= LatencyFrames) continue;
				var clock = Stopwatch.StartNew();
				while (!w.finished && w.Received < w.shown + BytesPerFrame && clock.Elapsed.TotalSeconds < 30) Thread.Sleep(1);
				w.shown = (int)Math.Min(w.Received, w.shown + BytesPerFrame);
				if (w.finished && w.shown == w.Received)
				{
					w.done = true;
					lock (pending) pending.Remove(w);
				}
			}
		}

		long Received { get { lock (gate) return received.Length; } }

		public bool isDone => done;
		public string error => done ? errorText : null;
		public float progress => done ? 1 : expected > 0 ? (float)shown / expected : 0;
		public string data { get { lock (gate) return done ? Encoding.UTF8.GetString(received.ToArray()) : string.Empty; } }

		/// <summary>A clip that is ready once part of it has arrived; its length is a placeholder.</summary>
		public AudioClip audioClip
		{
			get
			{
				if (clip == null)
				{
					clip = new AudioClip(Path.GetFileNameWithoutExtension(url), 60f);
					clip.ready = () => shown > 0;
				}
				return clip;
			}
		}

		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}
}
