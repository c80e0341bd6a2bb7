// Stand-in for the Unity engine: UnityEngine.Social and UnityEngine.SocialPlatforms (a local platform that records what was reported and answers success).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; set; }
		public string id { get; set; } = "0";
		public string userName { get; set; } = "Local user";
	}

	public class Local : ISocialPlatform
	{
		readonly LocalUser m_User = new LocalUser();
		public readonly List<string> reports = new List<string>();

		public ILocalUser localUser { get { return m_User; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			// Success is answered even when localUser is not authenticated, which is its default
			// here; Unity's Local platform answers false until the user has authenticated.
			reports.Add("achievement " + achievementID + " " + progress);
			if (callback != null) callback(true);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			reports.Add("score " + score + " " + board);
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_Active;

		public static ISocialPlatform Active { get { return s_Active ?? (s_Active = new Local()); } set { s_Active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}
