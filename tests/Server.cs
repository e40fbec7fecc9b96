using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// The community server stand-in (stubs/CommunityServer) on a free loopback port, with what it logged.
public sealed class Server : IDisposable
{
	readonly Process process;
	readonly StringBuilder log = new StringBuilder();
	public readonly string Api;

	// Where a start that sends goes when no server is given: a closed loopback port.
	public const string NoServer = "http://127.0.0.1:9/api";

	public Server()
	{
		int port = FreePort();
		Api = "http://127.0.0.1:" + port + "/api";
		var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "CommunityServer.dll"), "--port", port.ToString() })
			info.ArgumentList.Add(arg);
		var listening = new ManualResetEventSlim();
		process = Process.Start(info);
		process.OutputDataReceived += (o, e) => { lock (log) log.AppendLine(e.Data); if (e.Data != null && e.Data.StartsWith("listening")) listening.Set(); };
		process.BeginOutputReadLine();
		Assert.True(listening.Wait(20000), "the server did not start");
	}

	public static int FreePort()
	{
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		return port;
	}

	// A site on a free loopback port (its url ends with '/') that answers each request with answer's bytes,
	// or 404 for null; disposing it stops it.
	public static HttpListener Site(Func<HttpListenerRequest, byte[]> answer, out string url)
	{
		url = "http://127.0.0.1:" + FreePort() + "/";
		var http = new HttpListener();
		http.Prefixes.Add(url);
		http.Start();
		Task.Run(() =>
		{
			while (http.IsListening)
			{
				HttpListenerContext c = http.GetContext();
				byte[] body = answer(c.Request);
				if (body == null) c.Response.StatusCode = 404;
				else c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		return http;
	}

	public string Log { get { lock (log) return log.ToString(); } }
	public string Get(string type) { using (var http = new HttpClient()) return http.GetStringAsync(Api + "?type=" + type).Result; }

	// A form post as the game sends it: fields given as name, value, name, value...
	public void Post(string type, params string[] fields)
	{
		var form = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < fields.Length; i += 2)
			form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
		using (var http = new HttpClient())
			http.PostAsync(Api + "?type=" + type, new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
	}

	public void Dispose() { process.Kill(); process.WaitForExit(); }
}
