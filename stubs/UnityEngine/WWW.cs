// Stand-in for the Unity engine: WWW does a real HTTP GET (or reads a file:// URL). The setting
// GAME_HOSTS ("host=http://127.0.0.1:port;other=...", where "*" stands for any host) points
// requests for a host at another address, such as a loopback replacement server. Unset, every
// request goes to http://127.0.0.1:5081, where the more-games replacement listens: nothing leaves
// this machine.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> request;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				request = Task.FromException<byte[]>(new ArgumentException("Invalid URL " + url));
			else if (uri.IsFile)
				// As on the device, extra slashes after "file://" still name a local path.
				request = Task.Run(() => File.ReadAllBytes("/" + Uri.UnescapeDataString(url.Substring(7)).TrimStart('/')));
			else
				request = client.GetByteArrayAsync(Redirect(uri));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		static Uri Redirect(Uri uri)
		{
			string setting = Environment.GetEnvironmentVariable("GAME_HOSTS");
			if (string.IsNullOrEmpty(setting)) setting = "*=http://127.0.0.1:5081";
			foreach (string entry in setting.Split(';'))
			{
				string[] pair = entry.Split(new[] { '=' }, 2);
				if (pair.Length == 2 && (pair[0].Trim() == "*" || string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)))
					return new Uri(new Uri(pair[1].Trim()), uri.PathAndQuery);
			}
			return uri;
		}

		// Simulated time runs faster than the network: a request is waited for, so that it takes
		// no time in the game.
		public bool isDone { get { Settle(); return true; } }
		public override bool keepWaiting { get { return !isDone; } }

		void Settle()
		{
			try { request.Wait(TimeSpan.FromSeconds(15)); } catch (Exception) { }
		}

		public string error
		{
			get
			{
				Settle();
				if (!request.IsCompleted) return "Request timed out";
				if (request.IsFaulted) return request.Exception.GetBaseException().Message;
				return request.IsCanceled ? "Request timed out" : null;
			}
		}

		public byte[] bytes { get { return error == null ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(bytes) { name = url }; } }

		public void Dispose() { }
	}
}
