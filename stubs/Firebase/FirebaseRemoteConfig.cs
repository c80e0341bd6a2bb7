// Stand-in for Firebase Remote Config (Firebase.RemoteConfig): there is no server, so a fetch succeeds at once and the values are the defaults the app set.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus { Success, Failure, Pending }

	public enum FetchFailureReason { Invalid, Throttled, Error }

	public class ConfigInfo
	{
		public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
		public DateTime FetchTime { get; internal set; }
		public FetchFailureReason LastFetchFailureReason { get; internal set; } = FetchFailureReason.Invalid;
		public DateTime ThrottledEndTime { get; internal set; }
	}

	public struct ConfigValue
	{
		readonly object value;

		internal ConfigValue(object v) { value = v; }

		public bool BooleanValue { get { return Convert.ToBoolean(value); } }
		public long LongValue { get { return Convert.ToInt64(value); } }
	}

	public static class FirebaseRemoteConfig
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static ConfigInfo Info { get; } = new ConfigInfo();

		public static IEnumerable<string> Keys { get { return values.Keys; } }

		public static void SetDefaults(IDictionary<string, object> defaults)
		{
			values = new Dictionary<string, object>(defaults);
		}

		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			// cacheExpiration is ignored and no throttling happens; every call records success
			// with the current time.
			Info.FetchTime = DateTime.Now;
			Info.LastFetchStatus = LastFetchStatus.Success;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Always true here; in Firebase it is true only when fetched values were newly activated.
		/// </summary>
		public static bool ActivateFetched() { return true; }

		public static ConfigValue GetValue(string key)
		{
			object v;
			values.TryGetValue(key, out v);
			return new ConfigValue(v);
		}
	}
}
