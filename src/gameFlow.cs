using System;
using UnityEngine;

/// <summary>
/// 여러 형태의 개체들간의
/// 절차적인 메시지 전달에 변화가 올 수 있는 동적인 정보....
/// 
/// 가령>
/// gameConfig 라는 정적정보 Data 와는 형태가 다르며...
/// 게임 전체 사이에서의 활용도 이다. 내외부의 반응을 조정하고 기획의도에 맞게 하는 역할
/// 
/// gameFlow: 절차적,plowing, step by step.
/// 
/// UIntegratio > 본사와 지사가 구별되게...
/// </summary>
public static class gameFlow {
	//Start the application with this flow. only 1 time invoke.
	//go together to first stage .or => Title screen.
	public static Action<Action> firstRunOfApplication = null;

	/// <summary>
	/// The Action argument is a callback passed in for the handler to run.
	/// </summary>
	public static Action<Action> finishLoadData = null;

	public static Action<bool> activeTitleScreen = null;
	public static Action restartGame = null;
	public static Action freezeHero = null;
	public static Action clearStage = null;
	public static Action resetHeroWithPosition = null;
	public static Action goToCredit = null;

	//purchase completed.
	public static Action inAppPurchasedComplete = null;

	//eventual flows between modes game ...

	public static Action goToShop = null;

	/// <summary>
	/// Every hook here defaults to null. Callers must null-check before invoking, for example with
	/// ?.Invoke.
	/// </summary>
	public static Action onPlayerDead = null;
	public static Action nextStage = null;
	public static Action preStagePlay = null;
	public static Action stagePlay = null;
	public static Action deadAndMainballShoot = null;
	public static Action laste5Sec = null;
	public static Action nextLoof = null;

	public static Action eatItem = null;

	public static Action onPauseReturn = null;
	public static Action<int> chapterChanged = null;

	public static Action shopIntroSeqFinish = null;//shop intro//
	public static Action changeLanguage = null; //changing language

	public static Action<GameEndReason> stopGame = null;
	public static Action resetScore = null;
	public static Action<int> incScore = null;
	public static Action startScoreCalculation = null;

	/// <summary>
	/// Returns whether the item of that kind was used. It stays null until someone assigns it.
	/// </summary>
	public static Func<ItemKind, bool> useGameItem = null;

	public static Action saveCoin = null;	//코인 저장하기//
	public static Action resultOfShowAD_Success = null;

	public static Action checkAndSaveUserReactionData = null;	//userReaction 조건 체크.//
}
