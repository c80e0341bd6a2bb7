// Stand-in for the game's server (api.game-backend.example, billing.game-backend.example): a small HTTP server on 127.0.0.1 answering the endpoints WebProtocol posts to; users and balances live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Backend
{
	public class BackendServer
	{
		class User { public string apiKey; public long charged, free; }

		// Dia prices of the items spend-coin-i names (gameConfig.ShopData.canonBoxCost and shopBuyCoinCost).
		static readonly Dictionary<string, long> Prices = new Dictionary<string, long> { { "TEXT_SHOP_NAME_0", 2 }, { "TEXT_SHOP_NAME_1", 10 } };
		// Free coins a free coin-charge (a watched ad) credits (gameConfig.ShopData.freeDiaValue).
		const long FreeChargeValue = 1;

		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		HttpListener listener;
		Thread thread;
		string key;

		// Listens on 127.0.0.1:port (a free port when 0) and returns the port; aesKey decrypts join and key-update data.
		public int Start(int port = 0, string aesKey = null)
		{
			if (port == 0) {
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			key = aesKey;
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true };
			thread.Start(listener);
			return port;
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			thread.Join(2000);
			listener = null;
		}

		void Serve(object state)
		{
			HttpListener l = (HttpListener)state;
			while (l.IsListening) {
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); } catch (Exception) { return; }
				try {
					string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
					string reply;
					lock (users) reply = Answer(ctx.Request.Url.AbsolutePath, body);
					// WebProtocol reads the envelope as a JSON string literal and strips its backslashes.
					byte[] bytes = Encoding.UTF8.GetBytes("\"" + reply.Replace("\"", "\\\"") + "\"");
					ctx.Response.ContentType = "application/json";
					ctx.Response.ContentLength64 = bytes.Length;
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
					ctx.Response.Close();
				} catch (Exception) {
					ctx.Response.Abort();
				}
			}
		}

		string Answer(string path, string body)
		{
			string name = path.TrimEnd('/');
			name = name.Substring(name.LastIndexOf('/') + 1);
			if (name == "") return Reply(0, "{}");
			if (name == "utctime") return Reply(0, "{\"utctime\":" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "}");
			JsonElement req;
			try { req = JsonDocument.Parse(body).RootElement; } catch (JsonException) { return Reply(100, "{}"); }
			if (req.ValueKind != JsonValueKind.Object) return Reply(100, "{}");

			switch (name) {
			case "verify-receipt-google": return Reply(1100, "{}");
			case "verify-receipt-apple": return Reply(1200, "{}");
			case "join":
			case "key-update":
				string id = Decrypt(Str(req, "data"), Str(req, "iv"));
				if (id == null) return Reply(300, "{}");
				User u;
				if (!users.TryGetValue(id, out u)) {
					if (name == "key-update") return Reply(200, "{}");
					if (id == "") id = Guid.NewGuid().ToString("N").Substring(0, 16);
					u = users[id] = new User();
				}
				u.apiKey = Guid.NewGuid().ToString("N");
				return UserReply(id, u);
			}

			string uid = Str(req, "user_id");
			User user;
			if (!users.TryGetValue(uid, out user)) return Reply(200, "{}");
			if (user.apiKey != Str(req, "api_key")) return Reply(201, "{}");
			switch (name) {
			case "login":
			case "heart-beat":
			case "data-update":
				return UserReply(uid, user);
			case "user-balance":
				return CoinReply(user);
			case "movie-kpi":
				return Reply(0, "{}");
			case "coin-charge":
				// Store receipts cannot be verified here: a paid charge answers unpaid.
				if (req.TryGetProperty("receipt", out _)) return Reply(1200, "{}");
				if (req.TryGetProperty("token", out _)) return Reply(1100, "{}");
				if (Str(req, "item_id") == "") return Reply(100, "{}");
				user.free += FreeChargeValue;
				return CoinReply(user);
			case "spend-coin-i":
				long cost;
				if (!Prices.TryGetValue(Str(req, "item_id"), out cost)) return Reply(1000, "{}");
				if (user.free + user.charged < cost) return Reply(1002, "{}");
				long fromFree = Math.Min(user.free, cost);
				user.free -= fromFree;
				user.charged -= cost - fromFree;
				return CoinReply(user);
			case "spend-coin-n":
				// first_coin is taken from the charged coins, second_coin from the free ones.
				long c = Num(req, "first_coin"), f = Num(req, "second_coin");
				if (c < 0 || f < 0) return Reply(100, "{}");
				if (c > user.charged || f > user.free) return Reply(1002, "{}");
				user.charged -= c;
				user.free -= f;
				return CoinReply(user);
			}
			return Reply(100, "{}");
		}

		// The user_id inside the AES-CBC data (key = UTF-8 of the key setting, IV = the 16 characters of iv), or null.
		string Decrypt(string data, string iv)
		{
			if (key == null) return null;
			try {
				using (Aes aes = Aes.Create()) {
					aes.Key = Encoding.UTF8.GetBytes(key);
					byte[] plain = aes.DecryptCbc(Convert.FromBase64String(data), Encoding.UTF8.GetBytes(iv), PaddingMode.PKCS7);
					JsonElement inner = JsonDocument.Parse(plain).RootElement;
					return inner.ValueKind == JsonValueKind.Object ? Str(inner, "user_id") : null;
				}
			} catch (Exception e) when (e is CryptographicException || e is FormatException || e is ArgumentException || e is JsonException) {
				return null;
			}
		}

		static string Str(JsonElement e, string name)
		{
			JsonElement v;
			return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}

		static long Num(JsonElement e, string name)
		{
			JsonElement v;
			long n;
			return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt64(out n) ? n : 0;
		}

		static string Reply(int code, string detail)
		{
			return "{\"code\":" + code + ",\"message\":\"" + (code == 0 ? "ok" : "error") + "\",\"detail\":" + detail + "}";
		}

		static string UserReply(string id, User u)
		{
			return Reply(0, "{\"user\":{\"user_id\":\"" + id + "\",\"api_key\":\"" + u.apiKey + "\"}}");
		}

		static string CoinReply(User u)
		{
			return Reply(0, "{\"coins\":{\"f_charged_coin\":" + u.charged + ",\"f_free_coin\":" + u.free + "}}");
		}
	}
}
