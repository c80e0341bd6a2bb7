/*
 * Base component for a game's entry object. On Awake it caps the frame rate at 60, registers
 * itself as gameGlobal.main and runs the app-wide init. On Start it sets the first-run game state
 * and hands finishedFirstRunOfApplication to gameFlow. Subclasses supply the first-run and restart
 * steps. OnEnable and OnDisable add and remove this object's handler on gameFlow's
 * firstRunOfApplication.
 */
using UnityEngine;

/// <summary>
/// App main.
/// </summary>
public abstract class AppMain : MonoBehaviour {

	[Header ("GameMode")]
	public GameModeBase gameMode;

	//------------------------------------
	//implement abstract functions
	//each game - app(process) or core mode has methods for each
	public abstract void firstRunOfApplication ();

	public abstract void finishedFirstRunOfApplication ();
	
	public abstract void onRestartGame ();
	
	//------------------------------------
	private void OnEnable() {
		registerGameFlowDelegator (true);
	}

	private void OnDisable() {
		registerGameFlowDelegator (false);
	}

	protected virtual void Awake() {
		initOnAwake ();
	}

	protected virtual void Start() {
		initOnStart ();
	}

	//---------------------------------------
	protected virtual void registerGameFlowDelegator(bool registerOn) {
		if (registerOn) {
			gameFlow. firstRunOfApplication		+= firstRunOfApplication;
		}
				
		else {
			gameFlow. firstRunOfApplication		-= firstRunOfApplication;
		}
	}

	//---------------------------------------
	public virtual void initOnAwake() {

		//------------------------------------
		Application.targetFrameRate = 60;

		//------------------------------------
		gameGlobal.main = this;
		
		//do it - init with app context
		gameGlobal.initWhenAppStarted ();
		
	}

	//---------------------------------------
	public virtual void initOnStart() {

		//------------------------------------
		gameGlobal.gameState = GameState.FirstRunOfApp;
		gameFlow.firstRunOfApplication (finishedFirstRunOfApplication);
	}
	
	//---------------------------------------
	public void firstRunOfApplication(System.Action callWhenFinish) {
		// Runs the subclass's first-run work synchronously, then the optional completion callback;
		// a null callback is skipped.
		firstRunOfApplication ();
		if (null != callWhenFinish)
			callWhenFinish ();
	}

}
