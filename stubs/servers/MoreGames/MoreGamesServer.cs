// Small working replacement for the more-games list server: serves the list files of its data
// folder (more_<market>.txt for the lite build, more_pro_<market>.txt for the full one, one game a
// line as icon;title;description;url) over HTTP on loopback.
// Run: dotnet run --project stubs/servers/MoreGames -- 5081
// (the game's default address; GAME_HOSTS="*=http://127.0.0.1:PORT" for another port). Ctrl+C stops it.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public static class MoreGamesServer
{
	public static HttpListener Start(int port, string folder)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(() => Serve(listener, folder));
		return listener;
	}

	static async Task Serve(HttpListener listener, string folder)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
			if (File.Exists(file))
			{
				byte[] body = File.ReadAllBytes(file);
				context.Response.ContentType = "text/plain";
				context.Response.OutputStream.Write(body, 0, body.Length);
			}
			else
				context.Response.StatusCode = 404;
			context.Response.Close();
		}
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5081;
		Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
		Console.WriteLine("More-games list on http://127.0.0.1:" + port + "/");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
