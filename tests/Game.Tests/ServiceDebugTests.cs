using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 14 (backend calls), 15 (platform services) and 16 (debug panel).
public class ServiceDebugTests
{
	// A valid AES-256 key, given to the server and to gameConfig (the shipped placeholder is no valid key size).
	const string Key = "0123456789abcdef0123456789abcdef";
	static string Env { get { return gameConfig.web_Protocol.env; } }
	static gameData.LocalUser User { get { return gameData.localUser; } }

	// The game's server on a free local port, the game started, and WWW sent there; the server stops at the end.
	static void WithBackend(Action<WebProtocol, string> body)
	{
		Backend.BackendServer server = new Backend.BackendServer();
		string url = "http://127.0.0.1:" + server.Start(0, Key);
		Environment.SetEnvironmentVariable("GAME_WWW_HOSTS", "api.game-backend.example=" + url + ",billing.game-backend.example=" + url);
		try
		{
			string dir = Isolated.Boot();
			gameConfig.web_Protocol.key_Encryption = Key;
			body(WebProtocol.inst, url);
			Assert.Contains("\"api_key\":\"" + User.api_key + "\"", File.ReadAllText(Path.Combine(dir, "gameData")));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_WWW_HOSTS", null);
			server.Stop();
		}
	}

	static bool? Online(WebProtocol wp)
	{
		bool? online = null;
		wp.checkInternetConnection(b => online = b);
		// The request runs in real time: each frame waited also gives it 10 ms.
		Isolated.RunUntil(() => { System.Threading.Thread.Sleep(10); return online != null; }, 2);
		return online;
	}

	[Fact]
	public void BackendJoinsLogsInAndMovesCoinsAndNoNetworkIsOffline() { Isolated.Run(BackendCalls); }

	static void BackendCalls()
	{
		WithBackend((wp, url) =>
		{
			Assert.True(wp.TryJoin("", Env));
			string id = User.user_id, key = User.api_key;
			Assert.NotEqual("", id);
			// The join data decrypts to the JSON it was made from.
			string join = wp.CreateJsonJoinData(id, Env), iv = wp.GetRandomHex16();
			Assert.Equal(join, wp.AESDecrypt256(wp.AESEncrypt256(join, Key, iv), Key, iv));
			Assert.True(wp.TryLogin(id, Env, key));
			Assert.True(wp.TryCoinCharge(id, Env, 1, key, gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.AD_PRODUCT1));
			Assert.True(wp.TryCoinCharge(id, Env, 1, key, gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.AD_PRODUCT1));
			Assert.Equal(2, gameData.diaDt.webFreeDia);
			Assert.True(wp.TrySpendCoinByNumber(id, Env, 1, key, 0, 1));
			Assert.Equal(1, gameData.diaDt.webFreeDia);
			Assert.True(wp.TryKeyUpdate(id, Env));
			Assert.NotEqual(key, User.api_key);
			key = User.api_key;
			Assert.True(wp.TryUserBalance(id, Env, 1, key));
			Assert.True(wp.TryDataUpdate(id, key, Env));
			Assert.True(wp.TryMovie_Kpi(id, Env, key, gameConfig.WEB_Protocol.GBN.WATCHING_FINISH, "vamp"));

			// The heartbeat answers every call time with the user, who is stored again.
			Assert.True(wp.TryHeartBeat(1f, id, Env, key));
			User.user_id = "";
			Isolated.RunUntil(() => User.user_id == id, 2);

			// google.com is not mapped: there is no network, and a backend call without it fails.
			Assert.False(Online(wp));
			Environment.SetEnvironmentVariable("GAME_WWW_HOSTS", null);
			Assert.False(wp.TryUserBalance(id, Env, 1, key));
		});
	}

	[Fact]
	public void BackendErrorCodesTakeTheirRecoveryPaths() { Isolated.Run(BackendErrors); }

	static void BackendErrors()
	{
		WithBackend((wp, url) =>
		{
			Assert.True(wp.TryJoin("", Env));
			string id = User.user_id, key = User.api_key;
			Assert.True(wp.TryCoinCharge(id, Env, 1, key, gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.AD_PRODUCT1));

			// 1002 (too few coins) and an unverified store receipt: false, the coins stay.
			Assert.False(wp.TrySpendCoinByItem(id, Env, 1, key, gameConfig.WEB_Protocol.PRODUCT.USE_PRODUCT.ULTIMATE_CANON));
			Assert.False(wp.TryCoinCharge(id, Env, 0, key, gameConfig.WEB_Protocol.PRODUCT.CHARGE_PRODUCT.IOS_PRODUCT1, "receipt"));
			Assert.Equal(1, gameData.diaDt.webFreeDia);

			// 201 (a stale api key): a key update, then a login with the new key.
			Assert.True(wp.TryUserBalance(id, Env, 1, "stale"));
			Assert.NotEqual(key, User.api_key);
			Assert.True(wp.TryLogin(id, Env, User.api_key));
			// An error reply that is a plain JSON object takes the same path.
			key = User.api_key;
			Assert.True(wp.ProcessResultError("{\"code\":201,\"message\":\"error\",\"detail\":{}}", id, Env));
			Assert.NotEqual(key, User.api_key);

			// 200 (an unknown user): a join under that id, then the balance; the call counts as recovered.
			Assert.True(wp.TryLogin("newcomer", Env, "none"));
			Assert.True(User.join);
			Assert.Equal("newcomer", User.user_id);
			Assert.Equal(0, gameData.diaDt.webFreeDia);

			// One heartbeat loop at a time.
			Assert.True(wp.TryHeartBeat(300f, User.user_id, Env, User.api_key));
			Assert.False(wp.TryHeartBeat(300f, User.user_id, Env, User.api_key));

			Environment.SetEnvironmentVariable("GAME_WWW_HOSTS", "google.com=" + url);
			Assert.True(Online(wp));
		});
	}

	[Fact]
	public void BootSceneLoadsMainAndServicesReportStartSignInAndPlay() { Isolated.Run(Services); }

	static void Services()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N")));
			Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "7");
			Scenes.RegisterAll();
			SceneManager.LoadScene("dev_title");
			Isolated.RunUntil(() => gameGlobal.gameState == GameState.TitleScreen, 20);
			Assert.Null(Object.FindObjectOfType<dev_title>());
			// The boot scene stamped its first loading phase while the main scene stood loaded, not activated.
			Assert.InRange(gameData.instPlayData.loading_FirstPhaseDoneTime, gameData.instPlayData.loading_StartedTime, gameData.instPlayData.loading_MainSceneStarted);
			Assert.NotNull(GameObject.Find("_mobile_insight_").GetComponent<MobileInsight>());
			Assert.Contains("[MobileInsight] session start", log.ToString());

			// Firebase: anonymous sign-in and login event; remote config overrides the local ad cycle (4).
			Isolated.RunUntil(() => gameConfig.opt.adCase_2_MaxCycle == 2, 2);
			Assert.Contains("[FirebaseAnalytics] event login", log.ToString());
			Assert.Contains("user property sign_up_method=Anonymous", log.ToString());
			Assert.Contains("[PlayGames] signed in", log.ToString());

			// A run: start, stage clears (a strong ball) and the end when the score pop-up closes.
			gameData.playerLeveldt.addBallDmgLevel(20);
			Program.Run("click BTN_Start");
			Assert.Contains("event StageProgress GameStartStage=2", log.ToString());
			Assert.Contains("event PlayerLevelData LvBall=21 ", log.ToString());
			Program.Frames(180);
			Input.TouchDown(Screen.width / 2, 900);
			Isolated.Play(() => log.ToString().Contains("event StageProgress StageClear=2"), 30);
			Input.TouchUp();
			Isolated.RunUntil(() => PopUpManager.PopUpScore != null && PopUpManager.PopUpScore.activeSelf, 40);
			Program.Run("click PopUpScore(Clone)/BTN_Close");
			Assert.Contains("event StageProgress LastPlayedStage=" + gameData.userData.reachStage, log.ToString());

			// The settings' achievement and leaderboard rows open Play Games' UIs.
			Program.Frames(120);
			Program.Run("click BTN_Setting");
			Program.Run("click SET_achievement");
			Program.Run("click SET_readerBoard");
			Assert.Contains("[PlayGames] achievements UI", log.ToString());
			Assert.Contains("[PlayGames] leaderboard UI LEADERBOARD_ID", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
		}

		// Play Games (signed in at the start): achievements once each and the best score.
		GameCenter gc = gameGlobal.gameCenter;
		Assert.True(gc.hasLogin());
		Assert.NotNull(gc.GetUserUniqueID());
		gc.unlockAchievement(GameCenter.Achiv.case1);
		gc.unlockAchievement(GameCenter.Achiv.case1);
		gc.reportBestScore(1234);
		Assert.Equal(new[] { "achievement ACHIEVEMENT_ID_1 100", "score 1234 LEADERBOARD_ID" }, PlayGamesPlatform.Instance.reports);
	}

	static UICamera NguiCamera { get { return Object.FindObjectOfType<UICamera>(); } }

	static void Click(string name)
	{
		Assert.True(Program.Click(name), name);
		Program.Frames(Program.ReactFrames);
	}

	// The debug button slides the panel in; once there it opens.
	static void OpenPanel()
	{
		Click("BTN_Debug");
		Program.Frames(30);
		Assert.Equal(0, NguiCamera.eventReceiverMask.value);
	}

	[Fact]
	public void DebugPanelCheatsChangeTheSaveAndItsStageStartsTheRun() { Isolated.Run(DebugPanel); }

	static void DebugPanel()
	{
		string dir = Isolated.Boot();
		gameData.userData.PlayingCount = 1;
		int mask = NguiCamera.eventReceiverMask.value;
		gameData.CoinData c = gameData.coinDt;
		string ballCost = c.ballReinforceCost, rocketCost = c.rocketReinforceCost;
		OpenPanel();
		Assert.False(Program.Click("BTN_Start"));

		foreach (string b in new[] { "TGL_ShowFPS", "TGL_StageSet", "BTN_GetCoin", "BTN_GetFreeDia", "BTN_GetChargedDia", "BTN_UpgradeLevelUp", "BTN_ItemLevelUp", "BTN_UnLockRocket" })
			Click(b);
		Program.Run("slide SLD_StageSet 12");
		Program.Frames(60);
		Assert.StartsWith("60.00", GameObject.Find("DebugCanvas").transform.Find("FPS").GetComponent<Text>().text);
		Assert.Equal("1005000", c.holdingCoin);
		Assert.Equal(B2_CoinNotation.ConvetNotationChange("1005000"), ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript.m_LabalCoinInfo.text);
		Assert.Equal(new ulong[] { 10, 10 }, new[] { gameData.diaDt.freeDia, gameData.diaDt.chargeDia });
		Assert.Equal(new[] { 11, 11, 11, 11, 11 }, new[] { gameData.playerLeveldt.ballDmgLevel, gameData.playerLeveldt.barScaleLevel, gameData.playerLeveldt.miniGunLevel, gameData.playerLeveldt.rocketLevel, gameData.playerLeveldt.lazerLevel });
		Assert.NotEqual(ballCost, c.ballReinforceCost);
		Assert.NotEqual(rocketCost, c.rocketReinforceCost);
		Assert.Equal(gameData.UserData.ItemUnLock.Rocket, gameData.userData.itemUnLock);
		Assert.Equal(12, gameData.userData.curStage);

		// Closing gives taps back to the game and saves both files.
		Click("BTN_Debug");
		Program.Frames(30);
		Assert.Equal(mask, NguiCamera.eventReceiverMask.value);
		Assert.Contains("\"isStartStageSet\":true", File.ReadAllText(Path.Combine(dir, "cfg_1")));
		Assert.Contains("\"holdingCoin\":\"1005000\"", File.ReadAllText(Path.Combine(dir, "gameData")));

		// The shop's restart starts the run at the stage set on the slider.
		Click("BTN_Start");
		Isolated.RunUntil(() => PopUpManager.PopUpReservation.activeSelf, 5);
		Click("PopUpReservation(Clone)/BTN_Close");
		Click("BTN_ReStart");
		Assert.Equal("12", GameObject.Find("PopUpCheckScroll(Clone)").transform.Find("frame1/Label_stage").GetComponent<UILabel>().text);
		Click("PopUpCheckScroll(Clone)/frame1/BTN_Start");
		Assert.Equal(12, gameData.userData.curStage);

		// The app pausing with the panel open closes it as well.
		OpenPanel();
		Application.Pause(true);
		Assert.Equal(mask, NguiCamera.eventReceiverMask.value);
	}

	[Fact]
	public void DebugPanelControlsMoveInTheirParentMapZeroAndStopTheirFades() { Isolated.Run(DebugControls); }

	static void DebugControls()
	{
		Isolated.Boot();
		gameData.userData.PlayingCount = 1;
		GameObject canvas = GameObject.Find("DebugCanvas");
		Transform panel = canvas.transform.Find("DebugPanel");
		UGUI_MoveSelf mover = panel.GetComponent<UGUI_MoveSelf>();
		// A mover set to local positions, in a canvas away from the world's origin, slides in and out within it.
		mover.localPosition = true;
		canvas.transform.position = new Vector3(3f, 4f, 0f);
		OpenPanel();
		Assert.Equal(mover.pivotTo.localPosition, panel.localPosition);
		Click("BTN_Debug");
		Program.Frames(30);
		Assert.Equal(mover.pivotFrom.localPosition, panel.localPosition);

		// Number options over -10..10: the value 0 puts the bar and the slider at their middle.
		GameObject sbo = Scenes.Node(canvas, "NUM_Scroll");
		Scrollbar sb = Scenes.Add<Scrollbar>(sbo, "Scrollbar");
		Scenes.Add<Text>(sbo, "txt_value");
		UGUI_NumberOptionScrollbarControl sbc = Scenes.Get<UGUI_NumberOptionScrollbarControl>(sbo);
		sb.onValueChanged.AddListener(v => sbc.scrollbar_valueChanged_byUI());
		sbc.minValue = -10f;
		sbc.maxValue = 10f;
		sbc.setValue(10f);
		sbc.setValue(0f);
		Assert.Equal(new[] { 0.5f, 0f }, new[] { sb.value, sbc.currentValue });
		GameObject sdo = Scenes.Node(canvas, "NUM_Slider");
		Slider sd = Scenes.Add<Slider>(sdo, "Slider");
		Scenes.Add<Text>(sdo, "TXT_SliderValue");
		UGUI_NumberOptionSliderControl sdc = Scenes.Get<UGUI_NumberOptionSliderControl>(sdo);
		sd.onValueChanged.AddListener(sdc.onValueChanged);
		sdc.manualSetup(-10f, 10f, 5f);
		sdc.manualSetValue(10f);
		sdc.manualSetValue(0f);
		Assert.Equal(new[] { 0.5f, 0f }, new[] { sd.value, sdc.currentValue });

		// A fade without its CanvasGroup switches itself off quietly.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Assert.False(Scenes.Get<UIObjectAlphaAnimate_UGUI>(Scenes.Node(canvas, "NoGroup")).enabled); }
		finally { Console.SetOut(console); }
		Assert.DoesNotContain("Exception", log.ToString());

		// A looping fade stops while its object is off and starts over when it is on again.
		GameObject fo = Scenes.Node(canvas, "Fade", false);
		CanvasGroup group = Scenes.Get<CanvasGroup>(fo);
		UIObjectAlphaAnimate_UGUI fade = Scenes.Get<UIObjectAlphaAnimate_UGUI>(fo);
		fade.m_fFirst_Duration = 0.2f;
		fade.m_fFirst_AlphaTo = 1f;
		fade.m_isLoof = true;
		fade.m_fDuration = 1f;
		fade.m_fAlphaFrom = 1f;
		for (int i = 0; i < 2; i++)
		{
			fo.SetActive(true);
			Program.Frames(40);
			Assert.True(group.alpha < 1f);
			fo.SetActive(false);
			float alpha = group.alpha;
			Program.Frames(20);
			Assert.Equal(alpha, group.alpha);
			Assert.False(LeanTween.isTweening(fo));
		}
	}
}
