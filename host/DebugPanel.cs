// Scene "main", UGUI part: the debug canvas. The panel (SUBDEBUG.UGUI_SampleSubUI) rests off screen; the
// button "BTN_Debug" slides it in (then it opens and NGUI stops taking taps) and out (then it closes and saves).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SUBDEBUG;

public static partial class Scenes
{
	/// <summary>
	/// Every node made here hangs off the canvas or off the panel object p, and the panel's
	/// UGUI_SampleSubUI and its UGUI_MoveSelf share p. GameObject.Find needs an object named "UI
	/// Root" to exist already, or the call on its result throws. BuildMain runs BuildUI, which
	/// creates that root with a UICamera under it, before it calls this.
	/// </summary>
	static void BuildDebugPanel(GameObject assets)
	{
		GameObject canvas = Node(null, "DebugCanvas");
		Get<RectTransform>(canvas);
		GameObject p = Node(canvas, "DebugPanel");
		UGUI_SampleSubUI ui = Get<UGUI_SampleSubUI>(p);
		ui.nguiCamera = GameObject.Find("UI Root").GetComponentInChildren<UICamera>();
		ui.uioShowFPS = Add<Text>(canvas, "FPS");
		// The FPS behaviour goes on the Text's own object, next to the label it writes to.
		Get<UGUI_ShowFPS>(ui.uioShowFPS.gameObject);
		ui.uioDebugInfo = Add<Text>(canvas, "DebugInfo");

		UGUI_MoveSelf mover = ui.debugPanelMover = Get<UGUI_MoveSelf>(p);
		mover.pivotTo = Node(canvas, "PivotIn").transform;
		mover.pivotFrom = Node(canvas, "PivotOut").transform;
		// PivotOut and the panel both start at (0, -20, 0), so the panel begins at its out end.
		// PivotIn keeps whatever position Node gives it.
		mover.pivotFrom.position = p.transform.position = new Vector3(0f, -20f, 0f);
		// Each done event is given a fresh UnityEvent first, so the listener below always has an
		// event to attach to.
		mover.onMoveFowardDone = new UnityEvent();
		mover.onMoveFowardDone.AddListener(() => ui.onActiveDebugMainPanel(true));
		mover.onMoveBackwardDone = new UnityEvent();
		mover.onMoveBackwardDone.AddListener(() => ui.onActiveDebugMainPanel(false));
		// The same button drives both directions: every press calls switchMoving.
		Add<Button>(canvas, "BTN_Debug").onClick.AddListener(mover.switchMoving);

		ui.tglShowFPS = DebugToggle(p, "TGL_ShowFPS");
		ui.tglDebugInfo = DebugToggle(p, "TGL_DebugInfo");
		ui.tglisStageSet = DebugToggle(p, "TGL_StageSet");
		ui.tglTokenChange = DebugToggle(p, "TGL_TokenChange");
		ui.btnResetItemLevel = DebugButton(p, "BTN_ResetItemLevel");
		ui.btnResetUpgradeLevel = DebugButton(p, "BTN_ResetUpgradeLevel");
		ui.btnResetCoin = DebugButton(p, "BTN_ResetCoin");
		ui.btnItemLevelUp = DebugButton(p, "BTN_ItemLevelUp");
		ui.btnUpgradeLevelUp = DebugButton(p, "BTN_UpgradeLevelUp");
		ui.btnGetCoin = DebugButton(p, "BTN_GetCoin");
		ui.btnGetFreeDia = DebugButton(p, "BTN_GetFreeDia");
		ui.btnGetChargedDia = DebugButton(p, "BTN_GetChargedDia");
		ui.btnUnLockMachin = DebugButton(p, "BTN_UnLockMachine");
		ui.btnUnLockRocket = DebugButton(p, "BTN_UnLockRocket");
		ui.btnUnLockLazer = DebugButton(p, "BTN_UnLockLazer");
		// The two speed sliders span 0 to 2. The stage slider spans 1 to
		// gameConfig.stage.FinalStage. Each starts at its gameConfig.ugui_Debug value.
		ui.sliderBallMoveSpeed = DebugSlider(p, "SLD_BallMoveSpeed", 0f, 2f, gameConfig.ugui_Debug.ballMoveSpeed);
		ui.sliderBallAccelSpeed = DebugSlider(p, "SLD_BallAccelSpeed", 0f, 2f, gameConfig.ugui_Debug.ballAccelSpeed);
		ui.sliderStageSet = DebugSlider(p, "SLD_StageSet", 1f, gameConfig.stage.FinalStage, gameConfig.ugui_Debug.stageValue);
		Add<Text>(ui.sliderStageSet.gameObject, "textNum");
		// As many pickers as BuildGameSound gives clips (two a list); toggle_0 is on, as GameSound starts at 0.
		ui.tglgrp_GameBgmSelect = BgmPicker(p, "GameBGM", ui.onToggleChanged_ofGameBGM);
		ui.tglgrp_ShopBgmSelect = BgmPicker(p, "ShopBGM", ui.onToggleChanged_ofShopBGM);

		// The row template sits under the inactive assets root, so the template itself never runs.
		// It gets a RectTransform and a Text child that becomes msgLabel.
		UGUI_AppLogView log = Add<UGUI_AppLogView>(p, "AppLog");
		log.logListParent = Add<RectTransform>(p, "AppLog/List");
		log.logItemPrefab = Node(assets, "LogItem");
		Get<RectTransform>(log.logItemPrefab);
		Get<UGUI_AppLog>(log.logItemPrefab).msgLabel = Add<Text>(log.logItemPrefab, "Text");
	}

	/// <summary>
	/// Any change, on or off, calls valueChanged. The new bool from the toggle is dropped here.
	/// </summary>
	static UGUI_ToggleOptionControl DebugToggle(GameObject p, string path)
	{
		Toggle t = Add<Toggle>(p, path);
		Add<Text>(t.gameObject, "Label");
		UGUI_ToggleOptionControl c = Get<UGUI_ToggleOptionControl>(t.gameObject);
		t.onValueChanged.AddListener(v => c.valueChanged());
		return c;
	}

	static UGUI_ButtonControl DebugButton(GameObject p, string path)
	{
		Button b = Add<Button>(p, path);
		UGUI_ButtonControl c = Get<UGUI_ButtonControl>(b.gameObject);
		// The button's click is forwarded to the control's onClikc handler.
		b.onClick.AddListener(c.onClikc);
		return c;
	}

	/// <summary>
	/// The range is set before the value because Slider clamps value into minValue..maxValue.
	/// Against the default 0..1 range, a stage value of 3 would become 1. The value is also set
	/// before the listener is added, so the starting value never calls onValueChange.
	/// </summary>
	static UGUI_SlideControll DebugSlider(GameObject p, string path, float min, float max, float value)
	{
		Slider s = Add<Slider>(p, path);
		s.minValue = min;
		s.maxValue = max;
		s.value = value;
		UGUI_SlideControll c = Get<UGUI_SlideControll>(s.gameObject);
		s.onValueChanged.AddListener(v => c.onValueChange());
		return c;
	}

	/// <summary>
	/// Always exactly two toggles, which matches the two clips per list that BuildGameSound
	/// creates. Within the group, switching from toggle_0 to toggle_1 raises onValueChanged on both
	/// toggles, so one switch calls changed twice, once with true and once with false.
	/// </summary>
	static ToggleGroup BgmPicker(GameObject p, string path, UnityAction<bool> changed)
	{
		ToggleGroup g = Add<ToggleGroup>(p, path);
		Get<RectTransform>(g.gameObject);
		for (int i = 0; i < 2; i++)
		{
			Toggle t = Add<Toggle>(g.gameObject, "toggle_" + i);
			Get<RectTransform>(t.gameObject);
			// isOn is set before the listener is attached, so turning toggle_0 on at build time
			// does not call changed.
			t.isOn = i == 0;
			t.group = g;
			t.onValueChanged.AddListener(changed);
		}
		return g;
	}
}
