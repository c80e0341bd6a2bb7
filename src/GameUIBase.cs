/*
 * Abstract base for the in-game UI. Subclasses implement start, restart and stop handling and may
 * override the time-attack and damage display hooks. All of them share fullscreen flash and fade
 * helpers built on NGUI color and alpha tweens over two cover sprites.
 */
using UnityEngine;


//-------------------------------------------------------------------------
public abstract class GameUIBase : MonoBehaviour // 게임에서의 전체 UI
{
	[Header( "FullscreenCover" )]
	public UI2DSprite	whiteFlash = null;
	public UI2DSprite	blackFlash = null;

	[Header( "MissionPopup" )]
	public NGUI_PopupMessage  mainMsgBox = null;



	//-----------------------------------------------------------------------------
	// 상속받으면 반드시 구현해야 하는 것들
	public abstract void onClick_startGame();
	public abstract void onRestartGame();
	public abstract void onStopGame( GameEndReason ger );

	//-----------------------------------------------------------------------------
	public virtual void timeAttack_startTimeRecord() {}
	public virtual void timeAttack_stopTimeRecord() {}
	public virtual void timeAttack_pauseTimeRecord( bool bPause_ ) {}


	//-------------------------------------------------------------------------
	public virtual void showDamage( Camera cam, Vector3 v3FromGame, int howMuch_ ) { }


	//-------------------------------------------------------------------------
	public void showGreyFlash( float durTime )
	{
		// Grey and white flashes both use whiteFlash: it starts at half alpha and tweens to fully
		// transparent over durTime, then the finish callback hides it again.
		whiteFlash.color = new Color( 0.6f, 0.6f, 0.6f, 0.5f );

		whiteFlash.gameObject.SetActive( true );
		TweenColor t = TweenColor.Begin( whiteFlash.gameObject, 0.0f, new Color( 0.6f, 0.6f, 0.6f, 0f ) );
		t.duration = durTime;
		t.SetOnFinished
		(
			new EventDelegate
				(
					delegate()
					{
						whiteFlash.gameObject.SetActive( false );
					}
				)
		);
		t.PlayForward();
	}



	//-------------------------------------------------------------------------
	public void showWhiteFlash( float durTime )
	{
		// Here the cover is activated before its color is set, the reverse of the grey flash; the
		// tween and callback are the same.
		whiteFlash.gameObject.SetActive( true );

		whiteFlash.color = new Color( 1f, 1f, 1f, 0.5f );
		TweenColor t = TweenColor.Begin( whiteFlash.gameObject, 0.0f, new Color( 1f, 1f, 1f, 0f ) );
		t.duration = durTime;
		t.SetOnFinished
		(
			new EventDelegate
				(
					delegate()
					{
						whiteFlash.gameObject.SetActive( false );
					}
				)
		);
		t.PlayForward();
	}



	//-------------------------------------------------------------------------
	public void doFadeInOut( bool isFadeIn_, System.Action callWhenDone_ )
	{
		// Fade in takes the black cover from opaque to clear and hides it at the end. Fade out
		// goes from clear to opaque and leaves it active, covering the screen. Both take
		// gameConfig.timeDur.basic and call callWhenDone_, if given, when the tween finishes.
		float 	fromAlpha = 0;
		float 	toAlpha = 0;
		float 	durTime = 0;
	
		if ( true == isFadeIn_ )
		{
			fromAlpha	= 1.0f;
			toAlpha		= 0;
			durTime		= gameConfig.timeDur.basic;
		}
		else
		{
			fromAlpha	= 0;
			toAlpha		= 1.0f;
			durTime		= gameConfig.timeDur.basic;
		}

		blackFlash.alpha = fromAlpha;
		blackFlash.gameObject.SetActive( true );
		
		TweenAlpha t;
		
		// Begin is given zero duration, then to and duration are set on the returned tween, so
		// PlayForward runs it from fromAlpha to toAlpha over durTime.
		t = TweenAlpha.Begin
				( 
					blackFlash.gameObject,
					0.0f,
					fromAlpha,
					0.0f
				);

		t.to = toAlpha;
		t.duration = durTime;
		t.SetOnFinished
		(
			new EventDelegate
				(
					delegate()
					{
						if ( true == isFadeIn_ )
							blackFlash.gameObject.SetActive( false );

						if ( null != callWhenDone_ )
							callWhenDone_();
					}
				)
		);
		
		t.PlayForward();
	}
}
