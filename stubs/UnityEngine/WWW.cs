// Stand-in for the Unity engine: WWW does a real HTTP GET (or reads a file:// URL). The setting
// GAME_HOSTS ("host=http://127.0.0.1:port;other=...") points requests for a host at another
// address, such as a loopback replacement server.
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
				request = Task.Run(() => File.ReadAllBytes(uri.LocalPath));
			else
				request = client.GetByteArrayAsync(Redirect(uri));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		static Uri Redirect(Uri uri)
		{
			string setting = Environment.GetEnvironmentVariable("GAME_HOSTS");
			if (string.IsNullOrEmpty(setting)) return uri;
			foreach (string entry in setting.Split(';'))
			{
				string[] pair = entry.Split(new[] { '=' }, 2);
				if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
					return new Uri(new Uri(pair[1].Trim()), uri.PathAndQuery);
			}
			return uri;
		}

		public bool isDone { get { return request.IsCompleted; } }
		public override bool keepWaiting { get { return !request.IsCompleted; } }

		public string error
		{
			get
			{
				if (!request.IsCompleted) return null;
				if (request.IsFaulted) return request.Exception.GetBaseException().Message;
				return request.IsCanceled ? "Request timed out" : null;
			}
		}

		public byte[] bytes { get { return isDone && error == null ? request.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(bytes) { name = url }; } }

		public void Dispose() { }
	}
}
