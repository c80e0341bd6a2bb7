/*
 * Sets up Firebase for the game behind one persistent GameObject. init creates or reuses that
 * object, and firebase_Init checks dependencies. Once they are available, it enables analytics
 * collection, starts anonymous sign-in and starts a Remote Config fetch. Sign-in and fetch finish
 * in task continuations. A successful sign-in stores the user and sets the analytics user id. A
 * successful fetch activates the values and copies the ad and shop settings into gameConfig. Auth
 * events keep a per-app user map and a shortened copy of the ID token, and the public analytics
 * methods log game events under the names declared further down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

using Firebase;
using Firebase.Auth;
using Firebase.Analytics;
using Firebase.RemoteConfig;

public class FirebaseUtil : MonoBehaviour
{
	/// <summary>
	/// Points at the live component. It is set from Awake, OnEnable and init, so the most recently
	/// enabled instance wins.
	/// </summary>
	public static FirebaseUtil inst;

	//
	// --
	//

	FirebaseAuth mAuth;
	FirebaseAuth mOtherAuth;
	FirebaseUser mUser;
	/// <summary>
	/// mTokenAsID keeps at most the first 50 characters of the ID token and mFullToken keeps the
	/// whole one; both stay null until a token fetch succeeds.
	/// </summary>
	string mTokenAsID;
	string mFullToken;
	AppOptions mOtherAuthOptions;
	bool fetchingToken = false;

	private DependencyStatus mDepStatus = DependencyStatus.UnavailableOther;
    /// <summary>
    /// Keyed by FirebaseApp name, it holds the last user seen for each auth instance so that
    /// state-change events can tell a real change from a repeat.
    /// </summary>
    private Dictionary<string, FirebaseUser> mUserByAuth = new Dictionary<string, FirebaseUser>();

	private string displayName = string.Empty;



	const string fbObjectName = "_firebase_";
	public static bool inited = false;
	public static GameObject fbGameObject;



	//--

	void Awake ()
	{
		inst = this;
	}
	void OnEnable ()
	{
		inst = this;		
	}
	/// <summary>
	/// Creates a new holder object when either the named object is gone or the static reference is
	/// null, and marks it DontDestroyOnLoad so scene loads keep it. inited only records that setup
	/// was started: dependency fixing, sign-in and the config fetch may still be running when it
	/// turns true.
	/// </summary>
	public static void init ()
	{
		if ( GameObject.Find(fbObjectName) == null ||  fbGameObject == null)
		{
			fbGameObject = new GameObject (fbObjectName);
			DontDestroyOnLoad (fbGameObject);		
		}

		// AddComponent runs Awake right away, which already assigns inst; this lookup covers a
		// component that is already attached.
		inst = fbGameObject.GetComponent <FirebaseUtil>();
		if (inst == null) {
			inst = fbGameObject.AddComponent <FirebaseUtil>();
		}
		inst.firebase_Init ();

		inited = true;
	}

	//
	//
	//

	private void firebase_Init()
	{		
		// When dependencies are missing, the rest of setup waits for FixDependenciesAsync. The
		// continuation checks the status again, and if it is still unavailable it only logs, so no
		// Firebase part is started.
		mDepStatus = FirebaseApp.CheckDependencies();
		if (mDepStatus != DependencyStatus.Available)
		{
			// ContinueWith is given no scheduler, so this continuation and the others in the class
			// are not tied to Unity's main thread.
			FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
				mDepStatus = FirebaseApp.CheckDependencies();
				if (mDepStatus == DependencyStatus.Available)
				{
					init_AllParts ();
				}
				else
				{
					uiReact.applog ("Could not resolve all Firebase dependencies: " + mDepStatus);
				}
			});
		}
		else
		{
			init_AllParts ();
		}
	}

	void init_AllParts()
	{
		// Collection is enabled first. The analytics user id comes later, from the sign-in
		// continuation, because it needs a signed-in user.
		init_Analytics_Step1 ();
		init_Auth ();
		init_RemoteConfig ();
	}


	//
	// ----
	//

	private void init_Auth()
	{		
		uiReact.applog("firebase: Setting up Firebase Auth.");
		mAuth = FirebaseAuth.DefaultInstance;

		// The handlers are attached before signing in so that the state and token events raised by
		// that sign-in are caught.
		mAuth.StateChanged += auth_onAuthStateChanged;
		mAuth.IdTokenChanged += auth_onIdTokenChanged;

		auth_SignIn_Anonymously ();
	}

	public void auth_SignIn_Anonymously()
	{
		uiReact.applog("Attempting to sign anonymously...");
		mAuth.SignInAnonymouslyAsync().ContinueWith(auth_onHandleSigninResult);
	}
	public void auth_SignOut()
	{
		uiReact.applog("Signing out.");
		mAuth.SignOut();
	}
	public void auth_ReloadUser()
	{
		// This method and auth_GetUserInfo rely on init_Auth having already set mAuth.
		if (mAuth.CurrentUser == null) {
			uiReact.applog("Not signed in, unable to reload user.");
			return;
		}
		uiReact.applog("Reload User Data");

		mAuth.CurrentUser.ReloadAsync().ContinueWith(auth_onHandleReloadUser);
	}

	public void auth_GetUserInfo()
	{
		if (mAuth.CurrentUser == null) {
			uiReact.applog("Not signed in, unable to get info.");
		} else 
		{
			uiReact.applog("Current user info:");
			DisplayDetailedUserInfo(mAuth.CurrentUser, 1);
		}
	}
	private void auth_onHandleReloadUser(Task authTask)
	{
		if (LogTaskCompletion (authTask, "Reload")) {
			DisplayDetailedUserInfo (mAuth.CurrentUser, 1);
		}
	}

	// Track state changes of the auth object.
	void auth_onAuthStateChanged(object sender, System.EventArgs eventArgs) {
		FirebaseAuth senderAuth = sender as FirebaseAuth;
		FirebaseUser user = null;
		if (senderAuth != null) mUserByAuth.TryGetValue(senderAuth.App.Name, out user);
		// Acts only on events from mAuth, and only when its current user differs from the stored
		// one. At that point the stored user differs from CurrentUser, so signedIn reduces to
		// CurrentUser being non-null. Example: on the first anonymous sign-in the stored user is
		// null and the current user is set, so the user is stored and logged. After sign-out the
		// stored user is set and the current one is null, so null is stored and nothing is logged.
		if (senderAuth == mAuth && mAuth.CurrentUser != user) {
			bool signedIn = user != mAuth.CurrentUser && mAuth.CurrentUser != null;
			user = mAuth.CurrentUser;
			mUserByAuth[senderAuth.App.Name] = user;
			if (signedIn) {
				displayName = user.DisplayName ?? "";
				DisplayDetailedUserInfo(user, 1);
			}

		}
	}
	// Track ID token changes.
	void auth_onIdTokenChanged(object sender, System.EventArgs eventArgs) {
		FirebaseAuth senderAuth = sender as FirebaseAuth;
		// TokenAsync(false) does not force a refresh, so a still-valid cached token can be
		// returned.
		if (senderAuth == mAuth && senderAuth.CurrentUser != null && !fetchingToken) {
			senderAuth.CurrentUser.TokenAsync(false).ContinueWith(task => {
				// A failed fetch is logged and leaves the token unset; a token shorter than 50
				// characters is kept whole. The log label reads 0:20 but 50 characters are kept.
				if (!LogTaskCompletion(task, "Token")) return;
				// For example, a 900-character token gives a 50-character mTokenAsID, while
				// mFullToken keeps all 900 characters.
				mTokenAsID = task.Result.Substring(0, Math.Min(50, task.Result.Length));
				mFullToken = task.Result;
				uiReact.applog (String.Format("Token[0:20] = {0}", mTokenAsID ));
			});
		}
	}

	// Handle completion of user create/login async calls.
	void auth_onHandleSigninResult(Task<FirebaseUser> authTask) {
		// Only a successful sign-in reaches init_Analytics_Step2; a canceled or faulted one is
		// just logged and leaves mUser unset.
		if (LogTaskCompletion (authTask, "Sign-in: ")) {
			mUser = authTask.Result;
			uiReact.applog ("UserId: " + mUser.UserId);

			init_Analytics_Step2 ();
		}
	}


	// Log the result of the specified task, returning true if the task
	// completed successfully, false otherwise.
	bool LogTaskCompletion(Task task, string operation) {
		bool complete = false;
		// IsCompleted is also true for canceled and faulted tasks, so those two are tested first.
		// Only a task that ran to completion returns true, and one still running returns false.
		if (task.IsCanceled) {
			uiReact.applog(operation + " canceled.");
		} else if (task.IsFaulted) {
			uiReact.applog(operation + " encounted an error.");
			uiReact.applog(task.Exception.ToString());
		} else if (task.IsCompleted) {
			uiReact.applog(operation + " completed!");
			complete = true;
		}
		return complete;
	}
	void DisplayUserInfo(IUserInfo userInfo, int indentLevel) {
		// Uses two spaces per level: level 1 gives two spaces, and provider entries at level 2
		// give four.
		string indent = new String(' ', indentLevel * 2);
		var userProperties = new Dictionary<string, string> {
			{"Display Name", userInfo.DisplayName},
			{"Email", userInfo.Email},
			{"Photo URL", userInfo.PhotoUrl != null ? userInfo.PhotoUrl.ToString(): null},
			{"Provider ID", userInfo.ProviderId},
			{"User ID", userInfo.UserId}
		};
		foreach (var property in userProperties) {
			// Null or empty fields are skipped, so a user with only an id prints just that line.
			if (!String.IsNullOrEmpty(property.Value)) {
				uiReact.applog(String.Format("{0}{1}: {2}", indent, property.Key, property.Value));
			}
		}
	}
	void DisplayDetailedUserInfo(FirebaseUser user, int indentLevel) {
		DisplayUserInfo(user, indentLevel);
		uiReact.applog ("  Anonymous     : " + user.IsAnonymous);
		uiReact.applog ("  Email Verified: " + user.IsEmailVerified);


		// The provider data is copied into a list only to get a count; the header is printed only
		// when at least one provider entry exists.
		List<IUserInfo> providerData = new List<IUserInfo>(user.ProviderData);
		if (providerData.Count > 0) {
			uiReact.applog ("  Provider Data:");
			foreach (IUserInfo userInfo in user.ProviderData) {
				DisplayUserInfo(userInfo, indentLevel + 1);
			}
		}
	}




	//
	// RemoteConfig
	//

	private void init_RemoteConfig()
	{
		// GetValue returns these values until fetched values are activated. The keys must match
		// the ones read in RemoteConfig_FetchComplete.
		Dictionary<string, System.Object> defaults = new Dictionary<string, System.Object> 
		{
			{ "config_data_version", 0 },
			{ "adcfg_case_1_cycle", 3 },
			{ "adcfg_case_2_cycle", 2 },
			{ "adcfg_case_5_movad_max_per_day", 5 },
			{ "adcfg_case_6_movad_max_per_day", 4 },
			{ "adcfg_ad_on", true },
			{ "adcfg_FreeDiaCount_Day", 5 },
			{ "adcfg_GameResultAD", 5 },

		};

		FirebaseRemoteConfig.SetDefaults(defaults);
		uiReact.applog ("!! RemoteConfig configured and ready!");

		RemoteConfig_FetchData ();
	}

	public void RemoteConfig_FetchData()
	{
		uiReact.applog ("Fetching data...");

		// -- FETCH_DATA
		System.Threading.Tasks.Task fetchTask = FirebaseRemoteConfig.FetchAsync (
			TimeSpan.Zero);

		fetchTask.ContinueWith (RemoteConfig_FetchComplete);
	}
	public void RemoteConfig_DisplayCurrentData()
	{
		
	}
	public void RemoteConfig_DisplayAllKeys()
	{
		StringBuilder sb = new StringBuilder ();
		sb.AppendLine ("Downloaded Current Keys:");

		System.Collections.Generic.IEnumerable<string> keys = FirebaseRemoteConfig.Keys;
		foreach (string key in keys) {
			sb.AppendLine ("- " + key);
		}

		uiReact.applog (sb.ToString ());
	}


	void RemoteConfig_FetchComplete(Task fetchTask)
	{
		if (fetchTask.IsCanceled) {
			uiReact.applog ("Fetch canceled.");
		} else if (fetchTask.IsFaulted) {
			uiReact.applog ("Fetch encountered an error: " + fetchTask.Exception);
		} else if (fetchTask.IsCompleted) {
			uiReact.applog ("Fetch completed successfully!");
		}

		// The fetch status is read from Info whatever the task outcome, so this switch decides
		// what happens next.
		var info = FirebaseRemoteConfig.Info;
		switch (info.LastFetchStatus)
		{
		case LastFetchStatus.Success:

			// Activation must come before the GetValue reads below; without it they return the
			// previously active or default values.
			FirebaseRemoteConfig.ActivateFetched ();

			uiReact.applog (String.Format ("Remote data loaded and ready (last fetch time {0}).",
				info.FetchTime));

			bool appOn = true;

			ConfigValue adOnValue = FirebaseRemoteConfig.GetValue ("adcfg_ad_on");
			// One flag drives both movie ads and interstitial ads.
			appOn = adOnValue.BooleanValue;
			gameConfig.opt.showMovieAD = appOn;
			gameConfig.opt.showInterstitialAd = appOn;

			// Numbers are read as long and cast to int, which keeps the low 32 bits; a value such
			// as 3 passes through unchanged.
			gameConfig.opt.adCase_1_MaxCycle = (int)FirebaseRemoteConfig.GetValue ("adcfg_case_1_cycle").LongValue;
			gameConfig.opt.adCase_2_MaxCycle = (int)FirebaseRemoteConfig.GetValue ("adcfg_case_2_cycle").LongValue;

			gameConfig.opt.adCase_5_Item_MovieAD_MaxPerDay = (int)FirebaseRemoteConfig.GetValue ("adcfg_case_5_movad_max_per_day").LongValue;
			gameConfig.opt.adCase_6_FreeDia_MovieAD_MaxPerDay = (int)FirebaseRemoteConfig.GetValue ("adcfg_case_6_movad_max_per_day").LongValue;

			gameConfig.shopDt.freeDiaCount_Day = (int)FirebaseRemoteConfig.GetValue ("adcfg_FreeDiaCount_Day").LongValue;

			gameConfig.opt.adCase_1_ScorePressentBox = (int)FirebaseRemoteConfig.GetValue ("adcfg_GameResultAD").LongValue;


			{
				// Only the first five settings are logged; freeDiaCount_Day and the GameResultAD
				// value are applied but not printed.
				uiReact.applog (String.Format ("- AD on: {0}\n- adCase_1_MaxCycle: {1}\n- adCase_2_MaxCycle: {2}\n- adCase_5_Item_MovieAD_MaxPerDay: {3}\n- adCase_6_FreeDia_MovieAD_MaxPerDay: {4}\n", new System.Object[] { appOn.ToString (), gameConfig.opt.adCase_1_MaxCycle.ToString (), gameConfig.opt.adCase_2_MaxCycle.ToString (), gameConfig.opt.adCase_5_Item_MovieAD_MaxPerDay.ToString (), gameConfig.opt.adCase_6_FreeDia_MovieAD_MaxPerDay.ToString () }));

				RemoteConfig_DisplayAllKeys ();
			}


			break;

		case LastFetchStatus.Failure:
			// Only the Error and Throttled reasons are logged; any other failure reason produces
			// no message.
			switch (info.LastFetchFailureReason)
			{
			case FetchFailureReason.Error:
				uiReact.applog("Fetch failed for unknown reason");
				break;
			case FetchFailureReason.Throttled:
				uiReact.applog("Fetch throttled until " + info.ThrottledEndTime);
				break;
			}
			break;
		case LastFetchStatus.Pending:
			uiReact.applog("Latest Fetch call still pending.");
			break;
		}
	}



	//
	// Analytics
	//
	public const string FAEvent_StageProgress = "StageProgress";
	public const string FAParam_LastPlayedStage = "LastPlayedStage";
	public const string FAParam_StageClear = "StageClear";


	public const string FAParam_GameStartStage = "GameStartStage";
	public const string FAParam_GameStartTime = "GameStartTime";
	public const string FAParam_GameEndTime = "GameEndTime";


	public const string FAEvent_PlayerLvData = "PlayerLevelData";
	public const string FAParam_LvBall = "LvBall";
	public const string FAParam_LvBar = "LvBar";
	public const string FAParam_LvMachineGun = "LvMachineGun";
	public const string FAParam_LvMissile = "LvMissile";
	public const string FAParam_LvLazer = "LvLazer";


	public const string FAEvent_ShopEvent = "Shop";
	public const string FAParam_BuyRandomBox = "BuyRB";
	public const string FAParam_BuyUltraCannon = "BuyUC";






	void init_Analytics_Step1()
	{
		uiReact.applog ("Enabling data collection.");
		FirebaseAnalytics.SetAnalyticsCollectionEnabled (true);
	}

	void init_Analytics_Step2()
	{
		// Called from the sign-in continuation. The check stops the step when no user is signed
		// in.
		if (mAuth.CurrentUser == null) 
		{
			uiReact.applog ("Need Login ! init_Analytics_Step2() stopped.");
		} 
		else
		{
			uiReact.applog ("init_Analytics_Step2() PROCESS -> Set user properties.");

			// The only sign-in this class starts is anonymous, so the sign-up method is fixed.
			FirebaseAnalytics.SetUserProperty(
				FirebaseAnalytics.UserPropertySignUpMethod, "Anonymous");

			FirebaseAnalytics.SetUserId (mAuth.CurrentUser.UserId);

			analytics_Login ();
		}
	}


	void analytics_Login()
	{
		FirebaseAnalytics.LogEvent (FirebaseAnalytics.EventLogin);
	}

	public void analytics_LastPlayedStage(int stageIdx_)
	{
		FirebaseAnalytics.LogEvent (FAEvent_StageProgress, FAParam_LastPlayedStage, stageIdx_);
	}

	public void analytics_StageClear(int stageIdx_)
	{
		FirebaseAnalytics.LogEvent (FAEvent_StageProgress, FAParam_StageClear, stageIdx_);
	}

	public void analytics_GameStartTime(long time_)
	{
		FirebaseAnalytics.LogEvent (FAEvent_StageProgress, FAParam_GameStartTime, time_);
	}

	public void analytics_ReportGameStart()
	{

		// curStage is shifted by one, so stage index 0 is reported as 1.
		FirebaseAnalytics.LogEvent (FAEvent_StageProgress, FAParam_GameStartStage, gameData.userData.curStage+1);



		// The five upgrade levels go out as one event, each widened to a long parameter.
		FirebaseAnalytics.LogEvent (FAEvent_PlayerLvData,
			new Parameter(FAParam_LvBall, (long)gameData.playerLeveldt.ballDmgLevel),
			new Parameter(FAParam_LvBar, (long)gameData.playerLeveldt.barScaleLevel),
			new Parameter(FAParam_LvMachineGun, (long)gameData.playerLeveldt.machineGunLevel),
			new Parameter(FAParam_LvMissile, (long)gameData.playerLeveldt.rocketLevel),
			new Parameter(FAParam_LvLazer, (long)gameData.playerLeveldt.lazerLevel)
		);
	}

	public void analytics_ReportGameEnd()
	{
		// reachStage is sent as is, without the +1 applied in analytics_ReportGameStart.
		analytics_LastPlayedStage(gameData.userData.reachStage);
	}

	public void analytics_GameEndTime(long time_)
	{
		FirebaseAnalytics.LogEvent (FAEvent_StageProgress, FAParam_GameEndTime, time_);
	}





	//
	// Storage
	//

	public bool storage_Upload(string fileName_, string msgToSend_)
	{
		return false;
	}

	public bool storage_Download(string fileName_)
	{
		return false;
	}

}
