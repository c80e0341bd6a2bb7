using UnityEngine;

using GAME;

/// <summary>
/// SubUI에 공통적으로 사용되는 기능들
/// 상속시킨 클래스에 virtual override 처리되는 함수들은  각 UI System 별로 다르기에,
/// 이를 작성해야 함
/// 
/// 이 기준점으로 사용됨.
/// </summary>
public class SubUIBase : MonoBehaviour {
	
	[Header("with NGUI")]
	public UICamera nguiCamera;
	/// <summary>
	/// Holds the NGUI camera's original event mask so it can be restored when the panel closes; -1
	/// until Start has run.
	/// </summary>
	int nguiEventMask = -1;

	virtual protected void Start() {
		nguiEventMask = nguiCamera.eventReceiverMask;

		initUI ();
		applyConfigData ();
	}

	/// <summary>
	/// Closing the panel when the app pauses restores NGUI input and saves config and game data
	/// before the app may be killed.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus)
			onActiveDebugMainPanel (false);
	}

	//---------------------------------------
	//virtual public methods
	//---------------------------------------
	virtual public void onActiveDebugMainPanel(bool active_) {
		// A mask of 0 stops NGUI from receiving events while the debug panel is open, so taps do
		// not reach the game beneath it.
		if (active_)
			nguiCamera.eventReceiverMask = 0;
		else {
			nguiCamera.eventReceiverMask = nguiEventMask;

			// Closing the panel saves both the config and the game data, so debug changes are
			// kept.
			GameConfigSaveLoad.save();
			gameData.gameDataSaveLoad.save ();
		}
	}
	

	
	//---------------------------------------
	//virtual ui function
	//---------------------------------------
	virtual protected void initUI() {
		
	}

	virtual protected void applyConfigData() {

	}

}
