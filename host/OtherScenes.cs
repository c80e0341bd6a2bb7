// Scenes "dev_title" (the boot scene), "BkgndScroller", "stage_1".."stage_125" and "Shop".
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The boot scene: dev_title with its logo, flash, loading bar and texts, going on to "main".
	static void BuildBoot()
	{
		GameObject canvas = Node(null, "Canvas");
		dev_title t = Add<dev_title>(canvas, "dev_title");
		t.logFullBG = Add<Image>(canvas, "LogoBG");
		t.fullWhiteFlash = Add<Image>(canvas, "WhiteFlash");
		t.logoProgressBarBg = Add<Image>(canvas, "BarBg");
		t.logoProgressBar = Add<Image>(canvas, "BarBg/Bar");
		t.txtTimer = Add<Text>(canvas, "Timer");
		t.progressData = Add<Text>(canvas, "Progress");
		// This scene name must match the main scene's name, "main".
		t.nextSceneName = "main";
	}

	static void BuildBkgndScroller()
	{
		GameObject root = Node(null, "BkgndScroller");
		// There are 24 stars and they cycle through four sprites, so star_5 uses "star_1".
		for (int i = 0; i < 24; i++)
		{
			GameObject star = Renderer(root, "star_" + i, "star_" + (i % 4)).gameObject;
			// x = (i × 2.7) mod 6.4 − 3.2 lies in [−3.2, 3.2), and y = (i × 4.3) mod 11.36 − 5.68
			// lies in [−5.68, 5.68). For i = 3: x = 8.1 mod 6.4 − 3.2 = −1.5, y = 12.9 mod 11.36 −
			// 5.68 = −4.14. At z 5 the stars sit behind the z 0 sprites.
			star.transform.position = new Vector3((i * 2.7f) % 6.4f - 3.2f, (i * 4.3f) % 11.36f - 5.68f, 5f);
			// The scale is 0.3 + 0.15 × (i mod 5), so it steps through 0.3, 0.45, 0.6, 0.75 and
			// 0.9.
			star.transform.localScale = Vector3.one * (0.3f + (i % 5) * 0.15f);
		}
		Get<StarBkgndScroller>(root);
	}

	// Root "stage_N" with its blocks; every 5th stage holds the boss planet "planet_N" instead.
	static void BuildStage(int n)
	{
		GameObject root = Node(null, "stage_" + n);
		Get<Stage>(root);
		// A boss stage returns before any blocks are made, so it holds only the planet.
		if (n % gameConfig.stage.StageBossUnit == 0)
		{
			BuildBoss(root, n);
			return;
		}
		GameObject blocks = Node(root, "Blocks");
		blocks.transform.localPosition = gameConfig.stage.blockPos;
		// A 2 × 4 grid with columns at x −2.1, −0.7, 0.7 and 2.1 and rows at y 2.0 and 2.8. The
		// 1.2 × 0.5 boxes at 1.4 × 0.8 spacing leave gaps of 0.2 and 0.3.
		for (int row = 0; row < 2; row++)
		{
			for (int col = 0; col < 4; col++)
			{
				GameObject go = Node(blocks, "block_" + row + "_" + col);
				go.tag = "Block";
				// Blocks and boss planets share layer 10.
				go.layer = 10;
				go.transform.localPosition = new Vector3(-2.1f + 1.4f * col, 2f + 0.8f * row, 0f);
				Renderer(go, null, "block");
				BoxCollider2D box = Get<BoxCollider2D>(go);
				box.size = new Vector2(1.2f, 0.5f);
				box.isTrigger = true;
				Nor_Block b = Get<Nor_Block>(go);
				b.m_BlockInfo.m_Type = B2_Block.BlockType.Normal;
				b.m_BlockInfo.m_DmgSprite = Sprs("block_dmg_", 4);
			}
		}
	}

	static void BuildBoss(GameObject root, int n)
	{
		GameObject planet = Node(root, "planet_" + n);
		planet.tag = "Boss";
		planet.layer = 10;
		SpriteRenderer body = Renderer(planet, null, "planet_" + n);
		// The planet body gets its own material, whose shader is named "Sprites/Flash".
		body.sharedMaterial = new Material(new Shader { name = "Sprites/Flash" });
		PolygonCollider2D poly = Get<PolygonCollider2D>(planet);
		poly.isTrigger = true;
		Vector2[] pts = new Vector2[8];
		for (int i = 0; i < pts.Length; i++)
			pts[i] = new Vector2(Mathf.Cos(i * Mathf.PI / 4f), Mathf.Sin(i * Mathf.PI / 4f)) * 1.5f;
		poly.points = pts;
		GameObject hpBar = Node(planet, "canvas_BossHpBar");
		// The HP slider starts at 1, the top of a Slider's default 0..1 range.
		Add<Slider>(hpBar, "boss_hp_bar").value = 1f;
		PlanetControl pc = Get<PlanetControl>(planet);
		pc.mAnimator = Get<Animator>(planet);
		pc.title = "PLANET_" + n;
		// rootParts and sprPartsColors each hold one entry, the body and white.
		pc.rootParts = new[] { body };
		pc.sprPartsColors = new[] { Color.white };
		pc.rootParticle = new[] { Add<ParticleSystem>(planet, "particle") };
		pc.hiddenMark = new[] { Renderer(planet, "hiddenMark", "planet_hidden") };
		pc.BossHpBar = hpBar;
		Get<Boss_Block>(planet).m_BlockInfo.m_Type = B2_Block.BlockType.Boss_Big;
	}

	static void BuildShop()
	{
		// The list-box prefabs; UI_Shop copies them into its lists.
		GameObject assets = Node(null, "[Assets]", false);
		// The flags pick which parts are built. NorListBox gets explains and frame2, SpecialBox1
		// gets frame2 and frame3, SpecialBox2 and ShopBox get frame2 only, and InvenBox gets
		// neither.
		GameObject nor = ListBox(assets, "NorListBox", true, true, false);
		Loc(nor, "unLock/explain1", "");
		Loc(nor, "unLock/explain2", "");
		nor.GetComponent<ShopListBoxTemplet>().unLock = Node(nor, "unLock", false);
		GameObject special1 = ListBox(assets, "SpecialBox1", false, true, true);
		GameObject special2 = ListBox(assets, "SpecialBox2", false, true, false);
		GameObject inven = ListBox(assets, "InvenBox", false, false, false);
		GameObject shopBox = ListBox(assets, "ShopBox", false, true, false);

		// The last root is the shop UI; it needs the child "UI_Shop".
		GameObject root = Node(null, "Shop");
		Get<UIPanel>(root);
		GameObject go = Node(root, "UI_Shop");
		UI_Shop shop = Get<UI_Shop>(go);
		shop.m_NorListBoxTemplet = nor;
		shop.m_SpecialBoxTemplet1 = special1;
		shop.m_SpecialBoxTemplet2 = special2;
		shop.m_InvenBoxTemplet = inven;
		shop.m_ShopBoxTemplet = shopBox;

		shop.go_Tutorial2 = Node(go, "Tutorial2");
		Tutorial(shop.go_Tutorial2, "Tutorial_Chapter");
		Button(shop.go_Tutorial2, "BTN_bkg");
		shop.go_Tutorial2.SetActive(false);

		shop.m_BtnReStart = Button(go, "BTN_ReStart").gameObject;
		Label(go, "BTN_ReStart/Label", "START");
		shop.m_BtnNextChap = Button(go, "BTN_NextChap").gameObject;
		shop.m_BtnPrevChap = Button(go, "BTN_PrevChap").gameObject;
		shop.m_BTNWebClose = Node(go, "BTN_WebClose");
		Button(shop.m_BTNWebClose, "BTN_close");
		Button(shop.m_BTNWebClose, "BTN_back");
		shop.m_BTNWebClose.SetActive(false);
		shop.m_BTNSetting = Button(go, "BTN_Setting", Call(shop, "onClickSetting"));

		// Tab buttons (ITEM, UPGRADE, SHOP, INVEN), each pressing ChangeListBoxsTypeTo* then onClickListButton.
		shop.m_SIB_WidgetActivator = Activator(go, "SelectInfoButtons");
		// Tab buttons go under the activator's only child widget, "Widgets".
		GameObject tabs = shop.m_SIB_WidgetActivator.childWidget[0].gameObject;
		// The four lists, each Scroll/UIGrid.
		shop.m_IW_WidgetActivator = Activator(go, "ItemWindow");
		GameObject lists = shop.m_IW_WidgetActivator.childWidget[0].gameObject;
		string[] kinds = { "Item", "Upgrade", "Shop", "Inventory" };
		shop.m_BtnList = new GameObject[4];
		shop.m_ListBoxs = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Each tab gets two handlers in order: the method named from its kind, such as
			// "ChangeListBoxsTypeToUpgrade", then onClickListButton. Index i pairs m_BtnList[i]
			// with m_ListBoxs[i], so kinds fixes the order of both.
			GameObject tab = shop.m_BtnList[i] = Button(tabs, "BTN_" + kinds[i], Call(shop, "ChangeListBoxsTypeTo" + kinds[i]), Call(shop, "onClickListButton")).gameObject;
			Label(tab, "Label", kinds[i].ToUpper());
			// The tab sprites are "tab_off" at index 0 and "tab_on" at index 1.
			Get<UI_SpriteStore>(tab).m_Sprites = new[] { Spr("tab_off"), Spr("tab_on") };
			GameObject list = shop.m_ListBoxs[i] = Node(lists, "List_" + kinds[i]);
			Get<UIWidget>(list);
			Add<UIScrollView>(list, "Scroll").movement = UIScrollView.Movement.Vertical;
			UIGrid grid = Add<UIGrid>(list, "Scroll/UIGrid");
			grid.arrangement = UIGrid.Arrangement.Vertical;
		}

		GameObject gallery = Node(go, "PlanetGallery");
		Get<UIScrollView>(gallery);
		shop.planetGallery = Get<PlanetGalleryView_NGUI>(gallery);
		// mainGrid is written by its string name.
		Set(shop.planetGallery, "mainGrid", Add<UIGrid>(gallery, "Grid"));
		Add<UICenterOnChild>(gallery, "Grid");

		shop.m_LabalCoinInfo = Label(go, "Coin", "");
		shop.m_LabalDiaInfo = Label(go, "Dia", "");
	}

	// A shop list box, the children ShopListBoxTemplet fills by name: frame1 (img, title, text,
	// explain1..3), frame2 (icon and main button, price text), frame3 (icon and second button, text).
	static GameObject ListBox(GameObject assets, string name, bool explains, bool frame2, bool frame3)
	{
		GameObject box = Node(assets, name);
		Get<UIWidget>(box);
		Get<ShopListBoxTemplet>(box);
		Add<UISprite>(box, "frame1/img");
		Loc(box, "frame1/title", "");
		Loc(box, "frame1/text", "");
		// The explains flag is part of the loop condition, so when it is false the loop runs zero
		// times.
		for (int i = 1; explains && i <= 3; i++)
		{
			Add<UISprite>(box, "frame1/explain" + i + "/img");
			Label(box, "frame1/explain" + i + "/text", "");
		}
		if (frame2)
		{
			Button(box, "frame2");
			Label(box, "frame2/text", "");
		}
		if (frame3)
		{
			Button(box, "frame3");
			Label(box, "frame3/text", "");
		}
		return box;
	}

	// A WidgetFlareActive_NGUI with its two flash sprites and one child widget "Widgets".
	static WidgetFlareActive_NGUI Activator(GameObject parent, string name)
	{
		WidgetFlareActive_NGUI a = Add<WidgetFlareActive_NGUI>(parent, name);
		a.flashSpr1 = Add<UI2DSprite>(a.gameObject, "Flash1");
		a.flashSpr2 = Add<UI2DSprite>(a.gameObject, "Flash2");
		a.originalFlashScale = Vector3.one;
		a.childWidget = new[] { Add<UIWidget>(a.gameObject, "Widgets") };
		return a;
	}
}
