using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using GoogleMobileAds.Api;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 9 (pop-ups and settings), 10 (credits) and 11 (ads).
public class PopupAdCreditTests
{
	static AppMainUI_Breaker2_NGUI UI { get { return (AppMainUI_Breaker2_NGUI)gameGlobal.gameUI; } }
	static AudioSource Bgm { get { return GameSound.inst.transform.Find("bgm").GetComponent<AudioSource>(); } }
	static GameObject Shop(string path) { return UI.shopScript.transform.Find(path).gameObject; }

	static void Click(string name)
	{
		Assert.True(Program.Click(name), name);
		Program.Frames(Program.ReactFrames);
	}

	// A returning player passes the title into the shop.
	static void ToShop()
	{
		gameData.userData.PlayingCount = 1;
		Click("BTN_Start");
	}

	// The first shop entry queues the reservation pop-up; it opens once nothing else is open.
	static void CloseReservation()
	{
		Isolated.RunUntil(() => PopUpManager.PopUpReservation.activeSelf, 5);
		Click("PopUpReservation(Clone)/BTN_Close");
		Assert.False(PopUpManager.PopUpReservation.activeSelf);
	}

	[Fact]
	public void PopUpsOpenAndCloseAndSettingsChangeSoundSlotLanguageAndHelp() { Isolated.Run(Settings); }

	static void Settings()
	{
		Isolated.Boot();
		ToShop();
		Isolated.RunUntil(() => PopUpManager.PopUpReservation.activeSelf, 5);
		Assert.Equal("X 5000", Shop("PopUpReservation(Clone)/frame1/content1/text").GetComponent<UILabel>().text);
		CloseReservation();

		// The start pop-up opens from the restart button and closes without starting a run.
		Click("BTN_ReStart");
		GameObject check = Shop("PopUpCheckScroll(Clone)");
		Assert.True(check.activeSelf);
		Click("PopUpCheckScroll(Clone)/BTN_Close");
		Assert.False(check.activeSelf);
		Assert.True(UI.shopUi.activeSelf && !UI.stageUi.activeSelf);

		Click("BTN_Setting");
		Assert.True(PopUpManager.PopUpSetting.activeSelf);
		Click("SET_bgmSND");
		Assert.True(Bgm.mute);
		Click("SET_fxSND");
		Assert.All(GameSound.inst.transform.Find("fxLimit").GetComponents<AudioSource>(), s => Assert.True(s.mute));
		Click("btnL");
		Assert.True(gameData.userData.isSlotPosChange);

		Click("SET_language");
		GameObject setting = Shop("PopUpSetting(Clone)/frame1/Setting"), language = Shop("PopUpSetting(Clone)/frame1/Language");
		Assert.True(language.activeSelf && !setting.activeSelf);
		Click("SET_Japanese");
		Assert.Equal("Japanese", Localization.language);
		Assert.Equal(gameData.UserData.GameLanguage.Japanese, gameData.userData.language);
		Assert.Same(UI.font_jp, UI.defaultFont.replacement);
		// Close on the language page goes back to the settings page.
		Click("PopUpSetting(Clone)/BTN_Close");
		Assert.True(PopUpManager.PopUpSetting.activeSelf && setting.activeSelf && !language.activeSelf);

		// Help opens the web view in the chosen language in place of the settings; its close brings them back.
		WebView.inst.URL_jpHelp = "https://help.example/jp";
		Click("SET_clientCentre");
		Assert.False(PopUpManager.PopUpSetting.activeSelf);
		Assert.True(Shop("BTN_WebClose").activeSelf);
		Assert.Equal("https://help.example/jp", Object.FindObjectOfType<WebViewObject>().Url);
		Click("BTN_WebClose/BTN_close");
		Assert.Null(Object.FindObjectOfType<WebViewObject>());
		Assert.True(PopUpManager.PopUpSetting.activeSelf);
		Click("PopUpSetting(Clone)/BTN_Close");
		Assert.False(PopUpManager.PopUpSetting.activeSelf);
	}

	// The active planet of the credits (every stage is hidden when they start).
	static Stage Planet() { return Object.FindObjectOfType<Stage>(); }

	[Fact]
	public void CreditsFromSettingsFlyPlanetsOverFasterStarsAndReturnToShop() { Isolated.Run(Credits); }

	static void Credits()
	{
		// A player who has seen the shop before: its first entry queues no pop-up.
		Isolated.Boot();
		gameConfig.opt.shopEnterTotalCount = 1;
		ToShop();
		Program.Frames(120); // the shop's intro ends
		StarBkgndScroller stars = gameGlobal.backGround;
		float calm = stars.maxSpeedOfStars;

		Click("BTN_Setting");
		Click("SET_credit");
		Assert.False(PopUpManager.PopUpSetting.activeSelf);
		Assert.True(UI.creditUi.activeSelf && !UI.shopUi.activeSelf);
		Assert.True(Bgm.mute);
		Assert.Equal(gameGlobal.stageManager.startsSpeed, stars.maxSpeedOfStars);
		Assert.True(gameGlobal.stageManager.startsSpeed > calm);
		Transform star = stars.transform.GetChild(0);
		float y = star.position.y;
		Program.Frames(10);
		Assert.NotEqual(y, star.position.y);

		Isolated.RunUntil(() => Planet() != null, 3);
		Stage planet = Planet();
		Assert.Equal(0, planet.m_iStageNum % gameConfig.stage.StageBossUnit);
		float scale = planet.transform.localScale.x;
		Program.Frames(30);
		Assert.True(planet.transform.localScale.x < scale);

		// A tap returns to the shop, restores stars and music, and the settings come back.
		Click("Credit/BTN_bkg");
		Assert.True(UI.shopUi.activeSelf && !UI.creditUi.activeSelf);
		Assert.Equal(calm, stars.maxSpeedOfStars);
		Assert.False(Bgm.mute);
		Isolated.RunUntil(() => PopUpManager.PopUpSetting.activeSelf, 5);

		// A second visit replays them; a player past the last stage (loops) sees only stages that exist.
		gameData.userData.reachStage = 10 * gameConfig.stage.FinalStage;
		Click("SET_credit");
		Assert.True(UI.creditUi.activeSelf);
		int appeared = 0;
		HashSet<Stage> seen = new HashSet<Stage>();
		for (int f = 0; f < 8 * 60; f++)
		{
			Stage[] now = Object.FindObjectsOfType<Stage>();
			appeared += now.Count(st => !seen.Contains(st));
			seen = new HashSet<Stage>(now);
			Program.Frames(1);
		}
		Assert.True(appeared >= 3, "planets shown: " + appeared);
	}

	[Fact]
	public void AdsRectOnColdStartCycleInterstitialEveryNthShopEntryRewardThroughCallback() { Isolated.Run(Ads); }

	static void Ads()
	{
		Isolated.Boot();
		// Firebase's remote config answers on a worker thread with the cycles (interstitial every 2nd entry).
		Assert.True(SpinWait.SpinUntil(() => gameConfig.opt.adCase_2_MaxCycle == 2, 5000));

		// The third app start counts 6 (load and title count one each): the rect ad's cycle of 3.
		gameData.userData.appStartCount = 5;
		ToShop();
		Assert.True(PopUpManager.ShowRectAD != null && PopUpManager.ShowRectAD.activeSelf);
		// The queued reservation pop-up waits behind the ad.
		Program.Frames(120);
		Assert.False(PopUpManager.PopUpReservation.activeSelf);
		Click("ShowRectAD(Clone)/BTN_close");
		Assert.Null(PopUpManager.ShowRectAD);
		CloseReservation();

		// Interstitials: shown with the music paused, which resumes after it closes.
		List<bool> playingAtClose = new List<bool>();
		Action closed = AD_Player_1.on_Interstitial_Closed;
		AD_Player_1.on_Interstitial_Closed = () => { playingAtClose.Add(Bgm.isPlaying); closed(); };
		for (int entry = 2; entry <= 3; entry++)
		{
			Click("BTN_Setting");
			Click("SET_credit");
			Click("Credit/BTN_bkg");
			Isolated.RunUntil(() => PopUpManager.PopUpSetting.activeSelf, 5);
			Click("PopUpSetting(Clone)/BTN_Close");
		}
		Assert.Equal(new[] { false }, playingAtClose);
		Assert.Null(PopUpManager.ShowRectAD);
		Assert.True(Bgm.isPlaying);

		// A rewarded video gives its reward through the callback, on a later frame, with the music paused.
		List<bool> rewards = new List<bool>();
		bool playingAtReward = true;
		UI.shopScript.AdverWatch(r => { rewards.Add(r); playingAtReward = Bgm.isPlaying; });
		Assert.Empty(rewards);
		Program.Frames(1);
		Assert.Equal(new[] { true }, rewards);
		Assert.False(playingAtReward);
		Assert.True(Bgm.isPlaying);

		// No video ready and no network: the not-connected pop-up, and no reward.
		AD_Player_1.inst.vamp_clearLoaded();
		UI.shopScript.AdverWatch(r => rewards.Add(r));
		Isolated.RunUntil(() => PopUpManager.PopUpNotConnected.activeSelf, 5);
		Assert.Single(rewards);
		Click("PopUpNotConnected(Clone)/frame1/BTN_ok");
		Assert.False(PopUpManager.PopUpNotConnected.activeSelf);

		// Video loads that keep failing reload through the 20-call throttle.
		for (int f = 0; f < 30; f++)
		{
			AD_Player_1.adGameObject.SendMessage("VAMPLoadResult", "placement,False,net,no fill");
			Program.Frames(1);
		}
		Assert.InRange(AD_Player_1.inst.VampLoadCallCount, 1, 20);

		// A rect ad shown again replaces its view, and the replaced one goes.
		FieldInfo rect = typeof(AD_Player_1).GetField("mRectSuccess", BindingFlags.NonPublic | BindingFlags.Instance);
		AD_Handler_for_LANNEZO.inst.showRectAD();
		BannerView first = (BannerView)rect.GetValue(AD_Player_1.inst);
		AD_Handler_for_LANNEZO.inst.showRectAD();
		Assert.True(first.Destroyed && !first.Visible);

		// The video placement follows the device language: simplified Chinese the CN set, traditional the TW set.
		try
		{
			Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "ChineseSimplified");
			AD_Const.InitByLang();
			Assert.Equal("YOUR_VAMP_PLACEMENT_ID_CN", AD_Const.value.vamp_placementID);
			Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "ChineseTraditional");
			AD_Const.InitByLang();
			Assert.Equal("YOUR_VAMP_PLACEMENT_ID_TW", AD_Const.value.vamp_placementID);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", null); }
	}
}
