using System;

/// <summary>
/// The UI side of gameFlow: logic code raises these and UI code listens.
/// Every hook defaults to null, as gameFlow's do.
/// </summary>
public static class uiReact {
	public static Action<string> applog = null;

	public static Action goToShop = null;
	public static Action stagePlay = null;
	public static Action eatItem = null;

	public static Action<float> flashWhiteNow = null;
	public static Action<bool, Action> doFadeInOut = null;
	public static Action<int> updateInGameNumberScore = null;
	public static Action updateInGameScore = null;
	public static Action<bool> showResultView = null;
	public static Action showHelpNow = null;
	public static Action<bool> showAD_RectType = null;
	public static Action reportOtherBestScore = null;

	public static Action renewalShopInfo = null;
	public static Action renewalScore = null;
	public static Action coinWarning = null;
	public static Action diaWarning = null;
	public static Func<bool> canonWarning = null;
	public static Action<int> notify5SecWarning = null;
}
