// Stand-in for Firebase Analytics (Firebase.Analytics): every call prints one log line with the event and its parameters.
using System;
using System.Linq;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string text;

		/// <summary>
		/// Only the long constructor exists here; the real Firebase Parameter also accepts string
		/// and double values.
		/// </summary>
		public Parameter(string name, long value) { text = name + "=" + value; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";
		public const string UserPropertySignUpMethod = "sign_up_method";

		static void Print(string line) { Console.WriteLine("[FirebaseAnalytics] " + line); }

		public static void SetAnalyticsCollectionEnabled(bool enabled) { Print("collection enabled " + enabled); }

		public static void SetUserProperty(string name, string property) { Print("user property " + name + "=" + property); }

		public static void SetUserId(string userId) { Print("user id " + userId); }

		public static void LogEvent(string name) { Print("event " + name); }

		public static void LogEvent(string name, string parameterName, long parameterValue) { Print("event " + name + " " + parameterName + "=" + parameterValue); }

		public static void LogEvent(string name, params Parameter[] parameters) { Print("event " + name + " " + string.Join(" ", parameters.Select(p => p.text))); }
	}
}
