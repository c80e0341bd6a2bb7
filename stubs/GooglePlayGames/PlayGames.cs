// Stand-in for the Google Play Games plug-in (GooglePlayGames): sign-in succeeds; achievements and scores are recorded in reports, printed and reported back as sent.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success = 0, SignInRequired = 4 }

	public class PlayerStats
	{
		public int DaysSinceLastPlayed { get; internal set; }
	}

	public struct PlayGamesClientConfiguration
	{
		public bool EnableSavedGames;
		public bool IsRequestingAuthCode;

		public class Builder
		{
			PlayGamesClientConfiguration config;

			public Builder EnableSavedGames() { config.EnableSavedGames = true; return this; }
			public Builder RequestServerAuthCode(bool forceRefresh) { config.IsRequestingAuthCode = true; return this; }
			public PlayGamesClientConfiguration Build() { return config; }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	// GameCenter names this namespace in a using line; nothing in it is called.
	public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string id { get { return authenticated ? "g01234567890123456789" : string.Empty; } }
		public string userName { get { return authenticated ? "Player" : string.Empty; } }

		public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
		{
			// Returns an empty PlayerStats, so DaysSinceLastPlayed is always zero, and the
			// callback runs at once instead of after a server reply.
			callback(authenticated ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, new PlayerStats());
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		/// <summary>
		/// reports is not part of the real plug-in; it keeps each achievement and score line sent
		/// while signed in.
		/// </summary>
		public readonly List<string> reports = new List<string>();
		string defaultLeaderboard;

		/// <summary>
		/// The configuration is ignored here, so saved-games and auth-code settings have no effect.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration config) { if (instance == null) instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		static void Print(string line) { Console.WriteLine("[PlayGames] " + line); }

		void Record(string line) { reports.Add(line); Print(line); }

		public void SetDefaultLeaderboardForUI(string leaderboardId) { defaultLeaderboard = leaderboardId; }

		public void Authenticate(Action<bool, string> callback, bool silent)
		{
			user.authenticated = true;
			Print("signed in " + user.id);
			callback(true, string.Empty);
		}

		public void SignOut() { user.authenticated = false; Print("signed out"); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated) Record("achievement " + achievementID + " " + progress);
			callback(user.authenticated);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) Record("score " + score + " " + board);
			callback(user.authenticated);
		}

		public void ShowAchievementsUI() { Print("achievements UI"); }

		public void ShowLeaderboardUI() { Print("leaderboard UI " + defaultLeaderboard); }
	}
}
