// Stand-in for the game's community server (the service behind GlobalVars.urlApi): shared levels,
// moderation and favourites, kept in memory. Run: dotnet run --project stubs/CommunityServer -- --port N
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

class Level
{
	public string Id, Device, Name, User, Text;
	public int State;            // Private, Pending or Accepted
	public long AcceptedAt;      // acceptance order, for "newest first"
	public HashSet<string> Favs = new HashSet<string>();   // device ids
}

static class Program
{
	const int Private = 0, Pending = 1, Accepted = 2;
	static readonly Dictionary<string, Level> levels = new Dictionary<string, Level>();
	static long acceptCount;

	static int Main(string[] args)
	{
		int i = Array.IndexOf(args, "--port"), port = 0;
		if (i < 0 || i + 1 >= args.Length || !int.TryParse(args[i + 1], out port))
		{
			Console.Error.WriteLine("usage: CommunityServer --port N");
			return 2;
		}
		string prefix = "http://127.0.0.1:" + port + "/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		Console.WriteLine("listening on " + prefix);
		while (true)
		{
			HttpListenerContext ctx = listener.GetContext();
			try
			{
				int status;
				byte[] body = Encoding.UTF8.GetBytes(Handle(ctx.Request, out status));
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
				Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " -> " + status);
			}
			catch (Exception e)
			{
				Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " failed: " + e.Message);
			}
		}
	}

	// Form fields come url-encoded in the body (the engine's WWW posts a WWWForm that way).
	static string Handle(HttpListenerRequest req, out int status)
	{
		NameValueCollection f = HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd());
		string type = req.QueryString["type"], li = f["li"];
		Level l = null;
		status = 200;
		if (li != null)
			levels.TryGetValue(li, out l);
		switch (type)
		{
			case "submitLevel":
			case "levelsave":
				if (li == null)
					break;
				if (l == null)
					levels[li] = l = new Level { Id = li };
				l.Device = f["gi"] ?? "";
				l.Name = f["ln"] ?? "";
				l.User = f["un"] ?? "";
				l.Text = f["lt"] ?? "";
				// A plain save keeps the level's sharing state; sharing puts it back into moderation.
				if (type == "levelsave")
					l.State = Pending;
				return "ok";
			case "validation":
				if (l == null || l.State != Pending || f["action"] == null)
					break;
				if (f["action"] == "1")
				{
					l.State = Accepted;
					l.AcceptedAt = ++acceptCount;
				}
				else
					l.State = Private;
				return "ok";
			case "fav":
				if (l == null || f["gi"] == null)
					break;
				l.Favs.Add(f["gi"]);
				return "ok";
			case "getValidationList":
				return List(levels.Values.Where(x => x.State == Pending));
			case "getLastSharedLevels":
				return List(levels.Values.Where(x => x.State == Accepted).OrderByDescending(x => x.AcceptedAt));
			case "getPopularLevels":
				return List(levels.Values.Where(x => x.State == Accepted)
					.OrderByDescending(x => x.Favs.Count).ThenByDescending(x => x.AcceptedAt));
		}
		status = 400;
		return "bad request";
	}

	// One line per level, "userName;levelName;idLvl;levelText", '@' standing for the text's newlines
	// (PanelCommunity splits on '\n' and ';' and turns '@' back into '\n').
	static string List(IEnumerable<Level> list)
	{
		return string.Join("\n", list.Select(x => x.User + ";" + x.Name + ";" + x.Id + ";" + x.Text.Replace("\n", "@")));
	}
}
