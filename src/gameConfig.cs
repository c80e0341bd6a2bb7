using System;
using UnityEngine;

/// <summary>
/// Game configureation
/// 보드게임을 보면서 구상하고 처리한다.
/// </summary>
 [Serializable]
public class gameConfig
{
	/// <summary>
	/// NonSerialized is here for the attribute's sake only. Static fields are never written by
	/// JsonUtility anyway, since only the instance groups are saved.
	/// </summary>
	[NonSerialized]
	static public bool canInput = false;//user input condition.
	[NonSerialized]
	static public bool PlayGamesDebugLogsEnabled = true;
	/// <summary>
	/// Saved and reloaded by GameConfigSaveLoad under the "General" key. Of the gameConfig groups,
	/// only gen, opt, tutorial and level ever reach the config file.
	/// </summary>
	static public General gen = new General();
	/// <summary>
	/// Persisted under "Option". Its ad cycle counters and shop totals therefore outlive a restart,
	/// unlike the NonSerialized statics here.
	/// </summary>
	static public Option opt = new Option();
	[NonSerialized]
	static public int shopEnterCount = 0;
	[NonSerialized]
	static public bool showFrontAD = true;
	static public View view = new View();
	static public TimeDur timeDur = new TimeDur();
	static public TweenEase twEase = new TweenEase();
	static public Tutorial tutorial = new Tutorial();
	/// <summary>
	/// Stage reads gen in its field initialisers. gen is declared above, so static init order makes
	/// it ready before Stage is built.
	/// </summary>
	static public Stage stage = new Stage();
	static public Ball ball = new Ball();
	static public Block block = new Block();
	static public Player player = new Player();
	static public Cost cost = new Cost();
	static public Level level = new Level();
	static public Rules_30Mod rules_30Mod = new Rules_30Mod();
	static public UI_GameOver ui_GameOver = new UI_GameOver();
	static public Weapon weapon = new Weapon();
	static public Item item = new Item();
	static public ShopData shopDt = new ShopData();
	static public UGUI_Debug ugui_Debug = new UGUI_Debug();
	static public WEB_Protocol web_Protocol = new WEB_Protocol();

	/// <summary>
	/// General Setting value.
	/// </summary>
	[Serializable]
	public class General
	{
		//획득한 점수를 예비 저장해 둘 변수
		public int ReserveScore = 0;

		//출력 장치를 제어하기 위한 뮤직 및 사운드 제어 변수
		public float sndMusicVol = 1.0f;	//0~1////
		/// <summary>
		/// Both volumes are expected in 0..1, the range Unity audio volume takes.
		/// </summary>
		public float sndFxVol = 1.0f;		//0~1////

		//스코어에 대한 난이도 조절
		public int ScoreOf_MiddleDiff = 8;

		//테마 (해상도)
		public bool themeAutoChange = true;
		public string themeName = "Purple";

		/// <summary>
		/// Empty means no language has been chosen or saved yet.
		/// </summary>
		public string defaultLanguage = string.Empty;

		//Unity 해상도 확장	ex)640, 1136, 100
		public float resoulutionWidth = 640.0f;   //실제 픽셀 640
		public float resoulutionHeight = 1136.0f;  //실제 픽셀 1136
		/// <summary>
		/// World units are pixels divided by this value. For example 640 / 100 = 6.4 units wide and
		/// 1136 / 100 = 11.36 units tall.
		/// </summary>
		public float pixelsPerUnit = 100.0f;  //스케일 조절 기준
	}
	/// <summary>
	/// The fields are public and the class is Serializable because JsonUtility only writes public
	/// fields of Serializable types.
	/// </summary>
	[Serializable]
	public class Option
	{
		//디버깅을 위한 FPS 표시 및 Player Info 한글?
		public bool showFPS = false;
		public bool showPlayerInfo = false;

		public bool showMovieAD = true;
		public bool showInterstitialAd = true;

		public bool isStartStageSet = false;
		public bool isTokenChange = false;
		public int shopEnterTotalCount = 0;

		public int adCase_1_NowCycle = 0;
		/// <summary>
		/// The NowCycle counter is kept against this MaxCycle bound.
		/// </summary>
		public int adCase_1_MaxCycle = 3;

		public int adCase_2_MaxCycle = 4;

		public int adCase_3_TargetPlayCount = 3;
		public float adCase_3_RewardPercent = 0.1f;
		
		public int adCase_5_Item_MovieAD_NowIndex = 0;
		/// <summary>
		/// This is a daily cap. NowIndex counts against it and is persisted with the rest of
		/// Option.
		/// </summary>
		public int adCase_5_Item_MovieAD_MaxPerDay = 5;

		public int adCase_6_FreeDia_MovieAD_NowIndex = 0;
		public int adCase_6_FreeDia_MovieAD_MaxPerDay = 4;

		public int adCase_1_ScorePressentBox = 5;
	}
	/// <summary>
	/// Not Serializable and never saved, so these values always come from the defaults below.
	/// </summary>
	public class View
	{
		//1은 총 1초의 대기시간을 가지게 된다.
		//각각의 대기 명령은 스테이지 화면이 로딩되고 바로 실행이 된다.
		//waitTime은 시작 화면에서 스테이지 화면으로까지의 대기시간....까지...다..
		public float waitTime = 1.0f;

		public float fovTitle = 75.0f;
		public float fovGame = 75.0f;

	}
	public class Scenario
	{
		public int progress = 0;
	}
	public class TimeDur
	{
		//진행시간  in the action.param
		public float basic = 0.5f;
		public float veryShortTime = 0.15f;  //새로운 공을 생성하고 업데이트 하는 부분의 딜레이 시간
		public float zeroDotOneTime = 0.1f;
		/// <summary>
		/// The name says 0.2, but the value is 0.1. Callers get 0.1.
		/// </summary>
		public float zeroDotTwoTime = 0.1f;
		public float shortTime = 0.3f;
		public float wait1Sec = 1.0f;
		public float wait2Sec = 2.0f;
		public float wait3Sec = 3.0f;
		public float waitTimeStopAndGo = 1.2f;

		//무빙 타임의 노랑 파랑 시간
		public float timeGaugeDelay = 1.0f;

		//시간 하나
		public float readGoSeqDur = 1.0f;

		//큐브 들어오는 것
		public float cubeMovMin = 0.15f;
		public float cubeMovMax = 0.3f;
		public float cubeMovVeryMin = 0.1f;
		public float cubeMovVeryMax = 0.2f;

		//대기 시간
		public float delayMin = 0.035f;  //0.035초에서 0.3초
		/// <summary>
		/// The delay range runs from delayMin 0.035 s to delayMax 0.3 s.
		/// </summary>
		public float delayMax = 0.3f;

		public float answerCardMoving = 0.4f;
		public float myAnswerMoving = 0.4f;


		//마지막 답
		public float AnswerWaitBasic = 0.7f;	//로테이션 딜레이 타임
		public float AnswerWaitFast = 0.45f;
		public float AnswerWaitFailed = 0.35f;
	}
	public class TweenEase
	{
		public DG.Tweening.Ease basic = DG.Tweening.Ease.OutBack;
		public DG.Tweening.Ease myAnswerMoving = DG.Tweening.Ease.OutBack;
		public DG.Tweening.Ease movIn = DG.Tweening.Ease.InBack;
		public DG.Tweening.Ease PutAnsCardMoving = DG.Tweening.Ease.OutSine;

		public DG.Tweening.Ease BulletBasic = DG.Tweening.Ease.OutQuad;

		public LeanTweenType ltBasic = LeanTweenType.easeOutBack;
	}
	[Serializable]
	public class Tutorial
	{
		public bool InGameModeOn = false;           //튜토리얼 시작
		public bool controlPlayed = false;          //이미 Ball around 가 시작되어 더이상 안하도록
		public int showQuickHelpMaxCount = 40;      //quick 도움말 보여줄 횟수
		public int showQuickHelpCount = 0;          //quick 도움말 보여준 횟수

		/// <summary>
		/// This turns the tutorial on, not off. It clears the play flag and the quick help count so
		/// the tutorial runs again.
		/// </summary>
		public void reset()
		{
			InGameModeOn = true;
			controlPlayed = false;
			showQuickHelpCount = 0;
		}
	}
	
	[Serializable]
	public class Stage
	{
		//===================================================================//
		//이하 게임 플레이에 관한 데이터///
		public Vector3 stagePos = new Vector3(0, -6.0f, 0);
		public Vector3 blockPos = new Vector3(0, 6.0f, 0);
		public Vector3 planetPos = new Vector3(0, 8.0f, 0);

		//최종 스테이지//
		public int FinalStage = 125;

		//스테이지 보스유닛 수 //
		public int StageBossUnit = 5;
		/// <summary>
		/// This is 1 / StageBossUnit (1 / 5 = 0.2). Keep the two in step when either one changes.
		/// </summary>
		public float DivideStageBossUnit = 0.2f;

		//블럭 보스 x y 각각 편차///
		public float StageBossXsizeRate = 0.4f;
		public float StageBossYsizeRate = 0.8f;

		//중간 체크 포인트//
		public int CheckPointUnit = 25;
		//챕터 테마 구분 //
		public int ChapterUnit = 25;
		//챕터 테마 카운트//
		public int ChapterCount = 5;

		//스테이지 스케일 업//
		public float StageScaleUpRate = 2.5f;
		//스테이지 스케일 다운//
		public float StageScaleDownRate = 0.4f;

		//보스 출력량 할당 정보//
		public int MaxViewCount = 2;

		//Cost = (Cost + costPlus) * costMulti///
		public float costPlus = 1.5f;
		/// <summary>
		/// Cost grows per stage as (cost + 1.5) * 1.05. Starting from 0 that gives 1.575, then
		/// 3.229.
		/// </summary>
		public float costMulti = 1.05f;

		//일반 스테이지//
		public float costBossMulti = 10.0f;     //Boss 스테이지//

		//스테이지 x,y size data///
		public float StageSwitchTime = 0.8f;

		/// <summary>
		/// These are computed once from gen when Stage is built. Later changes to the resolution do
		/// not move them. The half width is 640 / 100 * 0.5 = 3.2, so x runs over -3.2..3.2.
		/// </summary>
		public float maxStagePosx = gameConfig.gen.resoulutionWidth / gameConfig.gen.pixelsPerUnit * 0.5f;
		public float minStagePosx = -1 * (gameConfig.gen.resoulutionWidth / gameConfig.gen.pixelsPerUnit) * 0.5f;

		/// <summary>
		/// The half height is 1136 / 100 * 0.5 = 5.68, so y runs over -5.68..5.68.
		/// </summary>
		public float maxStagePosy = gameConfig.gen.resoulutionHeight / gameConfig.gen.pixelsPerUnit * 0.5f;
		public float minStagePosy = -1 * (gameConfig.gen.resoulutionHeight / gameConfig.gen.pixelsPerUnit) * 0.5f;

		public float wholeStageSizeX = gameConfig.gen.resoulutionWidth / gameConfig.gen.pixelsPerUnit;
		public float wholeStageSizeY = gameConfig.gen.resoulutionHeight / gameConfig.gen.pixelsPerUnit;
	}
	[Serializable]
	public class Ball
	{
		/// <summary>
		/// For example, at level 15 with dmgTerm 10, the power part uses 15 - 10 = 5, giving
		/// 1.0551^5 ≈ 1.308.
		/// </summary>
		public float basicMainDMG = 100.0f;    // Damage 공식은         float ballDmgData = basicMainDMG * ((float)Math.Pow(dmgMutiPerLevel, (level - (int)(level / dmgTerm) * dmgTerm)) + dmgPerLevel * (int)((level / dmgTerm) * dmgPerTerm));  
		public float dmgMutiPerLevel = 1.0551f; //실보드에 가까운 가격이 나온다.
		public float dmgPerLevel = 220;           //실보드에 가까운 가격이 나온다.
		public float dmgPerTerm = 2;            //실보드에 가까운 가격이 나온다.
		public float dmgTerm = 10;              //실보드에 가까운 가격이 나온다.

		// * 아래는 상점에서 DATA 변경//
		//공 가속 도달 수렴 최대값
		public float accellMoveDcreaValue = 0.1f; //실보드에 가까운 가격이 나온다.

		public float playerColliAnglePower = 2;  //Acceleration 에 제곱값.
		/// <summary>
		/// The sub-ball cap of 30 is separate from Level.subBallLevelLimit, which caps upgrade
		/// levels at 20.
		/// </summary>
		public int subBallCountMax = 30;
		public Vector3 standardScale = new Vector3(0.2f, 0.2f, 0.2f);


	}
	[Serializable]
	public class Block
	{
		public float basicHP = 200;
		public float hpPerStage = 50;         //실보드에 가까운 가격이 나온다.
		public float hpPerTerm = 2;          //실보드에 가까운 가격이 나온다.
		public float hpTerm = 5;            //실보드에 가까운 가격이 나온다.

		//스테이지 회복값/
		public int scoreWeight = 8;

		//Weak Block, 일반 Block, Big Boss, Middle Boss Block Create Weight//
		public int normalWeight = 1;
		public int bossBuiltWeight = 3;
		public int bossBigWeight = 30;

		//The rate of Dmg for Big Boss rather than Normal Block.
		public float bossBigMuliy = 20;

	}
	[Serializable]
	public class Player
	{
		public Vector3 InitPlayerPosition = new Vector3(0f, -4.4f, 0f);

		//이동스테이지 가속치///////
		public float accelSpeed = 20;

	}
	[Serializable]
	public class Cost
	{
		public float ballReinBasic = 5;
		public float ballReinPerLevelPl = 30;  //실보드에 가까운 가격이 나온다.
		public float ballReinPerLevelMu = 1.05f; //실보드에 가까운 가격이 나온다.
		public float ballReinPerTerm = 75;    //실보드에 가까운 가격이 나온다.
		public float ballReinTerm = 50;     //실보드에 가까운 가격이 나온다.
		/// <summary>
		/// There is one entry per sub-ball upgrade, 20 in all, matching subBallLevelLimit. Indexing
		/// past the end throws.
		/// </summary>
		public ulong[] subBallRein = { 550, 1125, 1755, 2595, 3595, 4800, 6220, 8005, 10210, 12835, 16035, 19920, 24645, 30370, 37350, 45750, 56040, 68535, 83760, 102295 };

		public float barReinBasic = 2;
		public float barReinPerLevelPl = 2;    //실보드에 가까운 가격이 나온다.
		public float barReinPerLevelMu = 1.01f;   //실보드에 가까운 가격이 나온다.
		public float barReinPerTerm = 10;    //실보드에 가까운 가격이 나온다.
		public float barReinTerm = 20;       //실보드에 가까운 가격이 나온다.

		public float miniGunReinBasic = 4;
		public float miniGunReinPerLevelPl = 100;  //실보드에 가까운 가격이 나온다.
		public float miniGunReinPerLevelMu = 1.052f; //실보드에 가까운 가격이 나온다.
		public float miniGunReinPerTerm = 1;    //실보드에 가까운 가격이 나온다.
		public float miniGunReinTerm = 100;     //실보드에 가까운 가격이 나온다.

		public float rocketReinBasic = 17;
		public float rocketReinPerLevelPl = 40;  //실보드에 가까운 가격이 나온다.
		public float rocketReinPerLevelMu1 = 1.1f;  //실보드에 가까운 가격이 나온다.
		public float rocketReinPerTerm = 10;   ////실보드에 가까운 가격이 나온다.
		public float rocketReinTerm = 10;     //실보드에 가까운 가격이 나온다.

		public float machineReinBasic = 10;
		public float machineReinPerLevelPl = 30;  //실보드에 가까운 가격이 나온다.
		public float machineReinPerLevelMu1 = 1.1f; //실보드에 가까운 가격이 나온다.
		public float machineReinPerTerm = 10;    //실보드에 가까운 가격이 나온다.
		public float machineReinTerm = 40;     //실보드에 가까운 가격이 나온다.

		public float lazerReinBasic = 50;
		public float lazerReinPerLevelPl = 50;  //실보드에 가까운 가격이 나온다.
		public float lazerReinPerLevelMu1 = 1.135f; //실보드에 가까운 가격이 나온다.
		public float lazerReinPerTerm = 20;    //실보드에 가까운 가격이 나온다.
		public float lazerReinTerm = 45;   //실보드에 가까운 가격이 나온다.

		public float ranItemDivideNum = 8;

	}
	[Serializable]
	public class Level
	{
		/// <summary>
		/// This should agree with the length of Cost.subBallRein (20).
		/// </summary>
		public int subBallLevelLimit = 20;  //보조구 갯수 제한에 대한 최대조건
	}
	[Serializable]
	public class Rules_30Mod
	{
		//룰과 같은 정책 정보//
		public float timeLimit = 30f;
		public float penaltyTime = 5f;

		public int notationCipher = 3;  //표현 3리턴
		public int notationCharCount = 26; // 총 문자 개수
		public int notationDisplayToWhere = 2;   //문자 끝에서 2자리 확인
	}
	[Serializable]
	public class UI_GameOver
	{
		public float planetSwitchingTime = 0.5f;
	}
	[Serializable]
	public class Weapon
	{
		//공에 따른 옵션...//

		//무기의 딜레이, 이동 경로 방향 정보//
		public Minigun minigun = new Minigun();
		public MachineGun machine = new MachineGun();
		public Rocket rocket = new Rocket();
		public Lazer lazer = new Lazer();
		public Canon canon = new Canon();

		
		//Weapon shoot term
		//option
		[Serializable]
		public class Minigun
		{
			/// <summary>
			/// Roughly three shots per second.
			/// </summary>
			public float shotTime = 0.3333f;

			//Direction option
			public float shotDirMax = 0.15f;
			/// <summary>
			/// The spread is symmetric, -0.15..0.15. Keep Min equal to -Max to keep it centred.
			/// </summary>
			public float shotDirMin = -0.15f;
			public float speed = 8f;

			//무기 데미지 //
			public float basicDMG = 50;             //실보드에 가까운 가격이 나온다.

			public float dmgPerLevel = 15;          //실보드에 가까운 가격이 나온다.
			public float dmgPerTerm = 14;           //실보드에 가까운 가격이 나온다.
			public float dmgTerm = 20;              //실보드에 가까운 가격이 나온다.

			public float dmgMutiPerLevel = 1.055f;
		}
		[Serializable]
		public class MachineGun
		{
			public float shotTime = 0.01f;

			//Direction option
			public float shotDirMax = 0.25f;
			public float shotDirMin = -0.25f;
			public float speed = 10f;

			//무기 데미지 //
			public float basicDMG = 180;             //실보드에 가까운 가격이 나온다.

			public float dmgPerLevel = 60;          //실보드에 가까운 가격이 나온다.
			public float dmgPerTerm = 5;           //실보드에 가까운 가격이 나온다.
			public float dmgTerm = 20;              //실보드에 가까운 가격이 나온다.

			public float dmgMutiPerLevel = 1.2f;

			public float basicNumPerSecond = 7;
			public float numRisePerTerm = 2;
			public float numTerm = 1;

			public float basicDurationTime = 1;
			public float durTimeRisePerTerm = 0.2f;
			public float durTimeTerm = 5;
		}
		[Serializable]
		public class Rocket
		{
			public float basicDMG = 15;             //실보드에 가까운 가격이 나온다.
													//무기 데미지 //
			public float dmgPerLevel = 50;          //실보드에 가까운 가격이 나온다.
			public float dmgPerTerm = 11;           //실보드에 가까운 가격이 나온다.
			public float dmgTerm = 20;              //실보드에 가까운 가격이 나온다.

			public float dmgMutiPerLevel = 1.23f;

			public float totalShootTime = 3f;

			public int basicShootCount = 10;
			public int shootCountRiseTerm = 3;
			public float rocketShootTermMumerator = 3;
			/// <summary>
			/// This is the upper bound on the total rocket count across levels.
			/// </summary>
			public int rocketTotalCountMax = 300;
		}
		[Serializable]
		public class Lazer
		{
			public float maxSize = 28.6f;

			public float basicDMG = 600;             //실보드에 가까운 가격이 나온다.

			public float dmgPerLevel = 70;          //실보드에 가까운 가격이 나온다.
			public float dmgPerTerm = 45;           //실보드에 가까운 가격이 나온다.
			public float dmgTerm = 20;              //실보드에 가까운 가격이 나온다.

			public float dmgMutiPerLevel = 1.25f;

			public float basicNumPerSecond = 3;
			public float numRisePerTerm = 1;
			public float numTerm = 1;

			public float basicDurationTime = 1;
			public float durTimeRisePerTerm = 0.3f;
			public float durTimeTerm = 5;

		}

		[Serializable]
		public class Canon
		{
			public int warningStageSpace = 3;
		}
	}
	[Serializable]
	public class Item
	{
		public float dropReviePlus = 0.02f;
		public float dropRevieMulti = 0.005f;

		public float rocketMaxDropProbability = 0.025f;
		public float machineMaxDropProbability = 0.033f;
		public float lazerMaxDropProbability = 0.018f;
	}

	public class ItemUnlock
	{
		/// <summary>
		/// These are stage numbers at which each weapon item becomes available: machine gun at 6,
		/// rocket at 11, laser at 16.
		/// </summary>
		public const int rocketUnlockStage = 11;
		public const int machineUnlockStage = 6;
		public const int lazerUnlockStage = 16;
	}
	public class ShopData
	{

		public const int randomItemAdverCoolTime = 5;
		public const int canonItemAdverCoolTime = 5;
		/// <summary>
		/// This is a string, because coin totals are held as text in gameData.coinDt.
		/// </summary>
		public const string initHoldingCoin = "5000";

		public const ulong initHoldingDia = 0;
		public const ulong freeDiaValue = 1;
		public const ulong shopBuyCoinCost = 10;
		public const ulong canonBoxCost = 2;

		public const int initRanItemNum = 3;
		public const int initCanonItemNum = 0;

		public const int ranItemAdverCount_Day = 10;
		public const int canonAdverCount_Day = 10;

		/// <summary>
		/// Unlike its neighbours this is an instance field, not a const. It is read through
		/// gameConfig.shopDt.
		/// </summary>
		public int freeDiaCount_Day = 5;
		public const int macineUnlockAdverCount = 5;
		public const int rocketUnlockAdverCount = 10;
		public const int lazerUnlockAdverCount = 20;

		public const int inAppProduct1 = 10;
		/// <summary>
		/// Each in-app product pairs with a bonus percent. For example, product 3 gives 100 plus
		/// 20%, so 120.
		/// </summary>
		public const int inAppProduct1PlusPersent = 0;

		public const int inAppProduct2 = 50;
		public const int inAppProduct2PlusPersent = 10;

		public const int inAppProduct3 = 100;
		public const int inAppProduct3PlusPersent = 20;

		public const int inAppProduct4 = 500;
		public const int inAppProduct4PlusPersent = 30;
	}

	/// <summary>
	/// debug property.
	/// </summary>
	[Serializable]
	public class UGUI_Debug
	{
		// Block move speed
		public float ballMoveSpeed = 1.0f;
		// Block move addition speed
		public float ballAccelSpeed = 1.0f;

		public int stageValue = 1;
	}

	/// <summary>
	/// web protocol
	/// </summary>
	[Serializable]
	public class WEB_Protocol
	{
		/// <summary>
		/// uri
		/// </summary>
		public class URL_POST
		{
			public const string JOIN = "https://api.game-backend.example/user/v1/join";
			public const string LOGIN = "https://api.game-backend.example/user/v1/login";
			public const string HEATBEAT = "https://api.game-backend.example/user/v1/heart-beat";
			public const string KEYUPDATE = "https://api.game-backend.example/user/v1/key-update";
			public const string DATAUPDATE = "https://api.game-backend.example/user/v1/data-update";
			
			public const string USER_BALANCE = "https://api.game-backend.example/purchase/v1/user-balance";
			public const string COIN_CHARGE = "https://billing.game-backend.example/v1/coin-charge";
			public const string SPEND_COIN_BY_ITEM = "https://api.game-backend.example/purchase/v1/spend-coin-i";
			public const string SPEND_COIN_BY_NUMBER = "https://api.game-backend.example/purchase/v1/spend-coin-n";

			public const string MOVIE_KPI = "https://api.game-backend.example/ad/movie-kpi";
		}

		public class JSON
		{
			public class Filed
			{
				public const string DETAIL = "detail";
				public const string USER = "user";
				public const string COINS = "coins";
				public const string SPEND = "spend";
			}

			public class Key
			{
				public const string USERID = "user_id";
				public const string APIKEY = "api_key";
				public const string F_CHARGED_COIN = "f_charged_coin";
				public const string F_FREE_COIN = "f_free_coin";
			}
		}

		public class ENV
		{
			public const string REAL_PROD = "prod";
			public const string TEST_ALPHA = "alpha";
			public const string TEST_SANDBOX = "sandbox";
		
		}

		public class OS_PARAM
		{
			public const int IOS = 0;
			public const int ANDROID = 1;
		}

		public class LANG_PARAM
		{
			public const int JAPAN = 1;
			public const int KOREA = 2;
			public const int TAIWAN = 3;
			public const int ENGLISH = 4;
			public const int CHINESE = 5;
		}

		public class RETURN_WEBMSG
		{
			public const long SUCCESS                           = 0;
			public const long SYSTEM_ERROR                      = 1;
			
			public const long PARAMETER_ERROR                   = 100;
			public const long USER_DOES_NOT_EXIST               = 200;
			public const long API_KEY_IS_NOT_MATCHING           = 201;
			public const long LOGIN_ERROR                       = 202;
			public const long DECRYPT_FAIL                      = 300;
			
			public const long ITEM_DOES_NOT_EXIST               = 1000;
			public const long PURCHASE_REQUEST_DUPLICATED       = 1001;
			public const long USER_DOES_NOT_HAVE_ENOUGH_COINS   = 1002;
			public const long GOOGLE_PURCHASE_VERIFY_ERROR      = 1100;
			public const long TOKEN_ALREADY_USED_ERROR          = 1110;
			public const long APPLE_PURCHASE_VERIFY_ERROR       = 1200;
			public const long ITUNES_CONNECTION_ERROR           = 1201;
			public const long RECEIPT_ALREADY_USED_ERROR        = 1210;
			public const long USER_ALREADY_EXISTS               = 2000;
		}

		public class PRODUCT
		{
			public class CHARGE_PRODUCT
			{
				public const string AOS_PRODUCT1    = "a_igbkr_0001";
				public const string AOS_PRODUCT2    = "a_igbkr_0002";
				public const string AOS_PRODUCT3    = "a_igbkr_0003";
				public const string AOS_PRODUCT4    = "a_igbkr_0004";
				public const string IOS_PRODUCT1    = "i_igbkr_0001";
				public const string IOS_PRODUCT2    = "i_igbkr_0002";
				public const string IOS_PRODUCT3    = "i_igbkr_0003";
				public const string IOS_PRODUCT4    = "i_igbkr_0004";
				public const string AD_PRODUCT1     = "ad_igbkr_0001";
			}

			public class USE_PRODUCT
			{
				public const string ULTIMATE_CANON = "TEXT_SHOP_NAME_0";
				public const string PURCHASE_COIN = "TEXT_SHOP_NAME_1";
			}
		}

		public class GBN
		{
			public const string PLAY_BUTTON = "play-button";
			public const string WATCHING_START = "watching-start";
			public const string WATCHING_FINISH = "watching-finish";
			public const string WATCHING_FAIL = "watching-fail";
			public const string GET_FAIL = "get-fail";
			public const string ALL_GET_FAIL = "all-get-fail";
		}

		/// <summary>
		/// the current environment :: check related using protocol
		/// </summary>
		public int gameId = 5;
		/// <summary>
		/// This is the encryption key for the server protocol. Its value must match the backend's.
		/// </summary>
		public string key_Encryption = "YOUR_ENCRYPTION_KEY";

		/// <summary>
		/// 300 seconds, which is 5 minutes between heartbeat calls.
		/// </summary>
		public float callHeartBeatTime = 300f; //5분
		
		/// <summary>
		/// Picks which backend environment the client talks to. It is one of the ENV names.
		/// </summary>
		public string env = ENV.REAL_PROD;
	}
}
