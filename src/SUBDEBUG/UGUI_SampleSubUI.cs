/*
 * Debug panel built on SubUIBase: its inherited Start wires each control, then applies saved
 * options. Toggles write gameConfig.opt flags and show or hide the FPS and info texts. Buttons
 * change player levels, coins, diamonds and item unlock flags in gameData, then ask uiReact to
 * refresh the shop. Sliders write ball speeds and the start stage into gameConfig.ugui_Debug. The
 * two toggle groups select game and shop BGM by an index encoded in each child toggle's name,
 * synced with GameSound.inst once it exists.
 */
using UnityEngine;
using UnityEngine.UI;

using GAME;

namespace SUBDEBUG {
	/// <summary>
	/// ugui_ debug.
	/// uses on debug ui panel
	/// </summary>
	public class UGUI_SampleSubUI : SubUIBase {
		[Header ("UI Object")]
		public UGUI_MoveSelf debugPanelMover;
		public Text uioShowFPS;
		public Text uioDebugInfo;

		[Header("UI Component")]
		public UGUI_ToggleOptionControl tglShowFPS;
		public UGUI_ToggleOptionControl tglDebugInfo;
		public UGUI_ToggleOptionControl tglisStageSet;
		public UGUI_ButtonControl btnResetItemLevel;
		public UGUI_ButtonControl btnResetUpgradeLevel;
		public UGUI_ButtonControl btnResetCoin;
		public UGUI_ButtonControl btnItemLevelUp;
		public UGUI_ButtonControl btnUpgradeLevelUp;
		public UGUI_ButtonControl btnGetCoin;
		public UGUI_ButtonControl btnGetFreeDia;
		public UGUI_ButtonControl btnGetChargedDia;
		public UGUI_ButtonControl btnUnLockMachin;
		public UGUI_ButtonControl btnUnLockRocket;
		public UGUI_ButtonControl btnUnLockLazer;
		public UGUI_SlideControll sliderBallMoveSpeed;
		public UGUI_SlideControll sliderBallAccelSpeed;
		public UGUI_SlideControll sliderStageSet;
		public ToggleGroup tglgrp_GameBgmSelect;
		public ToggleGroup tglgrp_ShopBgmSelect;
		public UGUI_ToggleOptionControl tglTokenChange;



		//-------------------------------------------------
		//public methods
		//-------------------------------------------------
		protected override void Start ()  {
			// SubUIBase.Start caches the NGUI camera's event mask, then calls initUI and
			// applyConfigData in that order, so controls are wired before saved values are
			// applied.
			base.Start ();
		}

		public override void onActiveDebugMainPanel(bool active_) {
			// Base behaviour only: opening sets the NGUI event mask to 0 so NGUI ignores input,
			// and closing restores the cached mask and saves config and game data.
			base.onActiveDebugMainPanel (active_);
		}

		//-------------------------------------------------
		//override functions
		//-------------------------------------------------
		protected override void initUI() {
			// Each control is wired only if its own GameObject is active (activeSelf), so controls
			// switched off in the scene get no handler; toggles start from the current
			// gameConfig.opt value.
			if (tglShowFPS.gameObject.activeSelf) {
				tglShowFPS.init (
					gameConfig.opt.showFPS,
					(bool value_, bool needRestart_) =>
					valueChanged_showFPS (value_, needRestart_)
					,null
				);
			}

			if (tglDebugInfo.gameObject.activeSelf) {
				tglDebugInfo.init (
					gameConfig.opt.showPlayerInfo
					,(bool value_, bool needRestart_) =>
					valueChanged_showPlayerInfo (value_, needRestart_)
					,null
				);
			}

			if (tglisStageSet.gameObject.activeSelf) {
				tglisStageSet.init(
					gameConfig.opt.isStartStageSet,
					(bool value_, bool needRestart_) =>
					valueChanged_isStartStage (value_, needRestart_),
					null
				);
			}

			if (btnResetItemLevel.gameObject.activeSelf) {
				btnResetItemLevel.init (onClick_ResetItem);
			}

			if (btnResetUpgradeLevel.gameObject.activeSelf) {
				btnResetUpgradeLevel.init (onClick_ResetUpgrade);
			}

			if (btnResetCoin.gameObject.activeSelf) {
				btnResetCoin.init (onClick_ResetCoin);
			}

			if (btnItemLevelUp.gameObject.activeSelf) {
				btnItemLevelUp.init (onClick_ItemLevelUp);
			}

			if (btnUpgradeLevelUp.gameObject.activeSelf) {
				btnUpgradeLevelUp.init (onClick_UpgradeLevelUp);
			}

			if(btnGetCoin.gameObject.activeSelf) {
				btnGetCoin.init (onClick_AddCoin);
			}

			if(btnGetFreeDia.gameObject.activeSelf) {
				btnGetFreeDia.init(onClick_FreeAddDia);
			}

			if(btnGetChargedDia.gameObject.activeSelf) {
				btnGetChargedDia.init(onClick_ChargedAddDia);
			}

			if(btnUnLockMachin.gameObject.activeSelf) {
				// Each unlock button passes a fixed item type; the RAZER type maps to the Lazer
				// unlock flag below.
				btnUnLockMachin.init(()=>onClick_UnLcokItem(Item.ItemType.MACHINEGUN) );
			}

			if(btnUnLockRocket.gameObject.activeSelf) {
				btnUnLockRocket.init(()=>onClick_UnLcokItem(Item.ItemType.ROCKET) );
			}

			if(btnUnLockLazer.gameObject.activeSelf) {
				btnUnLockLazer.init(()=>onClick_UnLcokItem(Item.ItemType.RAZER) );
			}

			if (sliderBallMoveSpeed.gameObject.activeSelf) {
				sliderBallMoveSpeed.init (onBallMoveSpeedValueChange);
			}

			if (sliderBallAccelSpeed.gameObject.activeSelf) {
				sliderBallAccelSpeed.init (onBallAccelSpeedValueChange);
			}

			if(sliderStageSet.gameObject.activeSelf) {
				sliderStageSet.init(onStageValueChange);
			}

			if(tglTokenChange.gameObject.activeSelf) {
				tglTokenChange.init(gameConfig.opt.isTokenChange,
					(bool value_, bool bRestart_) =>
					onClick_TokenChange(value_, bRestart_)
					,null
				);
			}
			
			// Runs last, after the controls above are wired, to preselect the BGM toggles.
			onToggle_Setup ();
		}

		protected override void applyConfigData() {
			// Re-applies saved flags with needRestart false, so the FPS and info texts match
			// config even when their toggles weren't wired.
			valueChanged_showFPS (gameConfig.opt.showFPS, false);
			valueChanged_showPlayerInfo (gameConfig.opt.showPlayerInfo, false);
		}


		//-------------------------------------------------
		//handlers
		//-------------------------------------------------
		private void valueChanged_showFPS(bool value_, bool needRestart_) {
			gameConfig.opt.showFPS = value_;
			// needRestart_ isn't read; the flag and the text's visibility change together at once.
			uioShowFPS.gameObject.SetActive (value_);
		}
		
		private void valueChanged_showPlayerInfo(bool value_, bool needRestart_) {
			gameConfig.opt.showPlayerInfo = value_;
			uioDebugInfo.gameObject.SetActive (value_);
		}

		private void valueChanged_isStartStage(bool value_, bool needRestart_) {
			gameConfig.opt.isStartStageSet = value_;
		}

		public void onClick_TokenChange(bool value_, bool needRestart_) {
			gameConfig.opt.isTokenChange = value_;
		}

		public void onClick_ResetItem() {
			gameData.playerLeveldt.ItemLevelReset ();
			uiReact.renewalShopInfo ();
		}

		public void onClick_ResetUpgrade() {
			gameData.playerLeveldt.UpgradeReset ();
			uiReact.renewalShopInfo ();
		}

		public void onClick_ResetCoin() {
			gameData.coinDt.CoinReset ();
			uiReact.renewalShopInfo ();
		}

		public void onClick_ItemLevelUp() {
			// Costs are recomputed after the level changes; "F0" stores them with no decimals,
			// e.g. 1234.6 becomes "1235".
			gameData.playerLeveldt.addRocketLevel (10);
			gameData.playerLeveldt.addMachineLevel (10);
			gameData.playerLeveldt.addLazerLevel (10);
			gameData.coinDt.rocketReinforceCost = UI_Shop.ResizeRocketReinforceCost().ToString("F0");
			gameData.coinDt.machineReinforceCost = UI_Shop.ResizeMachineReinforceCost().ToString("F0");
			gameData.coinDt.lazerReinforceCost = UI_Shop.ResizeLazerReinforceCost().ToString("F0");
			uiReact.renewalShopInfo ();
		}

		public void onClick_UpgradeLevelUp() {
			gameData.playerLeveldt.addBallDmgLevel (10);
			gameData.playerLeveldt.addBarScaleLevel (10);
			gameData.playerLeveldt.addMinigunLevel (10);
			// The ball cost is computed from ballDmgLevel after it was raised by 10, so it
			// reflects the new level.
			gameData.coinDt.ballReinforceCost = UI_Shop.ResizeBallReinforceCost(gameData.playerLeveldt.ballDmgLevel).ToString("F0");
			gameData.coinDt.BarReinforceCost = UI_Shop.ResizeBarReinforceCost().ToString("F0");
			gameData.coinDt.miniGunReinforceCost = UI_Shop.ResizeMiniGunReinforceCost().ToString("F0");
			uiReact.renewalShopInfo ();
		}

		public void onClick_AddCoin() {
			// Adds a fixed 1000000 coins per click.
			gameData.coinDt.AddCoin (1000000);
			uiReact.renewalShopInfo ();
		}

		public void onClick_FreeAddDia() {
			// Adds 10 free diamonds and logs the new count, e.g. 5 becomes 15.
			gameData.diaDt.freeDia += 10;
			uiReact.applog ("freeDia Count : " + gameData.diaDt.freeDia);
			uiReact.renewalShopInfo ();
		}

		public void onClick_ChargedAddDia() {
			gameData.diaDt.chargeDia += 10;
			uiReact.applog ("chargeDia Count : " + gameData.diaDt.chargeDia);
			uiReact.renewalShopInfo ();
		}

		public void onClick_UnLcokItem(Item.ItemType _type) {
			switch (_type) {
			case Item.ItemType.MACHINEGUN:
				// |= sets only this item's flag and keeps any others already unlocked; clicking
				// again changes nothing.
				gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Machine;
				break;
			case Item.ItemType.ROCKET:
				gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Rocket;
				break;
			case Item.ItemType.RAZER:
				gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Lazer;
				break;
			}

			// A type with no matching case sets no flag but still refreshes the shop.
			uiReact.renewalShopInfo ();
		}

		public void onBallMoveSpeedValueChange() {
			gameConfig.ugui_Debug.ballMoveSpeed = sliderBallMoveSpeed.value;
		}

		public void onBallAccelSpeedValueChange() {
			gameConfig.ugui_Debug.ballAccelSpeed = sliderBallAccelSpeed.value;
		}

		public void onStageValueChange() {
			// The slider value is rounded to a whole stage, e.g. 3.6 gives 4. It is then shown on
			// the child Text named textNum and written to the player's current stage.
			gameConfig.ugui_Debug.stageValue = Mathf.RoundToInt (sliderStageSet.value);
			sliderStageSet.transform.Find("textNum").GetComponent<Text>().text = gameConfig.ugui_Debug.stageValue.ToString();
			gameData.userData.curStage = gameConfig.ugui_Debug.stageValue;
		}

		public void onToggle_Setup() {

			RectTransform gameBGM_rect = null;
			//toggle game bgm
			string game_bgm_name = string.Empty;

			// GameSound.inst may not exist yet, so AppTools.conditionSatisfactionThenCallback gets
			// a check on it plus the work that needs it.
			AppTools.conditionSatisfactionThenCallback(this, ()=> {
				if(null != GameSound.inst) return true;
				return false;
			}, ()=> {
				// The toggle for index 2 is the child named "toggle_2"; if no child has that name,
				// nothing is switched on.
				game_bgm_name = "toggle_" + GameSound.inst.gameBgmIndex;
				gameBGM_rect = tglgrp_GameBgmSelect.GetComponent<RectTransform> ();
				Transform t = gameBGM_rect.Find (game_bgm_name);
				if (t) {
					Toggle tgl = t.GetComponent<Toggle> ();
					tgl.isOn = true;
				}
			});


			RectTransform lobbyBGM_rect = null;
			//toggle lobby bgm
			string menu_bgm_name = string.Empty;
			
			AppTools.conditionSatisfactionThenCallback(this, ()=> {
				if(null != GameSound.inst) return true;
				return false;
			}, ()=> {
				// Same lookup for the shop group, using shopBgmIndex.
				menu_bgm_name = "toggle_" + GameSound.inst.shopBgmIndex;
				lobbyBGM_rect = tglgrp_ShopBgmSelect.GetComponent<RectTransform> ();
				Transform t = lobbyBGM_rect.Find (menu_bgm_name);
				if (t) {
					Toggle tgl = t.GetComponent<Toggle> ();
					tgl.isOn = true;
				}
			});
		}

		public void onToggleChanged_ofGameBGM(bool b_) {

			RectTransform gameBGM_rect = tglgrp_GameBgmSelect.GetComponent<RectTransform>();
			
			// The bool argument isn't read; the first child toggle that is on decides the index,
			// and the loop stops there.
			for (int i = 0; i < gameBGM_rect.childCount; i++) {
				RectTransform childToggles = gameBGM_rect.GetChild(i).GetComponent<RectTransform>();
				Toggle bgmToggle = childToggles.GetComponent<Toggle>();

				if(bgmToggle.isOn){
					// Parses the text after the first underscore: "toggle_3" gives 3. With no
					// underscore the whole name is parsed, and a non-numeric result makes
					// Convert.ToInt32 throw a FormatException.
					int bgm_Index = System.Convert.ToInt32(bgmToggle.gameObject.name.Substring(bgmToggle.gameObject.name.IndexOf("_")+1));
					GameSound.inst.gameBgmIndex = bgm_Index;
					GameSound.inst.changeBGMType ();
					break;
				}
			}
		}


		public void onToggleChanged_ofShopBGM(bool b_) {
			
			RectTransform lobbyBGM_rect = tglgrp_ShopBgmSelect.GetComponent<RectTransform>();
			
			for( int i = 0; i < lobbyBGM_rect.childCount; i++ ) {
				RectTransform childToggles = lobbyBGM_rect.GetChild(i).GetComponent<RectTransform>();
				Toggle bgmToggle = childToggles.GetComponent<Toggle>();
				
				if(bgmToggle.isOn){
					// Same name-to-index parsing as for the game BGM, stored as shopBgmIndex.
					int bgm_Index = System.Convert.ToInt32(bgmToggle.gameObject.name.Substring(bgmToggle.gameObject.name.IndexOf("_")+1));
					GameSound.inst.shopBgmIndex = bgm_Index;
					GameSound.inst.changeBGMType ();
					break;
				}
			}
		}

	}
}
