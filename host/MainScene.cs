// Scene "main": the app, the managers, GameRes with its prefabs, the pop-ups and the NGUI UI.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The order matters. [Assets] comes first because the later builders put their prefabs under
	/// it. The camera is made before BuildGameRes, which stores it. BuildUI must run before
	/// BuildDebugPanel, which finds "UI Root" by name.
	/// </summary>
	static void BuildMain()
	{
		// Prefabs live under an inactive root, so they never wake; Instantiate gives active copies.
		GameObject assets = Node(null, "[Assets]", false);

		AppMain_Breaker2 app = Add<AppMain_Breaker2>(null, "AppMain");
		Add<B2_30Mod_Main>(null, "GameMode");

		Camera cam = Add<Camera>(null, "Main Camera");
		cam.tag = "MainCamera";
		// An orthographic size is half the visible height, so the view spans y from -maxStagePosy
		// to +maxStagePosy.
		cam.orthographicSize = gameConfig.stage.maxStagePosy;
		// At z -10 the camera sits in front of sprites at z 0 and of the stars at z 5.
		cam.transform.position = new Vector3(0f, 0f, -10f);

		GameObject titleObjects = Node(null, "TitleObjects");
		Renderer(titleObjects, "Logo", "title_logo");
		Renderer(titleObjects, "Planet", "title_planet");
		app.titleObjectHandler = Get<TitleObjectHandler>(titleObjects);
		app.m_BackGrounds = new[] { Renderer(null, "BackGround_Shop", "bg_shop").gameObject };
		// Planets and blocks get empty arrays rather than null.
		app.m_Planets = new GameObject[0];
		app.m_Blocks = new GameObject[0];

		BuildGameRes(assets, cam);
		BuildManagers(assets);

		Add<EffectControll>(null, "EffectControll").standardPerShakeTime = 0.05f;
		BuildGameSound();
		Add<WebProtocol>(null, "WebProtocol");
		WebView web = Add<WebView>(null, "WebView");
		web.URL_krHelp = web.URL_jpHelp = web.URL_enHelp = web.URL_chHelp = web.URL_twHelp = web.URL_glientCenter = "https://help.game.example/";
		Add<B2_InAppPurchaser>(null, "InAppPurchaser");

		BuildUI(assets);
		BuildPopUps(assets);
		BuildDebugPanel(assets);
	}

	/// <summary>
	/// Every prefab here is created under the inactive assets root and stored in a GameRes slot.
	/// Only mainCam points at a live scene object.
	/// </summary>
	static void BuildGameRes(GameObject assets, Camera cam)
	{
		GameRes res = Add<GameRes>(null, "GameRes");
		res.mainCam = cam;

		// Paddle: its sprite is sliced, 6.55 wide at scale 1; an inventory child holds the item slots.
		GameObject bar = Node(assets, "PlayerBar");
		bar.tag = "Player";
		BoxCollider2D barBox = Get<BoxCollider2D>(bar);
		// The trigger box has the same 6.55 by 0.8 size as the sliced sprite, so the hit area
		// matches the drawn bar.
		barBox.size = new Vector2(6.55f, 0.8f);
		barBox.isTrigger = true;
		SpriteRenderer barSpr = Renderer(bar, "Sprite", "player_bar");
		// Sliced drawing lets the sprite's size be set directly without scaling its borders.
		barSpr.drawMode = SpriteDrawMode.Sliced;
		barSpr.size = new Vector2(6.55f, 0.8f);
		// Three item slots, the same count as the three Slot and InsideSlot buttons in
		// BuildStageUI.
		Add<InvenTory>(bar, "Inven").m_iSlot = 3;
		Get<Player_Bar>(bar);
		res.PL_Bar = bar;

		res.PL_MBall = BallPrefab(assets, "MainBall", "Main_Ball");
		Get<MainBall>(res.PL_MBall);
		res.PL_SBall = BallPrefab(assets, "SubBall", "Sub_Ball");
		Get<SubBall>(res.PL_SBall);

		// Shot returns the weapon component, and GameRes stores its GameObject.
		res.WP_Minigun = Shot<Bullet>(assets, "WP_Minigun", Weapon.WeaponType.MINIGUN).gameObject;
		res.WP_Machinegun = Shot<Bullet>(assets, "WP_Machinegun", Weapon.WeaponType.MACHINEGUN).gameObject;
		res.WP_Rocket = Shot<Rocket>(assets, "WP_Rocket", Weapon.WeaponType.ROCKET).gameObject;
		Lazer lazer = Shot<Lazer>(assets, "WP_LaserBeam", Weapon.WeaponType.LAZER);
		res.WP_LaserBeam = lazer.gameObject;
		// The laser has three parts under the prefab. charge is an 8-frame animation. beam is a
		// 4-frame animation drawn tiled so it can stretch. beamFX is a single sprite.
		lazer.charge = Node(res.WP_LaserBeam, "charge");
		Anim(lazer.charge, "lazer_charge_", 8, false);
		lazer.beam = Node(res.WP_LaserBeam, "beam");
		Anim(lazer.beam, "lazer_beam_", 4, false).GetComponent<SpriteRenderer>().drawMode = SpriteDrawMode.Tiled;
		lazer.beamFX = Renderer(res.WP_LaserBeam, "beamFX", "lazer_fx").gameObject;
		lazer.beamFX_plusYsize = 0.5f;

		res.IT_Machinegun = ItemPrefab(assets, "IT_Machinegun", Item.ItemType.MACHINEGUN, "item_machinegun");
		res.IT_Rocket = ItemPrefab(assets, "IT_Rocket", Item.ItemType.ROCKET, "item_rocket");
		res.IT_Razer = ItemPrefab(assets, "IT_Razer", Item.ItemType.RAZER, "item_lazer");

		// In GameRes.fx order; the rocket flare and the ball trail are released by their owners.
		string[] fx = { "BlockTouched", "BlockPiece", "BarTouched", "RocketTrail", "RocketDie", "LazerTouch", "RocketFlare", "BallAcell" };
		// Array index i must equal the GameRes.fx value of the same name, because the special
		// cases below compare i with the cast enum. Reordering the name list without the enum
		// would give the flare setup to another object.
		res.Fx_Particle = new GameObject[fx.Length];
		for (int i = 0; i < fx.Length; i++)
		{
			GameObject go = res.Fx_Particle[i] = Node(assets, "Fx_" + fx[i]);
			// The rocket flare gets a static sprite and two nested particle systems, p1 and p1/p2,
			// instead of a sprite animation.
			if (i == (int)GameRes.fx.RocketFlare)
			{
				Renderer(go, null, "fx_rocket_flare");
				Add<ParticleSystem>(go, "p1");
				Add<ParticleSystem>(go, "p1/p2");
			}
			else if (i == (int)GameRes.fx.BallAcell)
			{
				Renderer(go, null, "fx_ball_acell");
			}
			else
			{
				// The other effects get a 6-frame animation named from the list, such as
				// "fx_BlockTouched_". They are drawn at a fixed size of 1 and use the object pool.
				Anim(go, "fx_" + fx[i] + "_", 6, false);
				Fx_Sprite f = Get<Fx_Sprite>(go);
				f.m_fMinSize = f.m_fMaxSize = 1f;
				f.useObjectPool = true;
			}
		}

		// In GameRes.effect order.
		res.Ef_Effects = new[] { Node(assets, "Ef_last5Sec"), Node(assets, "Ef_lazerGlow") };
		// Each effect's frames are named after its own object, such as "Ef_last5Sec_".
		foreach (GameObject go in res.Ef_Effects)
		{
			Anim(go, go.name + "_", 6, false);
			Get<Ef_Sprite>(go);
		}
	}

	/// <summary>
	/// The ball has no gravity and a trigger collider, so the physics engine applies no gravity or
	/// collision response to it.
	/// </summary>
	static GameObject BallPrefab(GameObject assets, string name, string tag)
	{
		GameObject ball = Node(assets, name);
		ball.tag = tag;
		Renderer(ball, null, "ball");
		Rigidbody2D body = Get<Rigidbody2D>(ball);
		body.gravityScale = 0f;
		// A 256-pixel ball sprite at 100 pixels a unit, shown at gameConfig.ball.standardScale.
		CircleCollider2D circle = Get<CircleCollider2D>(ball);
		// A 256-pixel sprite at 100 pixels a unit is 2.56 units wide, so the radius is 1.28 at
		// scale 1.
		circle.radius = 1.28f;
		circle.isTrigger = true;
		Get<Ball_physics>(ball);
		return ball;
	}

	/// <summary>
	/// The sprite name is the lowercased object name, for example "wp_minigun". The weapon type is
	/// written into the nested field path given by string, so that path must match the field names.
	/// </summary>
	static T Shot<T>(GameObject assets, string name, Weapon.WeaponType type) where T : Weapon
	{
		GameObject go = Node(assets, name);
		Renderer(go, null, name.ToLower());
		Get<Rigidbody2D>(go).gravityScale = 0f;
		BoxCollider2D box = Get<BoxCollider2D>(go);
		box.size = new Vector2(0.1f, 0.3f);
		box.isTrigger = true;
		T shot = Get<T>(go);
		Set(shot, "m_WpInfo.m_Type", type);
		return shot;
	}

	/// <summary>
	/// The icon name is used twice: as the sprite and as m_ItemInfo.m_IconName.
	/// </summary>
	static GameObject ItemPrefab(GameObject assets, string name, Item.ItemType type, string icon)
	{
		GameObject go = Node(assets, name);
		Renderer(go, null, icon);
		Get<Rigidbody2D>(go).gravityScale = 0f;
		BoxCollider2D box = Get<BoxCollider2D>(go);
		box.size = new Vector2(0.5f, 0.5f);
		box.isTrigger = true;
		Item item = Get<Item>(go);
		Set(item, "m_ItemInfo.m_Type", type);
		Set(item, "m_ItemInfo.m_IconName", icon);
		return go;
	}

	static void BuildManagers(GameObject assets)
	{
		StageManager stages = Add<StageManager>(null, "StageManager");
		// Each chained assignment gives every listed tween type the same value, easeOutCubic.
		stages.scaleUpStageAni = stages.scaleDownStageAni = stages.scrollingMoveAni = stages.scrollingScaleAni = LeanTweenType.easeOutCubic;
		stages.scrollPlanet_leantype = stages.scrollTweenType = stages.nextStageTweenType = LeanTweenType.easeOutCubic;
		stages.delayTime = 0.3f;
		stages.finishTime = 1.2f;
		stages.intervalSize = 1.5f;
		stages.viewStageCount = 4;
		stages.backGroundStopRate = 0.8f;
		stages.startsSpeed = 30f;

		Add<BlocksManager>(null, "BlocksManager");

		BallsManager balls = Add<BallsManager>(null, "BallsManager");
		balls.isBoundaryColliDegreeLimit = true;
		balls.fLimitDegree = 0.15f;
		balls.fConvertRanMinDegree = 0.2f;
		balls.fConvertRanMaxDegree = 0.4f;

		WeaponManager weapons = Add<WeaponManager>(null, "WeaponManager");
		weapons.Roc_waitThenLookTargetTime = 0.3f;
		weapons.Roc_FirstforcePower = 5f;
		weapons.Roc_forcePower = 10f;
		weapons.Roc_degreePower = 5f;
		weapons.Roc_useFXtrail = true;
		weapons.Roc_FXtrailTime = 0.05f;
		weapons.useRocHoming = true;
		weapons.m_gunSpeed = 10f;
		GameObject canon = Node(assets, "UltimateCanon");
		Get<Rigidbody2D>(canon).gravityScale = 0f;
		BoxCollider2D canonBox = Get<BoxCollider2D>(canon);
		// The blast rises from below the paddle (UltimateCanon.Shoot) over the whole stage: the paddle cannot move meanwhile.
		canonBox.size = new Vector2(gameConfig.stage.wholeStageSizeX, gameConfig.stage.wholeStageSizeY);
		// The box is offset upward by half its height, so it spans from the canon's origin up to
		// wholeStageSizeY. With a height of 10, it covers local y 0 to 10.
		canonBox.offset = new Vector2(0f, gameConfig.stage.wholeStageSizeY * 0.5f);
		canonBox.isTrigger = true;
		UltimateCanon uc = Get<UltimateCanon>(canon);
		uc.canon = Node(canon, "canon");
		Anim(uc.canon, "canon_", 12, false);
		// All four indices fall within the 12 frames of "canon_" (0 to 11), and the repeat span
		// 4..8 lies inside the collision span 3..10.
		uc.colliStartIndex = 3;
		uc.colliEndIndex = 10;
		uc.repeatSectionStart = 4;
		uc.repeatSectionEnd = 8;
		weapons.Canon_prefab = canon;

		// The masked corner (the item slots, bottom right): touches there do not move the paddle.
		KeyManager keys = Add<KeyManager>(null, "KeyManager");
		keys.maskingCollider = Add<BoxCollider2D>(keys.gameObject, "MaskingArea");
		// The box is centred at (2.6, -4.9) with size 1.2 by 1.6, so it covers x 2.0 to 3.2 and y
		// -5.7 to -4.1. It starts disabled.
		keys.maskingCollider.offset = new Vector2(2.6f, -4.9f);
		keys.maskingCollider.size = new Vector2(1.2f, 1.6f);
		keys.maskingCollider.enabled = false;
	}

	static void BuildGameSound()
	{
		GameSound snd = Add<GameSound>(null, "GameSound");
		// Set writes each field by its string name, so the names must match GameSound's fields
		// exactly.
		Set(snd, "basicMixer", new UnityEngine.Audio.AudioMixer());
		Set(snd, "bgmHolder", Node(snd.gameObject, "bgm").transform);
		Set(snd, "fxHolder", Node(snd.gameObject, "fx").transform);
		Set(snd, "fxLimitHolder", Node(snd.gameObject, "fxLimit").transform);
		// Every mixer group, clip and clip list gets silent ones named after the field: music 90 s, effects 0.5 s.
		foreach (var f in typeof(GameSound).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
		{
			// Any field whose name starts with "bgm" gets 90 × 44100 = 3,969,000 samples. All
			// others get 22050, which is 0.5 s at 44100 Hz mono. The holder Transforms set above
			// match none of the three types, so the loop leaves them as they are.
			int samples = f.Name.StartsWith("bgm") ? 90 * 44100 : 22050;
			if (f.FieldType == typeof(UnityEngine.Audio.AudioMixerGroup))
				f.SetValue(snd, new UnityEngine.Audio.AudioMixerGroup { name = f.Name });
			else if (f.FieldType == typeof(AudioClip))
				f.SetValue(snd, AudioClip.Create(f.Name, samples, 1, 44100, false));
			else if (f.FieldType == typeof(AudioClip[]))
				f.SetValue(snd, new[] { AudioClip.Create(f.Name + "_0", samples, 1, 44100, false), AudioClip.Create(f.Name + "_1", samples, 1, 44100, false) });
		}
		// These start offsets, 0, 30 and 60 s, all fall inside the 90-second music clips.
		Set(snd, "bgmInGameRandPosition", new[] { 0f, 30f, 60f });
	}
}
