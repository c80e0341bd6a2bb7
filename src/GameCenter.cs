/*
 * Wraps Google Play Games sign-in, achievements and the leaderboard through Unity's Social API.
 * login configures and activates the platform, then tryLogin authenticates and, on success,
 * fetches player stats. mAuth_ing blocks a second login while one is pending. Achievement unlocks
 * are remembered in UnlockedAchivDict after a successful report, and the score and leaderboard
 * calls start a sign-in instead when the user is not authenticated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;


public class GameCenter
{
	public enum Achiv
	{
		case1,
		case2,
		case3,
		case4,
		case5,
		case6,
		case7,
		case8,
		case9,
		case10,
	}

	private bool mAuth_ing = false;


	/// <summary>
	/// Keyed by the Achiv name and held in memory only, so a new GameCenter starts empty and
	/// reports achievements again.
	/// </summary>
	public Dictionary<string, bool> UnlockedAchivDict = new Dictionary<string, bool> ();


	public GameCenter()
	{
	}

	public string GetUserUniqueID()
	{
		// Stays null when no user is signed in.
		string ret = null;

		if(hasLogin()){
			ret = Social.localUser.id;
		}

		return ret;
	}

	public bool Authenticated
	{
		get { return Social.Active.localUser.authenticated; }
	}

	public bool hasLogin()
	{
		return this.Authenticated;
	}


	//
	// Login Flow ---------------

	public void login()
	{
		if (Authenticated || mAuth_ing)
			return;

		// Configuration and Activate happen only here; tryLogin, which reportBestScore and
		// showLeaderboard also call, does neither.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.RequestServerAuthCode(false)
			.Build();
		
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = gameConfig.PlayGamesDebugLogsEnabled;
		GooglePlayGames.PlayGamesPlatform.Activate();

		GooglePlayGames.PlayGamesPlatform.Instance.SetDefaultLeaderboardForUI ("LEADERBOARD_ID");

		tryLogin ();
	}

	void tryLogin()
	{
		mAuth_ing = true;

		System.Action<bool, string > handler = (success_, msg_) => {
			// The flag is cleared on failure too, so a later call can try again; a failed attempt
			// is not logged.
			mAuth_ing = false;

			if(success_)
			{
				uiReact.applog (string.Format ("Login successful! :: {0}", msg_));
				loginAfterProcess ();
			}
		};
		GooglePlayGames.PlayGamesPlatform.Instance.Authenticate (handler, true);
	}

	void loginAfterProcess()
	{
		((PlayGamesLocalUser) Social.localUser).GetStats((rc, stats) => {
			// Accepts Success and any status code numbered below it.
			if (rc <= CommonStatusCodes.Success) {

				uiReact.applog ("It has been " + stats.DaysSinceLastPlayed + " days");

			}
		});
	}



	public void logout()
	{
		((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
	}


	public void unlockAchievement (Achiv achiv)
	{
		
		// A missing key or a false value both count as not yet unlocked.
		if (UnlockedAchivDict.ContainsKey (achiv.ToString ()) && UnlockedAchivDict [achiv.ToString ()]) 
		{
			return;
		}

		string achiv_str = string.Empty;

		// case7 to case10 have no id, so achiv_str stays empty for them and nothing is reported.
		switch(achiv)
		{
		case Achiv.case1:
			achiv_str = "ACHIEVEMENT_ID_1";
			break;

		case Achiv.case2:
			achiv_str = "ACHIEVEMENT_ID_2";
			break;

		case Achiv.case3:
			achiv_str = "ACHIEVEMENT_ID_3";
			break;

		case Achiv.case4:
			achiv_str = "ACHIEVEMENT_ID_4";
			break;
		case Achiv.case5:
			achiv_str = "ACHIEVEMENT_ID_5";
			break;
		case Achiv.case6:
			achiv_str = "ACHIEVEMENT_ID_6";
			break;
		}
		if (achiv_str == string.Empty)
			return;
		UnityEngine.Debug.Log("TRY send, :: " + achiv + ", " + achiv_str);
		
		// 100.0 is full progress, so the achievement is reported as complete.
		Social.ReportProgress (achiv_str, 100.0, (bool success) => {
			uiReact.applog (achiv_str + (success ? ", reported" : ", report failed"));
			// Marked unlocked only once the report succeeds, so a failed one is sent again later.
			if (success)
				UnlockedAchivDict [achiv.ToString ()] = true;
		});
	}

	public void reportProgress (string achievementId, double progress)
	{
	}
	public void showAchievements ()
	{
			uiReact.applog ("showAchievements() run");
			PlayGamesPlatform.Instance.ShowAchievementsUI ();
	}

	public void reportBestScore(long score)
	{
		if (Authenticated) {
			Social.ReportScore (score, "LEADERBOARD_ID", (bool success) => {
				uiReact.applog ("Best score reported");
			});
		} else {
			// The score is not kept, so it must be reported again after sign-in.
			uiReact.applog ("Not reporting score, auth = " + Authenticated + " " + score);
			tryLogin ();
		}
	}

	public void onScoreReported(bool success)
	{
		
	}





	public void showLeaderboard ()
	{
		if (Authenticated) {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ();
		} else
		{
			tryLogin ();
		}
	}

}
