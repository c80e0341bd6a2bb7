// Scene "main", NGUI part: the app UI (loading bar, title, stage UI, credits, flashes, fonts) and the
// pop-up templates of PopUpManager.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The root's name must stay "UI Root", because BuildDebugPanel finds it by that name and takes
	/// its UICamera.
	/// </summary>
	static void BuildUI(GameObject assets)
	{
		GameObject root = Node(null, "UI Root");
		AppMainUI_Breaker2_NGUI ui = Get<AppMainUI_Breaker2_NGUI>(root);
		ui.uiCamera = Add<Camera>(root, "Camera");
		ui.uiCamera.orthographicSize = 1f;
		Get<UICamera>(ui.uiCamera.gameObject);

		GameObject loading = Node(root, "Loading");
		Get<UIPanel>(loading);
		InGameLogoLoadingBar_NGUI bar = Get<InGameLogoLoadingBar_NGUI>(loading);
		bar.fullWhiteFlash = Add<UISprite>(loading, "WhiteFlash");
		bar.logoProgressBarBg = Add<UI2DSprite>(loading, "BarBg");
		bar.logoProgressBar = Add<UI2DSprite>(loading, "Bar");
		// Curve is the linear ramp from (0, 0) to (1, 1).
		bar.bgImgColorChange = Curve();

		// The start button is there from the beginning; a tap before loading ends does nothing.
		GameObject title = Node(root, "Title");
		// The handler is named by a string, so renaming onClick_passTitle does not update this
		// call.
		ui.btnGameStart = Button(title, "BTN_Start", Call(ui, "onClick_passTitle"));
		Label(title, "BTN_Start/Label", "TOUCH TO START");
		// The false argument creates the start and centre menus inactive.
		ui.startMenu = Node(title, "StartMenu", false);
		// The ChallengeMission node becomes the menu's m_ChallengeMission, and its "text" child
		// gets an empty label.
		Label(Get<UI_StartMenu>(ui.startMenu).m_ChallengeMission = Node(ui.startMenu, "ChallengeMission"), "text", "");
		ui.centerMenu = Node(title, "CenterMenu", false);
		Label(ui.centerMenu, "Label", "BRICK BREAKER 2");

		BuildStageUI(ui, Node(root, "Stage"));

		ui.creditUi = Node(root, "Credit");
		Get<UIPanel>(ui.creditUi);
		UI_Credit credit = Get<UI_Credit>(ui.creditUi);
		credit.btn_Bkg = Button(ui.creditUi, "BTN_bkg", Call(credit, "onClick_bkg"));
		Label(ui.creditUi, "Label", "CREDITS");
		// The credits are fully built first, then hidden until they are shown.
		ui.creditUi.SetActive(false);

		ui.whiteFlash = Add<UI2DSprite>(root, "WhiteFlash");
		ui.blackFlash = Add<UI2DSprite>(root, "BlackFlash");
		ui.whiteFlash.gameObject.SetActive(false);
		ui.blackFlash.gameObject.SetActive(false);

		// The fonts live under the inactive assets root, not under the UI.
		ui.defaultFont = Add<UIFont>(assets, "Font_Default");
		ui.font_kr = Add<UIFont>(assets, "Font_kr");
		ui.font_jp = Add<UIFont>(assets, "Font_jp");
		ui.font_other = Add<UIFont>(assets, "Font_other");
	}

	static void BuildStageUI(AppMainUI_Breaker2_NGUI ui, GameObject stage)
	{
		ui.stageUi = stage;
		Get<UIPanel>(stage);
		ui.timer = Add<UITimer>(stage, "Timer");
		ui.timer.m_Label_TimeValue = Label(stage, "Timer/Label_Time", "");
		ui.score = Add<UIScore>(stage, "Score");
		ui.score.m_Label_ScoreValue = Label(stage, "Score/Label_Score", "0");

		UIInvenTory inv = Add<UIInvenTory>(stage, "Inventory");
		// Three slots of each kind, matching the paddle's InvenTory m_iSlot of 3.
		inv.m_Slots = new GameObject[3];
		inv.m_InsideSlots = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Rows are 90 apart. Slot i sits at x 260, y -500 + 90i, giving -500, -410 and -320.
			// InsideSlot i sits at x 0, y -380 + 90i, giving -380, -290 and -200.
			inv.m_Slots[i] = Slot(inv, "Slot" + i, new Vector3(260f, -500f + 90f * i, 0f));
			inv.m_InsideSlots[i] = Slot(inv, "InsideSlot" + i, new Vector3(0f, -380f + 90f * i, 0f));
		}
		// The special slot sits at x 170 on the same row as Slot0, at y -500.
		inv.m_SpecialSlot = SpecialSlot(inv, "SpecialSlot", new Vector3(170f, -500f, 0f));
		inv.m_InsideSpecialSlot = SpecialSlot(inv, "InsideSpecialSlot", new Vector3(0f, -290f, 0f));

		UIStageNotation notation = Add<UIStageNotation>(stage, "StageNotation");
		notation.stageTime = 1f;
		notation.stageNotation = Label(stage, "StageNotation", "");
		AlphaAni(notation.gameObject, 0f, 1f);

		UIProgress progress = Add<UIProgress>(stage, "Progress");
		UISprite reach = Add<UISprite>(stage, "Progress/ReachBar");
		// The 400-wide bar is moved left by half its width.
		reach.width = 400;
		reach.transform.localPosition = new Vector3(-200f, 0f, 0f);
		progress.m_reachBar = reach.gameObject;
		progress.m_reachEffect = Add<UISprite>(stage, "Progress/ReachEffect").gameObject;
		// Six section markers, Section0 to Section5.
		progress.m_section = new GameObject[6];
		for (int i = 0; i < 6; i++)
			progress.m_section[i] = Add<UISprite>(stage, "Progress/Section" + i).gameObject;

		SecMinus minus = Add<SecMinus>(stage, "SecMinus");
		minus.m_Sprite = Add<UISprite>(stage, "SecMinus/Sprite");
		minus.m_Sprite.spriteName = "minus_5sec";
		// The fade runs from 1 to 1, so only the rise changes: 60 units up over 0.5 s.
		AlphaAni(minus.m_Sprite.gameObject, 1f, 1f);
		TweenPosition rise = Get<TweenPosition>(minus.m_Sprite.gameObject);
		rise.to = new Vector3(0f, 60f, 0f);
		rise.duration = 0.5f;

		UI_Last5SecEffect last5 = Add<UI_Last5SecEffect>(stage, "Last5SecEffect");
		last5.spr = Get<UISprite>(last5.gameObject);
		last5.sprAni = Get<UISpriteAnimation>(last5.gameObject);
		// Six frames, last5sec_0 to last5sec_5, so maxIndex 5 is the last frame's index.
		for (int i = 0; i < 6; i++)
			last5.sprAni.spriteNames.Add("last5sec_" + i);
		last5.maxIndex = 5;

		ui.last5SecNotify = Add<Last5SecNotify_NGUI>(stage, "Last5SecNotify");
		ui.last5SecNotify.numberSprite = Sprs("number_", 5);
		ui.last5SecNotify.targetSprite = Add<UI2DSprite>(stage, "Last5SecNotify/Number");

		ui.go_Tutorial = Node(stage, "Tutorial");
		Tutorial(ui.go_Tutorial, "Tutorial_Play");
		ui.go_Tutorial.SetActive(false);
	}

	/// <summary>
	/// The slot GameObject itself is passed to OnClickSlot, so one handler can tell the slots
	/// apart.
	/// </summary>
	static GameObject Slot(UIInvenTory inv, string name, Vector3 pos)
	{
		GameObject slot = Button(inv.gameObject, name).gameObject;
		slot.GetComponent<UIButton>().onClick.Add(Call(inv, "OnClickSlot", slot));
		slot.transform.localPosition = pos;
		return slot;
	}

	static GameObject SpecialSlot(UIInvenTory inv, string name, Vector3 pos)
	{
		GameObject slot = Node(inv.gameObject, name);
		slot.transform.localPosition = pos;
		// The press names the slot, not its button.
		Button(slot, "BTN_", Call(inv, "OnClickSpecialSlot", slot));
		Label(slot, "Label_amount", "");
		Label(slot, "Label_reinforce", "");
		GameObject frame = Node(slot, "frameWiget");
		// The frame widget's size animation targets 120 by 120, and its fade runs from 1 to 1.
		SizeAni(frame, 120, 120);
		AlphaAni(frame, 1f, 1f);
		return slot;
	}

	static void Tutorial(GameObject go, string key)
	{
		UI_Tutorial t = Get<UI_Tutorial>(go);
		// The tutorial has one localized label, with the given key, and fades from 0 to 1.
		t.UILocals = new[] { Get<UILocalize>(Loc(go, "Label", key).gameObject) };
		t.alphaAni = AlphaAni(go, 0f, 1f);
	}

	static AnimationCurve Curve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	}

	// A fade from `from` to `to` when the object is shown (UIAlphaAni's inspector values).
	static UIAlphaAni AlphaAni(GameObject go, float from, float to)
	{
		UIAlphaAni a = Get<UIAlphaAni>(go);
		a.m_fFirst_AlphaFrom = from;
		a.m_fFirst_AlphaTo = to;
		// Every fade made here lasts 0.2 s and uses linear curves for both its first run and its
		// loop.
		a.m_fFirst_Duration = 0.2f;
		a.First_animationCurve = Curve();
		a.Loof_animationCurve = Curve();
		return a;
	}

	static UIWidgetSizeAni SizeAni(GameObject go, int width, int height)
	{
		// A UIWidget is added before the size animation, so the animation always has a widget on
		// the same object.
		Get<UIWidget>(go);
		UIWidgetSizeAni s = Get<UIWidgetSizeAni>(go);
		s.m_iWidthTo = width;
		s.m_iHeightTo = height;
		return s;
	}

	// A pop-up template: a panel with the named close buttons.
	static GameObject PopUp(GameObject assets, string name, params string[] buttons)
	{
		GameObject p = Node(assets, name);
		Get<UIPanel>(p);
		// Each named button is created with no handler here.
		foreach (string b in buttons) Button(p, b);
		return p;
	}

	static void BuildPopUps(GameObject assets)
	{
		// Every template below goes under the inactive assets root and is stored in a PopUpManager
		// field.
		PopUpManager pm = Add<PopUpManager>(null, "PopUpManager");

		// The first button under frame1 starts the run.
		GameObject p = pm.tem_PopUpcheckScroll = PopUp(assets, "PopUpCheckScroll");
		Button(p, "frame1/BTN_Start");
		Label(p, "frame1/BTN_Start/Label", "START");
		Label(p, "frame1/Label_stage", "");
		// The canon warning is created with its localization key, then hidden.
		Loc(p, "frame1/Warning", "Canon_Warning").gameObject.SetActive(false);
		Add<UIScrollView>(p, "Scroll");
		Add<UIGrid>(p, "Scroll/UIGrid");
		Button(p, "BTN_Close");
		Button(p, "BTN_bkg");

		GameObject box = pm.InvenCheckBox = Node(assets, "InvenCheckBox");
		Loc(box, "frame1/title", "");
		Add<UISprite>(box, "frame1/img");
		Add<UISprite>(box, "frame2");
		Add<UIToggle>(box, "frame2");
		Add<BoxCollider2D>(box, "frame2");

		p = pm.tem_PopUpConfirmItemCount = PopUp(assets, "PopUpConfirmItemCount");
		Button(p, "frame1/BTN_ok");
		Loc(p, "frame1/title", "");
		Add<UISprite>(p, "frame1/img");
		Label(p, "frame1/explain1", "");
		Button(p, "BTN_bkg");

		p = pm.tem_PopUpFreeDia = PopUp(assets, "PopUpFreeDia");
		Loc(p, "frame1/title", "");
		Loc(p, "frame1/explain1", "");
		Loc(p, "frame1/explain2", "");
		Add<UISprite>(p, "frame1/img");
		Button(p, "frame1/BTN_yes");
		Button(p, "frame1/BTN_no");

		p = pm.tem_PopUpUnlock = PopUp(assets, "PopUpUnlock", "BTN_Close", "BTN_bkg");
		Loc(p, "frame1/title", "");
		Loc(p, "UnlockMSG", "");
		Add<UISprite>(p, "frame1/img");
		for (int i = 1; i <= 3; i++)
		{
			Add<UISprite>(p, "frame1/explain" + i + "/img");
			Label(p, "frame1/explain" + i + "/title", "");
		}

		p = pm.tem_PopUpMessageConfirm = PopUp(assets, "PopUpMessageConfirm");
		AlphaAni(Node(p, "frame1"), 0f, 1f);
		SizeAni(Node(p, "frame1"), 400, 120);
		Label(p, "frame1/title", "");

		p = pm.tem_PopUpSetting = PopUp(assets, "PopUpSetting", "BTN_Close", "BTN_bkg");
		SizeAni(Node(p, "frame1"), 500, 700);
		GameObject setting = Node(p, "frame1/Setting");
		Get<UIWidget>(setting).height = 700;
		Loc(setting, "title", "");
		// These four entries each get a localized label and a button at the same path.
		foreach (string s in new[] { "SET_bgmSND", "SET_fxSND", "SET_language", "SET_clientCentre" })
		{
			Loc(setting, s, "");
			Button(setting, s);
		}
		Loc(setting, "SET_slotPos", "");
		foreach (string s in new[] { "btnR", "btnL" })
		{
			Button(setting, "SET_slotPos/" + s);
			// The keys are built from the names: "Setting_ItemSlot_btnR" and
			// "Setting_ItemSlot_btnL".
			Loc(setting, "SET_slotPos/" + s + "/Label", "Setting_ItemSlot_" + s);
		}
		// These six labels use their own name as the localization key. Only credit, achievement
		// and readerBoard also get buttons.
		foreach (string s in new[] { "SET_pushAlarm", "SET_credit", "SET_achievement", "SET_readerBoard", "SET_save", "SET_load" })
			Loc(setting, s, s);
		foreach (string s in new[] { "SET_credit", "SET_achievement", "SET_readerBoard" })
			Button(setting, s);
		GameObject language = Node(p, "frame1/Language");
		Get<UIWidget>(language).height = 600;
		Loc(language, "title", "");
		foreach (string s in new[] { "Korean", "Japanese", "English", "Chinese", "Taiwanese" })
		{
			Button(language, "SET_" + s);
			Label(language, "SET_" + s + "/Label", s);
		}
		// The language list starts hidden, so the Setting frame shows first.
		language.SetActive(false);

		p = pm.tem_PopUpScore = PopUp(assets, "PopUpScore", "BTN_Close", "BTN_bkg", "BTN_Next");
		foreach (string s in new[] { "bestScore", "thisTimeScore", "accumulateScore" })
			Label(p, "frame1/" + s + "/text", "");

		p = pm.tem_PopUpPurchaseFail = PopUp(assets, "PopUpPurchaseFail");
		Get<UIWidget>(Node(p, "frame1"));
		AlphaAni(Node(p, "frame1"), 0f, 1f);
		SizeAni(Node(p, "frame1"), 400, 120);
		AlphaAni(Loc(p, "frame1/title", "").gameObject, 0f, 1f);

		p = pm.tem_PopUpReservation = PopUp(assets, "PopUpReservation", "BTN_Close", "BTN_bkg");
		Label(p, "frame1/content1/text", "");
		Label(p, "frame1/content2/text", "");

		p = pm.tem_PopUpLoading = PopUp(assets, "PopUpLoading");
		Loc(p, "frame1/title", "");

		p = pm.tem_PopUpNotConnected = PopUp(assets, "PopUpNotConnected", "BTN_bkg");
		Button(p, "frame1/BTN_ok");

		pm.tem_ShowRectAD = PopUp(assets, "ShowRectAD", "BTN_bkg", "BTN_close");
	}
}
