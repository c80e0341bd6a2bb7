// Stand-in for the Unity engine: WWW and WWWForm over HttpClient. GAME_WWW_HOSTS (host=http://127.0.0.1:PORT,...) sends a named host to a
// local address; any other request fails at once, as there is no network.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public string url { get; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string target = Rewrite(url);
			if (target == null)
			{
				m_Error = "Cannot resolve destination host";
				m_Task = Task.CompletedTask;
				return;
			}
			var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (var h in headers)
				{
					if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						req.Content.Headers.Remove(h.Key);
						req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			m_Task = Task.Run(() => Send(req));
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage res = await s_Client.SendAsync(req))
				{
					m_Bytes = await res.Content.ReadAsByteArrayAsync();
					if ((int)res.StatusCode >= 400) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (TaskCanceledException) { m_Error = "Request timeout"; }
			catch (HttpRequestException) { m_Error = "Cannot connect to destination host"; }
		}

		// The URL on the local address, or null when its host is not named in GAME_WWW_HOSTS.
		static string Rewrite(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return null;
			string map = Environment.GetEnvironmentVariable("GAME_WWW_HOSTS") ?? "";
			foreach (string pair in map.Split(','))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), u.Host, StringComparison.OrdinalIgnoreCase))
					return pair.Substring(eq + 1).Trim().TrimEnd('/') + u.PathAndQuery;
			}
			return null;
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return isDone ? m_Error : null; } }
		/// <summary>
		/// If read before the request completes, bytes and text come back empty without the error
		/// message Unity logs in that case.
		/// </summary>
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
	}

	public class WWWForm
	{
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
