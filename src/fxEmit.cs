/*
 * Takes an effect from gameGlobal.objectPool at a target position and activates it;
 * setGameResInstance only stores a GameRes.
 */
using UnityEngine;

using GAME;

public class fxEmit{

	GameRes mRes;

	public fxEmit() {
	}

	public void setGameResInstance( GameRes res_ ) {
		mRes = res_;
	}

	public void showIt( GameObject fxObject_, Vector3 targetPos ) {

		
		GameObject fx = gameGlobal.objectPool.getObject( fxObject_, targetPos, false );
		fx.SetActive (true);

	}


}
