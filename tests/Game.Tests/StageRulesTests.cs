using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Job 3's stage progression: boss planets every 5th stage, chapters every 25, the loop after 125, a new best
// stage repricing the shop and unlocking weapons. Runs start at a chosen stage through the debug start-stage
// setting and the shop's restart; the balls' damage is raised so the stages clear fast.
public class StageRulesTests
{
	// A returning player (with the saved state given) and the start stage set lands in the shop and restarts
	// there.
	static void StartAt(int stage, float dmg, Action saved = null)
	{
		Isolated.Boot();
		gameData.userData.PlayingCount = 1;
		if (saved != null) saved();
		gameConfig.opt.isStartStageSet = true;
		gameConfig.ugui_Debug.stageValue = stage;
		gameConfig.rules_30Mod.timeLimit = 60;
		Program.Run("click BTN_Start");
		UI_Shop shop = null;
		Isolated.RunUntil(() => (shop = Object.FindObjectOfType<UI_Shop>()) != null && shop.m_BtnReStart.activeSelf, 10);
		if (PopUpManager.PopUpReservation != null && PopUpManager.PopUpReservation.activeSelf)
			Program.Run("click PopUpReservation(Clone)/BTN_Close");
		gameData.userData.dmgMainBall = gameData.userData.dmgSubBall = dmg;
		Program.Run("click BTN_ReStart");
		Program.Run("click PopUpCheckScroll(Clone)/frame1/BTN_Start");
		Isolated.RunUntil(() => ((B2_30Mod_Main)gameGlobal.gameMod).m_isIntroEnd, 10);
		Assert.Equal(stage, gameData.userData.curStage);
		Input.TouchDown(Screen.width / 2, 900);
		Isolated.RunUntil(() => ((B2_30Mod_Main)gameGlobal.gameMod).m_isPlaying, 1);
	}


	static UI_Shop Shop { get { return ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript; } }

	static void CloseScoreIntoShop()
	{
		Input.TouchUp();
		Isolated.RunUntil(() => PopUpManager.PopUpScore.activeSelf, 60);
		Program.Run("click PopUpScore(Clone)/BTN_Close");
	}

	[Fact]
	public void FifthStageIsABossWithHpBarANewBestRepricesAndStageSixUnlocksTheMachineGun() { Isolated.Run(BossAndBest); }

	// The box price had stopped growing after its most purchases.
	static void BoxPriceAtCap() { gameData.coinDt.randomBoxAccumNum = (int)gameConfig.cost.ranItemDivideNum; }

	static void BossAndBest()
	{
		// A player who has reached stage 5 before and seen the shop (its first entry queues nothing).
		StartAt(4, 10000, () => { gameData.userData.reachStage = 5; gameConfig.opt.shopEnterTotalCount = 1; BoxPriceAtCap(); });
		Assert.False(gameGlobal.stageManager.GIsCurStageBoss);
		Assert.Equal(8, gameGlobal.blockManager.GetCurrentLiveBlocks().Count);

		// Stage 5: the boss planet alone, its HP bar shown full; no new best, so no repricing.
		Isolated.Play(() => gameData.userData.curStage == 5, 25);
		Boss_Block boss = (Boss_Block)gameGlobal.blockManager.GetCurrentLiveBlocks().Single();
		Assert.True(gameGlobal.stageManager.GIsCurStageBoss);
		Assert.Equal("planet_5", boss.name);
		Assert.True(boss.planetControl.BossHpBar.activeInHierarchy);
		Assert.True(boss.bossHpBar.gameObject.activeInHierarchy);
		Assert.Equal(1f, boss.bossHpBar.value);
		Assert.Equal(5, gameData.userData.reachStage);
		Assert.Equal((int)gameConfig.cost.ranItemDivideNum, gameData.coinDt.randomBoxAccumNum);

		// Hits lower the bar with the boss's life; its death leads to stage 6, a new best: the box price
		// grows again and the machine gun's unlock waits for the shop.
		Isolated.Play(() => boss.bossHpBar.value < 1f, 10);
		Assert.Equal(boss.m_BlockInfo.m_fLife / boss.m_BlockInfo.m_fMaxLife, boss.bossHpBar.value, 4);
		Assert.True(boss.bossHpBar.value > 0f);
		Isolated.Play(() => gameData.userData.curStage == 6, 15);
		Assert.False(gameGlobal.stageManager.GIsCurStageBoss);
		Assert.False(boss.gameObject.activeSelf);
		Assert.Equal(6, gameData.userData.reachStage);
		Assert.Equal(0, gameData.coinDt.randomBoxAccumNum);
		Assert.Single(gameGlobal.popupManager.GQueue_ShopPopUpEvent);
		Assert.Equal(gameData.UserData.ItemUnLock.AllLock, gameData.userData.itemUnLock);
		Assert.Equal(1, gameData.userData.curChapter);
		Assert.False(Shop.IsChapterTuto);

		// In the shop the unlock pop-up opens and the machine gun is free to use.
		CloseScoreIntoShop();
		Isolated.RunUntil(() => PopUpManager.PopUpUnlock != null && PopUpManager.PopUpUnlock.activeSelf, 10);
		Assert.Equal(gameData.UserData.ItemUnLock.Machine, gameData.userData.itemUnLock);
		Assert.False(Shop.GItemMachineBox.unLock.activeSelf);
		Assert.True(Shop.GItemRocketBox.unLock.activeSelf);
	}

	[Fact]
	public void ARunFromStage125LoopsToStage1OfChapter1WithTougherBlocksAsANewBest() { Isolated.Run(Loop); }

	static void Loop()
	{
		string coinByDia = null;
		// A player who has reached stage 125 in chapter 5 starts there (the start-stage setting's last value).
		StartAt(125, 1e10f, () =>
		{
			gameData.userData.reachStage = 125;
			gameData.userData.curChapter = 5;
			BoxPriceAtCap();
			coinByDia = gameData.coinDt.shopGetCoinValueByDia;
		});
		Boss_Block boss = (Boss_Block)gameGlobal.blockManager.GetCurrentLiveBlocks().Single();
		Assert.True(boss.bossHpBar.gameObject.activeInHierarchy);
		float hp125 = boss.m_BlockInfo.m_fMaxLife;

		// After the last boss the loop begins: stage 1 of chapter 1 counts as stage 126, a new best, with
		// its blocks renewed tougher than the last stage's.
		Isolated.Play(() => gameData.userData.curStage == 1, 20);
		Assert.Equal(1, gameData.userData.BestLoofCount);
		Assert.Equal(1, gameData.userData.curChapter);
		Assert.Equal(126, gameData.userData.reachStage);
		Assert.Equal("Stage_126", Object.FindObjectOfType<UIStageNotation>().stageNotation.text);
		List<B2_Block> blocks = gameGlobal.blockManager.GetCurrentLiveBlocks();
		Assert.Equal(8, blocks.Count);
		Assert.All(blocks, b => Assert.True(b.m_BlockInfo.m_fMaxLife > hp125 / gameConfig.block.bossBigMuliy));
		Assert.Equal(0, gameData.coinDt.randomBoxAccumNum);
		Assert.True(ulong.Parse(gameData.coinDt.shopGetCoinValueByDia) > ulong.Parse(coinByDia));

		// The new chapter's tutorial shows in the shop.
		Assert.True(Shop.IsChapterTuto);
		CloseScoreIntoShop();
		Isolated.RunUntil(() => Shop.go_Tutorial2.activeSelf, 10);
		Assert.False(Shop.IsChapterTuto);
	}

	[Fact]
	public void Stage26BeginsChapter2() { Isolated.Run(Chapter2); }

	static void Chapter2()
	{
		StartAt(25, 1e7f, () => gameData.userData.reachStage = 25);
		Isolated.Play(() => gameData.userData.curStage == 26, 20);
		Assert.Equal(2, gameData.userData.curChapter);
		Assert.True(Shop.IsChapterTuto);
	}

	[Fact]
	public void AStageClearedWhileTheProgressGlowMovesStartsItsMoveFromTheStepReached() { Isolated.Run(ProgressGlow); }

	static void ProgressGlow()
	{
		StartAt(2, 10000, () => gameData.userData.reachStage = 5);
		// The progress bar sits at the top of the screen, away from the UI root's origin.
		UIProgress progress = Object.FindObjectOfType<UIProgress>();
		progress.transform.localPosition = new Vector3(0f, 500f, 0f);
		Isolated.Play(() => gameData.userData.curStage == 3, 20);
		// The glow's move to stage 3's step is slowed so that stage 4 comes while it runs.
		TweenPosition move = progress.m_reachEffect.GetComponent<TweenPosition>();
		move.duration = 1000f;
		Vector3 step3 = move.to;
		Isolated.Play(() => gameData.userData.curStage == 4, 20);
		Assert.Equal(step3, move.from);
		Assert.NotEqual(step3, move.to);
	}
}
