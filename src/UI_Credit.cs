/*
 * Plays the credits on start and whenever goToCredit fires.
 */
using UnityEngine;

public class UI_Credit : MonoBehaviour {

	public UIButton btn_Bkg;

	void Start(){
		gameFlow.goToCredit += watchingCredit;
		watchingCredit();
	}

	/// <summary>
	/// Clicking the background stops credits, switches to the shop and queues a popup setup for it.
	/// </summary>
	public void onClick_bkg(){
		gameGlobal.stageManager.StopCreditDirect();
		gameFlow.goToShop();
		GameSound.inst.bgmMuteReversal();
		gameGlobal.popupManager.GQueue_ShopPopUpEvent.Enqueue(new EventDelegate(()=>{gameGlobal.popupManager.SetPopUpSetting();}));
	}


	public void watchingCredit(){
		GameSound.inst.GameStart();
		// Cancels every running tween before the stage manager is reinitialized for credits.
		LeanTween.cancelAll(true);
		
		gameGlobal.stageManager.init();
		gameGlobal.stageManager.StartCreditDirect();

	}

}
