// Stand-in for Unity's engine WWW: file paths and file:// URLs are read from disk at once; http(s)
// URLs go through DeviceSettings.MapUrl and a real HTTP GET on a background task. So that runs repeat,
// the next frame waits for the answer: a request is done by the frame after the one that made it.
// The phone has no Internet: a URL that does not lead to this machine (127.0.0.1, localhost) after the
// map fails at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<Task> pending = new List<Task>();
		volatile bool done;
		string body;
		string failure;

		public WWW(string url)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				string mapped = DeviceSettings.MapUrl(url);
				Uri uri;
				if (!Uri.TryCreate(mapped, UriKind.Absolute, out uri) || !uri.IsLoopback)
				{
					failure = "Cannot resolve destination host";
					done = true;
					return;
				}
				lock (pending) pending.Add(Task.Run(() => Fetch(mapped)));
				return;
			}
			try
			{
				string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
				body = File.ReadAllText(path);
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		async Task Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		// Called at the start of a frame.
		internal static void WaitForPending()
		{
			Task[] tasks;
			lock (pending)
			{
				tasks = pending.ToArray();
				pending.Clear();
			}
			Task.WaitAll(tasks);
		}

		public bool isDone { get { return done; } }

		public string text { get { return done ? body ?? "" : ""; } }

		// Null on success.
		public string error { get { return done ? failure : null; } }

		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
