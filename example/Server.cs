// The game's server stand-in: an HTTP server on 127.0.0.1 that serves the files of stubs/server/ (the request's path is the file's path) and records the form posts.
// The start runs it when the setting GAME_SERVE is set (1: a free port, or a port number); tests start it themselves. It sets GAME_SERVER, which WWW maps the game's server hosts to.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public static class Server
{
	/// <summary>One form post: the path and the fields, decoded, in the order sent.</summary>
	public sealed class Post
	{
		public string path;
		public List<KeyValuePair<string, string>> fields;

		public string this[string name]
		{
			get { return fields.Where(f => f.Key == name).Select(f => f.Value).FirstOrDefault(); }
		}
	}

	static HttpListener listener;
	static Thread thread;
	static string root;
	static string previousSetting;
	static readonly List<Post> posts = new List<Post>();
	static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
	static volatile Predicate<string> held;
	static readonly ManualResetEventSlim released = new ManualResetEventSlim(true);

	public static bool Running
	{
		get { return listener != null; }
	}

	/// <summary>The posts received so far.</summary>
	public static Post[] Posts
	{
		get
		{
			lock (posts)
				return posts.ToArray();
		}
	}

	/// <summary>Starts the server if the setting GAME_SERVE asks for it: "1" (or "on") for a free port, or a port number.</summary>
	public static bool FromSetting()
	{
		string v = (Environment.GetEnvironmentVariable("GAME_SERVE") ?? "").Trim();
		int port;
		if (v == "1" || v.ToLowerInvariant() == "on")
			port = 0;
		else if (!int.TryParse(v, out port) || port <= 1 || port > 65535)
			return false;
		Engine.Print("[server] serving " + Start(port));
		return true;
	}

	/// <summary>Starts serving on 127.0.0.1 (port 0: a free one) and points GAME_SERVER at it; returns the address.</summary>
	public static string Start(int port = 0)
	{
		Stop();
		root = Path.GetFullPath(Path.Combine(Application.dataPath, "..", "stubs", "server"));
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		string address = "http://127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add(address + "/");
		listener.Start();
		lock (posts)
			posts.Clear();
		HttpListener serving = listener;
		thread = new Thread(() => Serve(serving)) { IsBackground = true, Name = "Server" };
		thread.Start();
		previousSetting = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", address);
		return address;
	}

	public static void Stop()
	{
		Release();
		if (listener == null)
			return;
		listener.Close();
		thread.Join(2000);
		listener = null;
		thread = null;
		Flush();
		Environment.SetEnvironmentVariable("GAME_SERVER", previousSetting);
	}

	/// <summary>Prints, on the game's thread, the lines of the requests answered since the last call.</summary>
	public static void Flush()
	{
		string line;
		while (lines.TryDequeue(out line))
			Engine.Print(line);
	}

	static void Serve(HttpListener serving)
	{
		while (serving.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = serving.GetContext();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				return;
			}
			// Counted on the game's clock: the start runs its frames at the wall clock's pace, tests as fast as they can.
			float due = Time.realtimeSinceStartup + (float)BundleTime(context.Request.Url.AbsolutePath).TotalSeconds;
			Task.Run(() =>
			{
				while (serving.IsListening && Time.realtimeSinceStartup < due)
					Thread.Sleep(1);
				Reply(context);
			});
		}
	}

	/// <summary>As over a phone network, a car bundle (not the manifest) takes the setting GAME_BUNDLE_SECONDS of the game's time to arrive, 2 s by default.</summary>
	static TimeSpan BundleTime(string path)
	{
		double seconds;
		if (!path.StartsWith("/content/dpt/Android/") || path.EndsWith("/Android"))
			return TimeSpan.Zero;
		return TimeSpan.FromSeconds(double.TryParse(Environment.GetEnvironmentVariable("GAME_BUNDLE_SECONDS"), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0 ? seconds : 2);
	}

	static void Reply(HttpListenerContext context)
	{
		try
		{
			Answer(context);
		}
		catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
		{
			// The client or the server went away: nothing to answer.
		}
		finally
		{
			try
			{
				context.Response.Close();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
			{
			}
		}
	}

	/// <summary>For tests: the answers to the GET paths that match wait until Release (or Stop), as on a slow network.</summary>
	public static void Hold(Predicate<string> paths)
	{
		released.Reset();
		held = paths;
	}

	public static void Release()
	{
		held = null;
		released.Set();
	}

	static void Answer(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		if (request.HttpMethod == "POST")
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			Post post = new Post { path = path, fields = Fields(body) };
			lock (posts)
				posts.Add(post);
			lines.Enqueue("[server] POST " + path + " " + string.Join(", ", post.fields.Select(f => f.Key + "=" + f.Value)));
			Send(context.Response, 200, "application/json", Encoding.UTF8.GetBytes("{\"status\":\"ok\"}"));
			return;
		}
		if (request.HttpMethod != "GET" && request.HttpMethod != "HEAD")
		{
			Send(context.Response, 405, "text/plain", Encoding.UTF8.GetBytes("Method not allowed"));
			return;
		}
		string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
		if (!file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
		{
			lines.Enqueue("[server] GET " + path + ": not found");
			Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
			return;
		}
		Predicate<string> hold = held;
		if (hold != null && hold(path))
			released.Wait(TimeSpan.FromSeconds(30));
		byte[] data = File.ReadAllBytes(file);
		Send(context.Response, 200, Type(file), request.HttpMethod == "HEAD" ? null : data, data.Length);
	}

	static void Send(HttpListenerResponse response, int status, string type, byte[] data, long length = -1)
	{
		response.StatusCode = status;
		response.ContentType = type;
		response.ContentLength64 = length >= 0 ? length : data.Length;
		if (data != null)
			response.OutputStream.Write(data, 0, data.Length);
	}

	static string Type(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
			case ".json":
				return "application/json";
			case ".png":
				return "image/png";
			default:
				return "application/octet-stream";
		}
	}

	static List<KeyValuePair<string, string>> Fields(string body)
	{
		List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		foreach (string pair in body.Split('&'))
		{
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf('=');
			string name = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? "" : pair.Substring(eq + 1);
			fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value)));
		}
		return fields;
	}
}
