/*
 * Drives the game end to end through its scenes, simulated touches and clicks, and frame stepping.
 * It then checks UI objects, gameData and gameConfig state, and the JSON save files read back from
 * disk. Each fact hands a static body to Isolated.Run; most bodies begin with Isolated.Boot, which
 * returns the data directory, and share StartStage to get from the title to a stage. Waits use
 * Isolated.RunUntil or Isolated.Play with a condition and a limit, while Program.Frames steps a
 * fixed count. Facts that run two bodies in a row pass the save between them through
 * GAME_DATA_DIR, so the second body relies on the first leaving that variable set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 1-4 and 12: app start, title, a stage, timer and game over, save/pause/resume/quit, played through
// host/'s scenes and the typed commands' entry points.
public class GameRunTests
{
	/// <summary>
	/// Casts the global UI and mode to the concrete types these facts inspect.
	/// </summary>
	static AppMainUI_Breaker2_NGUI UI { get { return (AppMainUI_Breaker2_NGUI)gameGlobal.gameUI; } }
	static B2_30Mod_Main Mode { get { return (B2_30Mod_Main)gameGlobal.gameMod; } }
	/// <summary>
	/// Looked up anew on every access, so it gives null once no MainBall exists, as the time-over
	/// check expects.
	/// </summary>
	static MainBall Ball { get { return Object.FindObjectOfType<MainBall>(); } }
	static UITimer Timer { get { return UI.stageUi.GetComponentInChildren<UITimer>(); } }
	/// <summary>
	/// Reads the file from disk on each call, so asserts see what was written, not the state in
	/// memory.
	/// </summary>
	static JObject Saved(string dir, string file) { return JObject.Parse(File.ReadAllText(Path.Combine(dir, file))); }

	// Title tap into a first-timer's stage, up to the paddle and the resting ball.
	static void StartStage()
	{
		Assert.True(Program.Click("BTN_Start"));
		// Both conditions are needed: the ball object must exist and the paddle must be active
		// before touches can play.
		Isolated.RunUntil(() => Ball != null && gameGlobal.player.gameObject.activeSelf, 10);
	}


	[Fact]
	public void FirstStartCreatesSaveWithFirstPlayDefaultsAndReachesTitle() { Isolated.Run(FirstStart); }

	/// <summary>
	/// The directory is not created here; the asserts below expect the game to create it and write
	/// both files into it.
	/// </summary>
	static void FirstStart()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "7");
		Scenes.RegisterAll();
		SceneManager.LoadScene("main");
		// Three frames after loading the main scene the bar has moved past its start value but not
		// finished.
		Program.Frames(3);
		InGameLogoLoadingBar_NGUI bar = Object.FindObjectOfType<InGameLogoLoadingBar_NGUI>();
		Assert.InRange(bar.logoProgressBar.fillAmount, bar.startValue, 0.99f);
		// A tap while the scenes still load does nothing.
		Assert.True(gameGlobal.totalLoadingProgress < 1);
		Assert.True(Program.Click("BTN_Start"));
		Program.Frames(2);
		Assert.Equal(0, gameData.userData.PlayingCount);
		Assert.NotEqual(GameState.MissionStarted, gameGlobal.gameState);
		Assert.True(UI.btnGameStart.gameObject.activeInHierarchy);

		// Once the title is reached, loading is exactly complete, the bar is hidden and every
		// configured stage is registered.
		Isolated.RunUntil(() => gameGlobal.gameState == GameState.TitleScreen, 20);
		Assert.Equal(1f, gameGlobal.totalLoadingProgress);
		Assert.False(bar.gameObject.activeSelf);
		Assert.Equal(gameConfig.stage.FinalStage, gameGlobal.stageManager.GDicStages.Count);
		Assert.NotNull(UI.shopScript);
		Assert.NotNull(gameGlobal.backGround);
		Assert.True(UI.btnGameStart.gameObject.activeInHierarchy);
		Assert.Equal("English", Localization.language);
		Assert.Same(UI.font_kr, UI.defaultFont.replacement);

		JObject data = Saved(dir, "gameData");
		Assert.True(File.Exists(Path.Combine(dir, "cfg_1")));
		// First-play defaults: 5000 holding coins, which the time-over check adds the run's coins
		// to, and reinforcement costs sized for level 1.
		Assert.Equal("5000", (string)data["coinDt"]["holdingCoin"]);
		Assert.Equal(UI_Shop.ResizeBallReinforceCost(1).ToString(), (string)data["coinDt"]["ballReinforceCost"]);
		Assert.Equal(UI_Shop.ResizeLazerReinforceCost().ToString(), (string)data["coinDt"]["lazerReinforceCost"]);
		Assert.NotEqual("", (string)data["coinDt"]["randomBoxCost"]);
		Assert.Equal(3, (int)data["invenDt"]["ranItemNum"]);
		Assert.Equal(gameConfig.ShopData.lazerUnlockAdverCount, (int)data["shopDt"]["lazerItemUnlockAdverCount"]);
		Assert.Equal(gameData.userData.dmgMainBall, (float)data["userData"]["dmgMainBall"]);
		// The damage is written to the file and, on first play, is above 1.
		Assert.True(gameData.userData.dmgMainBall > 1);
	}

	[Fact]
	public void FirstTimerTapStartsAStageReturningPlayerTapOpensTheShop()
	{
		Isolated.Run(FirstTimerTap);
		// ReturningTap boots from the directory GAME_DATA_DIR names, so it relies on
		// FirstTimerTap's boot having left the variable pointing at its save.
		Isolated.Run(ReturningTap);
	}

	static void FirstTimerTap()
	{
		Isolated.Boot();
		Assert.True(Program.Click("BTN_Start"));
		Program.Frames(2);
		Assert.Equal(GameState.MissionStarted, gameGlobal.gameState);
		Assert.True(UI.stageUi.activeSelf);
		Assert.False(UI.shopUi.activeSelf);
		Assert.False(UI.btnGameStart.gameObject.activeSelf);
		// Starting the stage hides the title's first child object along with the start button and
		// the shop.
		Assert.False(((AppMain_Breaker2)gameGlobal.main).titleObjectHandler.transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(1, gameData.userData.PlayingCount);
		Application.Quit();
	}

	static void ReturningTap()
	{
		Isolated.Boot(Environment.GetEnvironmentVariable("GAME_DATA_DIR"));
		// A count of 1 read back from disk shows that the first run's stage start reached the save
		// file.
		Assert.Equal(1, gameData.userData.PlayingCount);
		Assert.True(Program.Click("BTN_Start"));
		Program.Frames(2);
		Assert.True(UI.shopUi.activeSelf);
		Assert.False(UI.stageUi.activeSelf);
		Assert.False(UI.btnGameStart.gameObject.activeSelf);
		Assert.NotEqual(GameState.MissionStarted, gameGlobal.gameState);
		// A tap that opens the shop starts no stage and leaves the play count at 1.
		Assert.Equal(1, gameData.userData.PlayingCount);
	}

	[Fact]
	public void ARestartWhileTheGameModeSleepsWakesItAndStartsTheStage() { Isolated.Run(RestartAsleep); }

	// The game mode's object is deactivated (asleep) when the first-timer's tap restarts the game.
	static void RestartAsleep()
	{
		Isolated.Boot();
		// Deactivated before the tap, so the start path has to reactivate it for stage 1's eight
		// blocks to appear.
		Mode.gameObject.SetActive(false);
		StartStage();
		Assert.True(Mode.gameObject.activeSelf);
		Assert.Equal(1, gameData.userData.curStage);
		Assert.Equal(8, gameGlobal.blockManager.GetCurrentLiveBlocks().Count);
	}

	[Fact]
	public void FirstTouchLaunchesBallHitsAndBreaksBlocksForCoinsAndClearsTheStage() { Isolated.Run(PlayStage); }

	[Fact]
	public void ABigBallRestsOnThePaddleAndBreaksNothingBeforeTheFirstTouch() { Isolated.Run(BigBallIntro); }

	// A saved ball damage level of 60 (a big, strong ball): the intro breaks nothing before the first touch.
	static void BigBallIntro()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// Writes a file holding only this one key before booting, so the directory is created
		// first.
		File.WriteAllText(Path.Combine(dir, "gameData"), "{\"playerLeveldt\":{\"ballDmgLevel\":60}}");
		Isolated.Boot(dir);
		StartStage();
		Isolated.RunUntil(() => Mode.m_isIntroEnd, 10);
		// Sixty frames past the intro end leave all eight blocks whole and the ball still resting.
		Program.Frames(60);
		Assert.Equal(8, gameGlobal.blockManager.GetCurrentLiveBlocks().Count);
		Assert.False(Ball.GSBallInfo.m_isLive);
	}

	[Fact]
	public void ABlockShowsTheDamageSpriteOfItsLifeQuarter() { Isolated.Run(DamageBands); }

	// Balls that take a fifth of a block's life a hit: four sprites, one for each quarter of life lost.
	static void DamageBands()
	{
		Isolated.Boot();
		StartStage();
		List<B2_Block> blocks = gameGlobal.blockManager.GetCurrentLiveBlocks();
		Input.TouchDown(Screen.width / 2, 900);
		Program.Frames(2);
		// With every ball dealing 20 % of the first block's max life, a block at 100 life loses 20
		// a hit: 80 after one hit, 40 after three.
		foreach (Ball b in gameGlobal.ballManager.GBalls.SelectMany(k => k)) b.GSBallInfo.m_fDMG = blocks[0].m_BlockInfo.m_fMaxLife * 0.2f;
		B2_Block hit = null;
		// The bounds are strict, and the first block found is stored in hit as a side effect, so
		// the asserts after each wait read that block.
		Func<float, float, bool> lifeIn = (lo, hi) => (hit = blocks.FirstOrDefault(b => b.m_BlockInfo.m_fLife > lo * b.m_BlockInfo.m_fMaxLife && b.m_BlockInfo.m_fLife < hi * b.m_BlockInfo.m_fMaxLife)) != null;
		// 80 % of its life left: still the first sprite.
		Isolated.Play(() => lifeIn(0.75f, 1f), 10);
		Assert.Equal(0, hit.m_BlockInfo.m_iCurSprite);
		// 40 % left: the third.
		Isolated.Play(() => lifeIn(0.25f, 0.5f), 20);
		Assert.Equal(2, hit.m_BlockInfo.m_iCurSprite);
		Assert.Same(hit.m_BlockInfo.m_DmgSprite[2], hit.GetComponent<SpriteRenderer>().sprite);
	}

	static void PlayStage()
	{
		Isolated.Boot();
		StartStage();
		Assert.Equal(1, gameData.userData.curStage);
		Assert.False(Ball.GSBallInfo.m_isLive);
		List<B2_Block> blocks = gameGlobal.blockManager.GetCurrentLiveBlocks();
		Assert.Equal(8, blocks.Count);

		// A touch launches the ball upward, and the live balls in group 1 number the ball count
		// level.
		Input.TouchDown(Screen.width / 2, 900);
		Program.Frames(2);
		Assert.True(Ball.GSBallInfo.m_isLive);
		Assert.True(Ball.GSBallPhy.GPhyInfo.m_vDir.y > 0);
		Assert.Equal(gameData.playerLeveldt.ballCountLevel, gameGlobal.ballManager.GBalls[1].Count(b => b.GSBallInfo.m_isLive));
		// The paddle follows the finger, except in the masked corner of the item slots.
		Input.TouchMove(Screen.width - 20, 80);
		Program.Frames(10);
		// A touch at the masked corner leaves the paddle at x 0; one 150 px right of centre puts
		// it at 1.5 units.
		Assert.Equal(0f, gameGlobal.player.transform.position.x, 3);
		Input.TouchMove(Screen.width / 2 + 150, 900);
		Program.Frames(10);
		Assert.Equal(1.5f, gameGlobal.player.transform.position.x, 2);

		// A hit takes life off a block; one whose life runs out breaks and its score goes to the run's coins.
		Isolated.Play(() => blocks.Any(b => b.m_BlockInfo.m_fLife < b.m_BlockInfo.m_fMaxLife && b.m_BlockInfo.m_isLive), 10);
		B2_Block hit = blocks.First(b => b.m_BlockInfo.m_fLife < b.m_BlockInfo.m_fMaxLife);
		Sprite[] bands = hit.m_BlockInfo.m_DmgSprite;
		Assert.True(hit.m_BlockInfo.m_iCurSprite > 0);
		// The sprite index is clamped to the last sprite before the renderer's sprite is compared
		// with it.
		Assert.Same(bands[Math.Min(hit.m_BlockInfo.m_iCurSprite, bands.Length - 1)], hit.GetComponent<SpriteRenderer>().sprite);
		Isolated.Play(() => blocks.Any(b => !b.m_BlockInfo.m_isLive), 10);
		// The coins so far equal the summed scores of the broken blocks, summed as long and
		// compared as ulong.
		Func<ulong> broken = () => (ulong)blocks.Where(b => !b.m_BlockInfo.m_isLive).Sum(b => (long)b.m_BlockInfo.m_Score);
		Assert.Equal(broken(), (ulong)gameData.coinDt.getCoin);
		Assert.False(blocks.First(b => !b.m_BlockInfo.m_isLive).gameObject.activeSelf);
		Assert.Equal(gameData.coinDt.getCoin.ToString(), UI.score.m_Label_ScoreValue.text);

		// The last block leads to the next stage.
		Isolated.Play(() => gameData.userData.curStage == 2, 25);
		Assert.Equal(broken(), (ulong)gameData.coinDt.getCoin);
		Assert.Equal(2, gameData.userData.reachStage);
		Assert.Equal(8, gameGlobal.blockManager.GetCurrentLiveBlocks().Count);
		// Stage 2 brings eight new blocks, raises reachStage to 2, and the ball stays live across
		// the change.
		Assert.True(Ball.GSBallInfo.m_isLive);
	}

	[Fact]
	public void LostBallCostsFiveSecondsTimerEndsInScorePopUpThatClosesIntoShopWithCoinsSaved() { Isolated.Run(TimeOver); }

	static void TimeOver()
	{
		string dir = Isolated.Boot();
		StartStage();
		Assert.Equal("30", Timer.m_Label_TimeValue.text);
		MainBall ball = Ball;
		Input.TouchDown(Screen.width / 2, 900);
		// Waits for the first coins so that the ball is in play before the paddle moves away.
		Isolated.RunUntil(() => gameData.coinDt.getCoin > 0, 5);

		// The paddle moves away; the main ball falls past it: 5 s off, then it rests on the paddle
		// until the finger lifts.
		Input.TouchMove(Screen.width - 40, 900);
		Isolated.RunUntil(() => !ball.GSBallInfo.m_isLive, 5);
		float left = Timer.m_fTime, at = Time.time;
		Isolated.RunUntil(() => Mode.m_isDeadAndMainballReShoot, 1);
		// Expected time = time left at the loss, minus the time since, minus the penalty. For
		// example, 24 s left, 0.2 s elapsed and a 5 s penalty give 18.8.
		Assert.Equal(left - (Time.time - at) - gameConfig.rules_30Mod.penaltyTime, Timer.m_fTime, 3);
		Program.Frames(5);
		Assert.False(ball.GSBallInfo.m_isLive);
		// Until the finger lifts, the lost ball sits at the paddle's x; TouchUp relaunches it.
		Assert.Equal(gameGlobal.player.transform.position.x, ball.transform.position.x, 3);
		Input.TouchUp();
		Program.Frames(3);
		Assert.True(ball.GSBallInfo.m_isLive);

		// The last 5 s are counted down on screen.
		Input.TouchDown(Screen.width - 40, 900);
		Isolated.Play(() => Timer.m_fTime < 4.9f, 30);
		Assert.True(UI.last5SecNotify.targetSprite.gameObject.activeSelf);
		// Below 4.9 s the notice shows number sprite 4, and the label shows one decimal.
		Assert.Same(UI.last5SecNotify.numberSprite[4], UI.last5SecNotify.targetSprite.sprite2D);
		Assert.Matches(@"^4\.\d$", Timer.m_Label_TimeValue.text);
		Isolated.RunUntil(() => PopUpManager.PopUpScore.activeSelf, 6);
		string coins = gameData.coinDt.getCoin.ToString();
		Assert.Equal("0", Timer.m_Label_TimeValue.text);
		Assert.Null(Ball);
		Assert.Equal(coins, PopUpManager.PopUpScore.transform.Find("frame1/thisTimeScore/text").GetComponent<UILabel>().text);
		Program.Frames(120);
		// The pop-up shows the run's coins with the timer at 0 and the main ball gone; the stage
		// UI stays up until the pop-up closes.
		Assert.True(UI.stageUi.activeSelf);

		Assert.True(Program.Click("PopUpScore(Clone)/BTN_Close"));
		Program.Frames(2);
		Assert.False(UI.stageUi.activeSelf);
		Assert.True(UI.shopUi.activeSelf);
		// Closing moves the run's coins onto the 5000 default and resets them to 0. The save
		// records one play and the best run as these coins.
		Assert.Equal(B2_CoinNotation.PlusNumString("5000", coins), gameData.coinDt.holdingCoin);
		Assert.Equal(0d, gameData.coinDt.getCoin);
		JObject data = Saved(dir, "gameData");
		Assert.Equal(1, (int)data["userData"]["PlayingCount"]);
		Assert.Equal(coins, (string)data["coinDt"]["bestGetCoin"]);
	}

	[Fact]
	public void PauseAndQuitSaveBothFilesResumeReloadsWithDayCheckLaterStartRestores()
	{
		try
		{
			Isolated.Run(PlayThenPauseAndQuit);
			Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "Japanese");
			Isolated.Run(LaterStartAndResume);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", null); }
	}

	// The saved day turned to yesterday, with the daily counters spent.
	static void DayPassed(string dir)
	{
		JObject data = Saved(dir, "gameData");
		// Sets the last play time to one day before now and zeroes the daily counters in the file.
		// Any later boot or resume then reads a day change.
		data["userData"]["playTimeLatest"] = DateTime.Now.AddDays(-1).Ticks;
		data["diaDt"]["freeDiaCount"] = 0;
		data["shopDt"]["canonAdverCount"] = 0;
		File.WriteAllText(Path.Combine(dir, "gameData"), data.ToString());
	}

	static void PlayThenPauseAndQuit()
	{
		string dir = Isolated.Boot();
		StartStage();
		Input.TouchDown(Screen.width / 2, 900);
		Isolated.Play(() => gameData.userData.curStage == 2, 25);
		Isolated.RunUntil(() => PopUpManager.PopUpScore.activeSelf, 30);
		Program.Run("click PopUpScore(Clone)/BTN_Close");
		Program.Run("click BTN_Upgrade");
		Program.Frames(60);
		Program.Run("click List_Upgrade/Scroll/UIGrid/NorListBox(Clone)/frame2");
		// Plays to stage 2, closes the score pop-up, opens upgrades and buys the first entry,
		// which raises the ball damage level to 2.
		Assert.Equal(2, gameData.playerLeveldt.ballDmgLevel);
		// Closing the pop-up saved before the shop added the run's coins: pausing saves them.
		Assert.NotEqual(gameData.coinDt.holdingCoin, (string)Saved(dir, "gameData")["coinDt"]["holdingCoin"]);
		// The config file still holds 0 shop entries, although the shop was entered, so it has not
		// been written since.
		Assert.Equal(0, (int)Saved(dir, "cfg_1")["Option"]["shopEnterTotalCount"]);

		Application.Pause(true);
		JObject data = Saved(dir, "gameData");
		Assert.Equal(gameData.coinDt.holdingCoin, (string)data["coinDt"]["holdingCoin"]);
		Assert.Equal(2, (int)data["playerLeveldt"]["ballDmgLevel"]);
		// A pause writes both files with the current coins, level and shop entry count.
		Assert.Equal(1, (int)Saved(dir, "cfg_1")["Option"]["shopEnterTotalCount"]);

		gameData.coinDt.AddCoin("100");
		Application.Quit();
		// Quitting writes the 100 extra coins. DayPassed runs after the quit so that the next boot
		// reads the changed day.
		Assert.Equal(gameData.coinDt.holdingCoin, (string)Saved(dir, "gameData")["coinDt"]["holdingCoin"]);
		DayPassed(dir);
	}

	static void LaterStartAndResume()
	{
		string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		string coins = (string)Saved(dir, "gameData")["coinDt"]["holdingCoin"];
		Isolated.Boot(dir);
		// A later boot restores coins, levels, reach, plays and the shop count from both files.
		Assert.Equal(coins, gameData.coinDt.holdingCoin);
		Assert.Equal(2, gameData.playerLeveldt.ballDmgLevel);
		Assert.Equal(2, gameData.userData.reachStage);
		Assert.Equal(1, gameData.userData.PlayingCount);
		Assert.Equal(1, gameConfig.opt.shopEnterTotalCount);
		// The saved language wins over the system's; the day check refilled the daily counters.
		Assert.Equal("English", Localization.language);
		Assert.Equal(gameConfig.shopDt.freeDiaCount_Day, gameData.diaDt.freeDiaCount);
		Assert.Equal(10, gameData.shopDt.canonAdverCount);

		// In the background a day passes; on resume both files are read back and the day checked.
		Application.Pause(true);
		DayPassed(dir);
		gameData.coinDt.holdingCoin = "1";
		gameConfig.opt.shopEnterTotalCount = 9;
		Application.Pause(false);
		// Memory was changed during the pause. Resume reloads both files over it and, seeing the
		// day change again, refills the counters DayPassed zeroed.
		Assert.Equal(coins, gameData.coinDt.holdingCoin);
		Assert.Equal(1, gameConfig.opt.shopEnterTotalCount);
		Assert.Equal(gameConfig.shopDt.freeDiaCount_Day, gameData.diaDt.freeDiaCount);
		Assert.Equal(10, gameData.shopDt.canonAdverCount);
	}
}
