using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 1. 전체 게임에서  매우 자주 사용되는 함수와 
/// 2. 중요한 개체들..가령 GameModeBase 같은 것들을 담당하고 있어야 한다. 유일무이 한 정보여야 한다.
/// 
/// 
/// 게임에서 숫자 사이에 , 를 넣어주기.
/// value.ToString("n0")
/// int value = int.Parse(moneyScore.text, System.Globalization.NumberStyles.AllowThousands);
/// </summary>
public static class gameGlobal 
{
	//저장되는 파일//
	public const string saveFileName = "dsl_1";
	/// <summary>
	/// These names are shared by the save and load paths. Renaming one orphans files already on
	/// players' devices.
	/// </summary>
	public const string	configFileName = "cfg_1";

	public const string unityServiceId = "";

    //Layers of the project.
    public const string Layer_Default = "Default";
    public const string Layer_Object = "Object";
    public const string Layer_NGUI = "NGUI";

    //Tags of the project.
    public const string Tag_Untagged = "Untagged";
	public const string Tag_Respawn = "Respawn";
	public const string Tag_Finish = "Finish";
	public const string Tag_EditorOnly = "EditorOnly";
	public const string Tag_MainCamera = "MainCamera";
	public const string Tag_Player = "Player";
    public const string Tag_GameController = "GameController";
    public const string Tag_PlayerBall = "PlayerBall";
	public const string Tag_PlayerBar = "PlayerBar";
	public const string Tag_BoundaryBox_L = "BoundaryBox_L";
	public const string Tag_BoundaryBox_R = "BoundaryBox_R";
	public const string Tag_BoundaryBox_T = "BoundaryBox_T";
	public const string Tag_Block = "Block";
	public const string Tag_PlayerShot = "PlayerShot";
	public const string Tag_Missile = "Missile";
	public const string Tag_Item = "item";

	//Sorting Layer of the project
	public const string SortingLayer_Background = "Background";
	public const string SortingLayer_Object = "Object";
	public const string SortingLayer_Default = "Default";
	public const string SortingLayer_Player = "Player";
	public const string SortingLayer_Particle = "Particle";

	//Input for Mouse and other controller. InputName_LeftClick is a modified number //
	public const string InputName_Fire1		= "Fire1";//the same as LeftClick
	/// <summary>
	/// All three input aliases map to the same "Fire1" axis.
	/// </summary>
	public const string InputName_LeftClick	= "Fire1";
	public const string InputName_OneTouch	= "Fire1";

	public const string InputName_Horizontal = "Horizontal";

	//모든 오브젝트 풀//
	public static MibeniaObjectPool2 objectPool = new MibeniaObjectPool2(null);
	public static fxEmit fxEmit = new fxEmit();

	//등급을 매기는 철학 //
	public static GameCenter gameCenter = new GameCenter();

	//주인공 개체들//
	public static AppMain main = null;
	public static GameModeBase gameMod = null;
	public static GameRes gameRes = null;
	public static GameUIBase gameUI = null;
	public static BlocksManager blockManager = null;
	public static StageManager stageManager = null;
	public static KeyManager keyManager = null;
	public static BallsManager ballManager = null;
	public static WeaponManager weaponManager = null;
	public static PopUpManager popupManager = null;
	public static EffectControll effectManager = null;

	//현재 플레이어 바//
	public static Player_Bar player = null;

	//게임에서 사용하는 여러 Scenes//
	public static List<Scene> stageScenes = new List<Scene>();

	//배경화면
	public static StarBkgndScroller backGround = null;

	//비동기 씬 블럭//
	public static AsyncOperation sceneLoadState = null;								//each scene..
	/// <summary>
	/// Stays null until it is assigned.
	/// </summary>
	public static List<AsyncOperation> allSceneLoadState = null;						//all managed scenes are here.
	public static float totalLoadingProgress = 0f;									//all managed scenes are here.

	//각성값//
	public static int gameStarted = -1;	//gamemode 가 true false 와 게임스타트에 대한 정보 -1 일때 게임 출발, 1 일 때 플레이어 충돌로 인한 진해정지.

	//상태 값//
	public static GameState gameState = GameState.None;

	//App 초기화//
	public static bool isAppInited = false;

    #region Overwrite if you need.
    /// <summary>
    /// dummy applog
    /// </summary>
    /// <param name="s_"></param>
    public static void dummy_applog(string s_)
    {

    }

    /// <summary>
    /// Do it during changing HOME to Playing.
    /// </summary>
    public static void initWhenAppStarted()
    {
        // This guard makes start-up run only once per process.
        if (isAppInited) return;

        changeGameState(GameState.None);

		uiReact.applog = dummy_applog;

		// The saved game data must be loaded first. isFirstPlay below reads from it.
		gameData.gameDataSaveLoad.load();//json read data
		GameConfigSaveLoad.load();

		if (gameData.userData.isFirstPlay())	//among the loaded data//
        {
			#region first play initalization.
			// The reinforce costs below are computed from the player levels that have just been
			// loaded.
			gameData.coinDt.holdingCoin						= gameConfig.ShopData.initHoldingCoin;
			gameData.coinDt.ballReinforceCost				= UI_Shop.ResizeBallReinforceCost(gameData.playerLeveldt.ballDmgLevel).ToString();
			gameData.coinDt.ballCountReinforceCost			= (UI_Shop.ResizeSubBallReinforceCost()).ToString();
            gameData.coinDt.BarReinforceCost						= UI_Shop.ResizeBarReinforceCost().ToString();
            gameData.coinDt.miniGunReinforceCost			= UI_Shop.ResizeMiniGunReinforceCost().ToString();
            gameData.coinDt.rocketReinforceCost				= UI_Shop.ResizeRocketReinforceCost().ToString();
            gameData.coinDt.machineReinforceCost			= UI_Shop.ResizeMachineReinforceCost().ToString();
            gameData.coinDt.lazerReinforceCost				= UI_Shop.ResizeLazerReinforceCost().ToString();
			
			gameData.shopDt.machineItemUnlockAdverCount	= gameConfig.ShopData.macineUnlockAdverCount;
			gameData.shopDt.rocketItemUnlockAdverCount	= gameConfig.ShopData.rocketUnlockAdverCount;
			gameData.shopDt.lazerItemUnlockAdverCount		= gameConfig.ShopData.lazerUnlockAdverCount;
			
			gameData.invenDt.ranItemNum						= gameConfig.ShopData.initRanItemNum;
			gameData.invenDt.canonItemNum					= gameConfig.ShopData.initCanonItemNum;

			gameData.coinDt.float_shopGetCoinValueByDia	= (float)Caculator.ItemCost.coinPurchaseGetValueRenewal();
			gameData.coinDt.shopGetCoinValueByDia			= ((ulong)gameData.coinDt.float_shopGetCoinValueByDia).ToString();

			// This value is overwritten straight away on the next line. Only the call's side
			// effects, if it has any, remain.
			gameData.coinDt.float_randomBoxCost = (float)Caculator.ItemCost.RandomBoxCostRenewalFirst();
            
			// The value that is kept is based on the reached stage, which is zero for a new
			// player.
			gameData.coinDt.float_randomBoxCost = (float)Caculator.ItemCost.RandomBoxCostRenewalReachStageRe();	//because stage is zero//
			gameData.coinDt.randomBoxCost = ((ulong)gameData.coinDt.float_randomBoxCost).ToString();
			
			gameData.diaDt.freeDiaCount = gameConfig.shopDt.freeDiaCount_Day;

            //Ball damage 연동//
            gameData.userData.dmgMainBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Main, gameData.playerLeveldt.ballDmgLevel);
            gameData.userData.dmgSubBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Sub, gameData.playerLeveldt.ballDmgLevel);

            //weapon 초기화 연동//
            gameData.userData.dmgMinigun = Bullet.ResizeDmg(Weapon.WeaponType.MINIGUN, gameData.playerLeveldt.miniGunLevel);

            //크기 초기화 연동//
            gameData.userData.playerBarMaxSize = Player_Bar.ResizeNextStageScale().x;
            gameData.userData.mainBallMaxSize = BallFuntionTools.BallResizeData.ResizeNextStageScale();
            
            //Rocket의 값 초기화//
            gameData.userData.dmgWeaponRocket = Rocket.ResizeDmg(gameData.playerLeveldt.rocketLevel);
            gameData.userData.rocketShootTerm = Rocket.ResizeShootTerm(gameData.playerLeveldt.rocketLevel);
            gameData.userData.rocketTotleCount = Rocket.ResizeTotalCount(gameData.playerLeveldt.rocketLevel);

            //Machine 의 초기 값 초기화//
            gameData.userData.dmgWeaponMachine = Bullet.ResizeDmg(Weapon.WeaponType.MACHINEGUN, gameData.playerLeveldt.machineGunLevel); 
            gameData.userData.machineDurTime = Bullet.ResizeMachineDurTime(gameData.playerLeveldt.machineGunLevel); 
            gameData.userData.machineShotPerSecond = Bullet.ResizeMachineShotPerSecond(gameData.playerLeveldt.machineGunLevel); 

            //Lazer 초기값 초기화//
            gameData.userData.dmgWeaponLazer = Lazer.ResizeDmg(gameData.playerLeveldt.lazerLevel);
            gameData.userData.lazerDurTime = Lazer.ResizeDurTime(gameData.playerLeveldt.lazerLevel);
            gameData.userData.lazerShotPerSecond = Lazer.ResizeShotPerSecond(gameData.playerLeveldt.lazerLevel);

            //UI Unlock 해야 할 것//
            gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.AllLock;

            gameData.patchApplydt.patch101 = true;

			gameData.userData.isSlotPosChange = false;

			// First-play defaults are saved at once, so isFirstPlay should not trigger again on
			// the next launch.
			gameData.gameDataSaveLoad.save();
			#endregion
		}
		else//** patch > apply//
        {
            // Returning players get a day check, which can reset the daily counters.
            gameData.userData.checkDayInfo();//in case of second, 3th or more because of time check.
        }

        isAppInited = true;
	}

	/// <summary>
	/// and you can put idle case in here//
	/// </summary>
	/// <param name="newState_"></param>
	public static void changeGameState(GameState newState_)
	{
		// Setting the same state again is a no-op.
		if (gameState == newState_) return;
		gameState = newState_;
	}
    #endregion

}
