// Small working replacements, on loopback, for the servers the game asks: the more-games lists
// (the data folder's more_<market>.txt for the lite build and more_pro_<market>.txt for the full
// one, a game a line as icon;title;description;url) and the geocoder
// (/maps/api/geocode/xml?address=..., answered from data/places.csv in the XML the game reads).
// Run: dotnet run --project stubs/servers/Loopback -- 5081
// (the game's default address; GAME_HOSTS="*=http://127.0.0.1:PORT" for another port). Ctrl+C stops it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading.Tasks;

public static class LoopbackServer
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
			string path = context.Request.Url.AbsolutePath;
			byte[] body = null;
			if (path.EndsWith("/geocode/xml"))
				body = Encoding.UTF8.GetBytes(Geocode(folder, context.Request.QueryString["address"] ?? ""));
			else if (File.Exists(Path.Combine(folder, Path.GetFileName(path))))
				body = File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(path)));
			if (body != null)
			{
				context.Response.ContentType = "text/plain";
				context.Response.OutputStream.Write(body, 0, body.Length);
			}
			else
				context.Response.StatusCode = 404;
			context.Response.Close();
		}
	}

	// The place list is name,formatted address,latitude,longitude; the name matches ignoring case.
	static string Geocode(string folder, string address)
	{
		string[] place = File.ReadAllLines(Path.Combine(folder, "places.csv")).Skip(1).Select(l => l.Split(','))
			.FirstOrDefault(p => p.Length >= 4 && string.Equals(p[0], address.Trim(), StringComparison.OrdinalIgnoreCase));
		if (place == null)
			return "<GeocodeResponse><status>ZERO_RESULTS</status></GeocodeResponse>";
		return "<GeocodeResponse><status>OK</status><result><formatted_address>" + SecurityElement.Escape(place[1]) +
			"</formatted_address><geometry><location><lat>" + place[2] + "</lat><lng>" + place[3] +
			"</lng></location></geometry></result></GeocodeResponse>";
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 5081;
		Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
		Console.WriteLine("Loopback servers on http://127.0.0.1:" + port + "/");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
