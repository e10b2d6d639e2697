// Stand-in for the Unity engine's WWW and WWWForm: HTTP GET and form POST, sent only to the server stand-in on this machine, and file:// reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// WWWForm collects fields that become URL-encoded text. WWW settles at construction for a
	/// malformed URL, an unusable host setting or a file read; otherwise it starts an HttpClient
	/// request. isDone, bytes, text and texture poll that request through Result, and the first of
	/// them to see the task completed stores its reply. Reading bytes, text or texture before the
	/// reply arrives logs an error and gives an empty value. Dispose turns an unfinished request
	/// into an abort.
	/// </summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>The fields, URL-encoded as UTF-8.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder s = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (s.Length > 0)
						s.Append('&');
					s.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
				}
				return Encoding.UTF8.GetBytes(s.ToString());
			}
		}

		internal string contentType
		{
			get { return "application/x-www-form-urlencoded"; }
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		sealed class Reply
		{
			public byte[] bytes;
			public string error;

			public Reply(byte[] bytes, string error)
			{
				this.bytes = bytes;
				this.error = error;
			}
		}

		const string NoHost = "Cannot resolve destination host";
		static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);

		/// <summary>
		/// Redirect responses are returned as they are, not followed, whereas Unity's WWW follows
		/// redirects.
		/// </summary>
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

		readonly string requestUrl;
		readonly Task<Reply> task;
		readonly CancellationTokenSource cancel;
		Reply reply;
		volatile float downloaded;
		volatile bool aborted;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.contentType)
		{
		}

		WWW(string url, byte[] postData, string contentType)
		{
			requestUrl = url;
			string error;
			Uri target = Resolve(url, out error);
			if (target == null)
				reply = new Reply(new byte[0], error);
			else if (target.IsFile)
				reply = ReadFile(target.LocalPath);
			else
			{
				cancel = new CancellationTokenSource(RequestTimeout);
				task = Send(target, postData, contentType, cancel.Token);
			}
		}

		/// <summary>Where a request really goes: a file, or the server named by the setting GAME_SERVER (an address on this machine) with the URL's path and query.</summary>
		static Uri Resolve(string url, out string error)
		{
			error = null;
			Uri uri;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
			{
				error = "Malformed URL";
				return null;
			}
			if (uri.IsFile)
			{
				if (url.Trim().StartsWith("file:", StringComparison.OrdinalIgnoreCase))
					return uri;
				error = "Malformed URL";
				return null;
			}
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
			{
				error = "Unsupported protocol";
				return null;
			}
			Uri server;
			string setting = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (Application.internetReachability == NetworkReachability.NotReachable || string.IsNullOrEmpty(setting)
				|| !Uri.TryCreate(setting.Trim(), UriKind.Absolute, out server) || server.Scheme != Uri.UriSchemeHttp || !server.IsLoopback)
			{
				error = NoHost;
				return null;
			}
			return new Uri(server.GetLeftPart(UriPartial.Path).TrimEnd('/') + uri.PathAndQuery);
		}

		static Reply ReadFile(string path)
		{
			try
			{
				return new Reply(File.ReadAllBytes(path), null);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return new Reply(new byte[0], "Couldn't open file " + path);
			}
		}

		async Task<Reply> Send(Uri target, byte[] postData, string contentType, CancellationToken token)
		{
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
					}
					using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
					{
						long? length = response.Content.Headers.ContentLength;
						MemoryStream body = new MemoryStream();
						using (Stream stream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
						{
							byte[] buffer = new byte[16384];
							int n;
							while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
							{
								body.Write(buffer, 0, n);
								if (length > 0)
									downloaded = Math.Min(1f, (float)body.Length / length.Value);
							}
						}
						string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
						return new Reply(body.ToArray(), error);
					}
				}
			}
			catch (OperationCanceledException)
			{
				return new Reply(new byte[0], aborted ? "Request aborted" : "Request timeout");
			}
			catch (HttpRequestException)
			{
				return new Reply(new byte[0], "Cannot connect to destination host");
			}
		}

		Reply Result
		{
			get
			{
				if (reply == null && task != null && task.IsCompleted)
					reply = task.Result;
				return reply;
			}
		}

		Reply Finished(string what)
		{
			Reply r = Result;
			if (r == null)
				Debug.LogError("WWW." + what + ": the download of " + requestUrl + " has not finished yet.");
			return r;
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		public bool isDone
		{
			get { return Result != null; }
		}

		/// <summary>The share of the response received (0 until its length is known).</summary>
		public float progress
		{
			get { return isDone ? 1f : downloaded; }
		}

		/// <summary>Null on success; otherwise why the request failed (for HTTP, the status code and reason).</summary>
		public string error
		{
			get
			{
				Reply r = Result;
				return r == null ? null : r.error;
			}
		}

		public byte[] bytes
		{
			get
			{
				Reply r = Finished("bytes");
				return r == null ? new byte[0] : r.bytes;
			}
		}

		public string text
		{
			get
			{
				Reply r = Finished("text");
				if (r == null)
					return "";
				string s = Encoding.UTF8.GetString(r.bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public string data
		{
			get { return text; }
		}

		/// <summary>A new texture of the downloaded image each time; data that is no image gives a small placeholder.</summary>
		public Texture2D texture
		{
			get
			{
				Reply r = Finished("texture");
				if (r == null)
					return null;
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(r.bytes);
				return t;
			}
		}

		public void Dispose()
		{
			if (Result != null)
				return;
			aborted = true;
			cancel.Cancel();
			reply = new Reply(new byte[0], "Request aborted");
		}
	}
}
