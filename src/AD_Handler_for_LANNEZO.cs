/*
 * Singleton component that connects an ad player to the game: it shows rect and interstitial ads
 * and runs rewarded videos whose outcome goes to a one-shot callback. Ad player events only bump
 * counters, and LateUpdate turns them into music resumes and callback calls on the frame loop.
 * Start must run before any ad is shown, since it initialises the ad player and hooks its reward
 * and close events to this handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;//for DateTime
using Random = UnityEngine.Random;
using AD_Player = AD_Player_1;

public class AD_Handler_for_LANNEZO : MonoBehaviour {

	//start ////
	private const string AdHandlerObjectName = "AD_Handler";
	public static AD_Handler_for_LANNEZO inst;

	/// <summary>
	/// Callback waiting for the rewarded video's outcome; it is nulled before being invoked, so a
	/// callback that starts another video can store its new callback without it being wiped.
	/// </summary>
	private System.Action<bool> mEndCallBackFunc;
	/// <summary>
	/// Counters instead of flags: any value above zero triggers one handling in LateUpdate and
	/// resets to 0, so several events in one frame collapse into one.
	/// </summary>
	int m_DoAt_GiveRewardFlag_Cnt = 0; //c5
	int m_DoAt_VidoeAD_Closed_Cnt = 0; //c6
	int m_DoAt_PopupAD_Closed_Cnt = 0;

	/// <summary>
	/// Creates the host object only when none with that name exists; Awake and OnEnable then set
	/// inst.
	/// </summary>
	public static void init() {
		if (GameObject.Find(AdHandlerObjectName) == null) {
			GameObject go = new GameObject(AdHandlerObjectName);
			inst = go.AddComponent<AD_Handler_for_LANNEZO>();
		}
	}

	void OnEnable() {
		inst = this;

		gameFlow.goToShop += onGotoShop;
	}

	void OnDisable() {
		gameFlow.goToShop -= onGotoShop;
	}

	// Use this for initialization
	void Awake() {
		inst = this;
		uiReact.applog = addPlayLog;
	}

	void Start() {
		AD_Player.init();
		
		m_DoAt_PopupAD_Closed_Cnt = 0;
		m_DoAt_VidoeAD_Closed_Cnt = 0;
		m_DoAt_GiveRewardFlag_Cnt = 0;
		AD_Player.on_VideoAd_Rewarded = on_VideoAd_Rewarded;
		AD_Player.on_VideoAd_Closed = on_VideoAd_Closed;
		AD_Player.on_Interstitial_Closed = on_Interstitial_Closed;
	}

	// Update is called once per frame
	void LateUpdate() {
		//popupAD_Closed////
		if( m_DoAt_PopupAD_Closed_Cnt > 0 ) {
			GameSound.inst.pauseMusic(false);

			m_DoAt_PopupAD_Closed_Cnt = 0; //c3: clear
		}
		//Give reward////
		if (m_DoAt_GiveRewardFlag_Cnt > 0) {
			m_DoAt_GiveRewardFlag_Cnt = 0; // c6: clear
			if (mEndCallBackFunc != null) {
				System.Action<bool> tcb = mEndCallBackFunc;
				mEndCallBackFunc = null;
				tcb(true);
			}
		}

		//for VideoAD_Closed////
		if(m_DoAt_VidoeAD_Closed_Cnt > 0) {
			m_DoAt_VidoeAD_Closed_Cnt = 0; //c2: clear

			//prevent for erroneous behaviors////
			if (mEndCallBackFunc != null) {
				System.Action<bool> tcb = mEndCallBackFunc;
				mEndCallBackFunc = null;
				tcb(false);
			}
			GameSound.inst.pauseMusic(false); //resume music
		}
	}
	//end ////

	public void showRectAD() {
		if (gameConfig.opt.showInterstitialAd) {
			AD_Player.inst.admob_ShowRect(true, true);
		} 
	}

	
	public void hideRectAD() { 
		AD_Player.inst.admob_ShowRect(false, true);
	}


	/// <summary>
	/// A later call replaces a callback that has not yet been answered.
	/// </summary>
	public void showRewardVideoAD( Action<bool> endCallBackFunc_ ) {
		mEndCallBackFunc = endCallBackFunc_;

		uiReact.applog("ad: AD_Handler_for_LANNEZO.showRewardVideoAD: gameConfig.opt.showMovieAD: " +gameConfig.opt.showMovieAD.ToString() );

		if ( gameConfig.opt.showMovieAD ) {
			// On failure the callback stays pending until the ad player reports a reward or a
			// close, while retries run and an offline check may show the not-connected popup.
			if( AD_Player.inst.vamp_Show() == false ) { //ad data is not presented yet.
				uiReact.applog("vamp_Show() failed. ad data not ready yet. - try with Coroutine" );
				StartCoroutine( CRT_showRewardVideoAD_2ndTry(3) );

				WebProtocol.inst.checkInternetConnection((connected) => { //internet conntection is bad..?
					if(connected == false ){
						gameGlobal.popupManager.SetPopUpNotConnect();
					}
				});
			}
		} else {
			++m_DoAt_VidoeAD_Closed_Cnt; // no movie ads: the callback gets false in LateUpdate
		}
	}

	/// <summary>
	/// Each try waits 0.1s first, so three tries span about 0.3s; it stops at the first success,
	/// and if all fail nothing more happens here.
	/// </summary>
	IEnumerator CRT_showRewardVideoAD_2ndTry( int tryCnt_ ) {
		int i;
		for( i=0; i<tryCnt_; i++) {
			yield return new WaitForSeconds( 0.1f );

			if( AD_Player.inst.vamp_Show() ) {
				uiReact.applog("ad: vamp_Show()(CRT_showRewardVideoAD_2ndTry()) - try -> success" );
				break;
			}
		}
	}



	void onGotoShop() {
		// With a count of 0 or 1 the method returns early, before showFrontAD is set.
		if (gameConfig.shopEnterCount <= 1) //only for cold start
			return;
		
		// An ad shows only when the total entry count is a multiple of adCase_2_MaxCycle and
		// showFrontAD is true; with a cycle of 3, entries 3, 6 and 9 qualify.
		bool tshowAD = (gameConfig.opt.shopEnterTotalCount % gameConfig.opt.adCase_2_MaxCycle != 0 || !gameConfig.showFrontAD) ? false : true;
		if (tshowAD) {
		}

		if (gameConfig.opt.showInterstitialAd) {
			if (tshowAD) {
				// Music resumes in LateUpdate once on_Interstitial_Closed bumps its counter.
				GameSound.inst.pauseMusic(true); //pause and later resume music as well - on_Interstitial_Closed
				AD_Player.inst.admob_ShowInterstitial(true);
			}
		}
		
		gameConfig.showFrontAD = true;
	}

	
	void on_VideoAd_Rewarded( int whichAd_ ) {
		uiReact.applog("ad: on_VideoAd_Rewarded called from: " +whichAd_.ToString() +", fn: " +(mEndCallBackFunc != null ? mEndCallBackFunc.ToString() : "NO") );
		
		++m_DoAt_GiveRewardFlag_Cnt;
	}
	
	void OnApplicationPause( bool pause ) {
		if( pause == false ) {
			
		}
	}
	
	void on_VideoAd_Closed() {
		++m_DoAt_VidoeAD_Closed_Cnt;
	}

	void on_Interstitial_Closed() {
		++m_DoAt_PopupAD_Closed_Cnt;
	}


	void addPlayLog( string msg_ ) {

	}

}
