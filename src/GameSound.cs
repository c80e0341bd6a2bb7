/*
 * Central sound player, reachable through the static inst once its Start has run. Start builds two
 * pools of AudioSources plus dedicated sources for music, the ultimate cannon and missile fire.
 * One-shot effects take an idle source from the general pool, which grows on demand, or from the
 * fixed limit pool, which drops the sound when every source is busy. Music switches between a menu
 * clip and an in-game clip picked from sample arrays, and volumes go to exposed AudioMixer
 * parameters, optionally mirrored by two UI sliders. Rapid hit sounds are throttled by timestamps
 * or timeout checks.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;



public class GameSound : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start rather than Awake, so it stays null for callers that run before this
	/// component's Start.
	/// </summary>
	public static GameSound	inst;

	//-------------------------------------------------------------------------
	[Header( "Source Count" )]
	[SerializeField]	protected int	maxAudioSourceCount = 32;
	/// <summary>
	/// These are the numbers of sources Start creates for the general and limit pools. The general
	/// pool can later grow past its count; the limit pool never does.
	/// </summary>
	[SerializeField]	protected int	maxLimitAudioSourceCount = 32;


	//-------------------------------------------------------------------------
	[Header( "Mixer" )]
	[SerializeField]	protected UnityEngine.Audio.AudioMixer	basicMixer = null;

	[SerializeField]	protected UnityEngine.Audio.AudioMixerGroup amgMaster = null;
	[SerializeField]	protected UnityEngine.Audio.AudioMixerGroup amgMusic = null;
	[SerializeField]	protected UnityEngine.Audio.AudioMixerGroup amgMusicLowPass = null;
	[SerializeField]	protected UnityEngine.Audio.AudioMixerGroup amgFx = null;
	[SerializeField]	protected UnityEngine.Audio.AudioMixerGroup amgHighFx = null;
	[SerializeField]	protected UnityEngine.Audio.AudioMixerGroup amgLowFx = null;	// ✌ 주르륵 총 때문에 만들어졌다 ✌


	//-------------------------------------------------------------------------
	[Header( "AudioSource Holder" )]
	[SerializeField]	protected Transform	bgmHolder = null;
	[SerializeField]	protected Transform	fxHolder = null;
	[SerializeField]	protected Transform	fxLimitHolder = null;

	//-------------------------------------------------------------------------
	[Header( "BGM" )]
	public	int			gameBgmIndex = 0;
	public	int			shopBgmIndex = 0;
	[SerializeField]	protected AudioClip	bgmMenuScreen = null;
	[SerializeField]	protected AudioClip	bgmInGame = null;
	/// <summary>
	/// These are start times in seconds for the in-game clip, used one after another on each
	/// in-game start, with the index below wrapping to 0.
	/// </summary>
	[SerializeField]	protected float[]	bgmInGameRandPosition = null;							// 매번 다른 부분으로 가기 위해서
		int				bgmInGame_RandPosIndex = 0;
	// ingame bgm 셈플링
	[SerializeField]	protected AudioClip[]	bgmMenuSamp = null;
	[SerializeField]	protected AudioClip[]	bgmInGameSamp = null;	


	//-------------------------------------------------------------------------
	[Header( "UI" )]
	[SerializeField]	protected AudioClip		buttonClick = null;
	[SerializeField]	protected AudioClip		popupShow = null;
	[SerializeField]	protected AudioClip		itemGet = null;
	[SerializeField]	protected AudioClip		itemUse = null;
	[SerializeField]	protected AudioClip		itemBuy = null;
	[SerializeField]	protected AudioClip		itemUnlock = null;
	[SerializeField]	protected AudioClip		moneyWarning = null;


	//-------------------------------------------------------------------------
	[Header( "Game" )]
	[SerializeField]	protected AudioClip		gameStart = null;
	[SerializeField]	protected AudioClip		gameOver = null;
	[SerializeField]	protected AudioClip		chapterChanged = null;
	[SerializeField]	protected AudioClip		stageChanged = null;
	[SerializeField]	protected AudioClip		final5SecWarning = null;


	//-------------------------------------------------------------------------
	[Header( "Game - Firing" )]
	[SerializeField]	protected AudioClip		ultraFire_Start = null;
	[SerializeField]	protected AudioClip		ultraFire_Ing = null;
	[SerializeField]	protected AudioClip		ultraFire_End = null;
				protected AudioSource	ultraFire_Audio = null;

	[Space]
	[SerializeField]	protected AudioClip[]	miniGunFire = null;
	[SerializeField]	protected AudioClip[]	lazerFire = null;

	[Space]
	[SerializeField]	protected AudioClip[]	RandShotFire = null;
	[SerializeField]	protected AudioClip[]	missileFire = null;

	[Space]
	[SerializeField]	protected AudioClip[]	miniGunDamage = null;
	[SerializeField]	protected AudioClip[]	lazerFireDamage = null;
	[SerializeField]	protected AudioClip[]	missileFireDamage = null;
							/// <summary>
							/// These hold the Time.time of the last play of each throttled sound,
							/// compared against mDefaultSndDelay.
							/// </summary>
							float 			mSndDelay_MinigunHit_Played = 0;
							float 			mSndDelay_BallHit_Played = 0;
							float 			mSndDelay_BlockDestroy_Played = 0;



	//-------------------------------------------------------------------------
	[Header( "Game - Ball, Block" )]
	[SerializeField]	protected AudioClip		bossClear = null;
	[SerializeField]	protected AudioClip		mainBallDrop = null;
	[SerializeField]	protected AudioClip[]	mainBallHit = null;
	[SerializeField]	protected AudioClip[]	subBallHit = null;
	[SerializeField]	protected AudioClip		blockDestroy = null;


	int				usedIndex = 0;
	List< AudioSource >	generalAudSrcList = new List< AudioSource >();
	List< AudioSource >	limitAudSrcList = new List< AudioSource >();

	AudioSource			mBgmAudSrc = null;
	AudioSource			mUltraFireMiddleAudioSource = null;
	/// <summary>
	/// Gates the ultimate cannon's in-progress and end sounds. Playback is allowed only when this
	/// check, built with 0.2, reports its interval over.
	/// </summary>
	TimeOutCheck		toUltraFireMiddle = new TimeOutCheck( 0.2f );
	AudioSource			mMissileFireAudioSource = null;
	/// <summary>
	/// Same gate for missile fire, built with 0.1.
	/// </summary>
	TimeOutCheck		toMissileFire = new TimeOutCheck( 0.1f );

	/// <summary>
	/// This is the minimum gap in seconds between repeats of a throttled sound. After a play at
	/// 1.00, a call at 1.03 is skipped and one at 1.05 plays.
	/// </summary>
	float				mDefaultSndDelay = 0.04f;




	//-------------------------------------------------------------------------
	[Header( "DirectConnect ToUI" )]
	[SerializeField]	protected UISlider		volMusic = null;
	[SerializeField]	protected UISlider		volFx = null;



	//-------------------------------------------------------------------------
	public int	CountOf_GeneralAudioSourceList	{	get{ return generalAudSrcList.Count; }	}
	public int	CountOf_LimitAudioSourceList	{	get{ return limitAudSrcList.Count; }	}
	

	//-------------------------------------------------------------------------
	void Start()
	{
		inst = this;

		/////////////////////////////////////////////////////////////////////.
		int		i;
		// Every pooled source is created with playOnAwake off, so it stays silent until a clip is
		// played through it.
		for ( i = 0; i < maxAudioSourceCount; ++i )
        {
			AudioSource		audSrc = fxHolder.gameObject.AddComponent< AudioSource >();
			audSrc.playOnAwake = false;

			generalAudSrcList.Add( audSrc );
		}
		ConsoleProDebug.Watch( "AudioSourceCount", generalAudSrcList.Count.ToString() );

		for ( i = 0; i < maxLimitAudioSourceCount; ++i )
		{
			AudioSource		audSrc = fxLimitHolder.gameObject.AddComponent< AudioSource >();
			audSrc.playOnAwake = false;

			limitAudSrcList.Add( audSrc );
		}
		ConsoleProDebug.Watch( "LimitAudioSourceCount", limitAudSrcList.Count.ToString() );


		//---
		mBgmAudSrc = bgmHolder.gameObject.AddComponent< AudioSource >();
		mBgmAudSrc.playOnAwake = false;


		// The music, ultimate cannon and missile sources sit outside both pools. One-shot effects
		// never take them, and stopping them does not touch other sounds.
		mUltraFireMiddleAudioSource = fxHolder.gameObject.AddComponent< AudioSource >();
		mUltraFireMiddleAudioSource.playOnAwake = false;
		toUltraFireMiddle.start();


		mMissileFireAudioSource = fxHolder.gameObject.AddComponent< AudioSource >();
		mMissileFireAudioSource.playOnAwake = false;
		toMissileFire.start();
		
		
		// Nothing is playing yet, so this call only picks the menu and in-game clips from the
		// sample arrays by index.
		changeBGMType();
	}

//-----------------------------------------------------------------------------
	public void setVolumeMaster( float newv_ )
	{
		// Master volume is passed to the mixer unchanged, unlike music and effects.
		basicMixer.SetFloat( "VolumeMaster", newv_ );
	}

	/// <summary>
	/// A slider value of 0.25 becomes 20*0.25-20 = -15 for VolumeMusic. Values outside 0..1 are not
	/// clamped.
	/// </summary>
	public void setVolumeMusic( float newv_ )
	{
		//	0~1 사이를 -20~0으로 환산.
		float veSet = ( 20 * newv_ ) - 20;

		basicMixer.SetFloat( "VolumeMusic", veSet );
	}

	public void setVolumeFx( float newv_ )
	{
		//	0~1 사이를 -20~0으로 환산.
		float veSet = ( 20 * newv_ ) - 20;

		basicMixer.SetFloat( "VolumeFx", veSet );
	}


	/// <summary>
	/// Slider updates are skipped when a slider is missing, but the mixer is updated either way.
	/// </summary>
	public void setAllVolume( float mv_, float fv_ )
	{
		//	UI
		if ( null != volMusic )
			volMusic.value	= mv_;

		if ( null != volFx )
			volFx.value		= fv_;

		//	Set Audio Mixer
		setVolumeMusic( mv_ );
		setVolumeFx( fv_ );
	}

	/// <summary>
	/// A ref argument is left as passed in when its slider is not assigned, so callers should seed
	/// defaults.
	/// </summary>
	public void getAllVolume( ref float mv_, ref float fv_ )
	{
		//	from UI
		if ( null != volMusic )
			mv_	= volMusic.value;

		if ( null != volFx )
			fv_	= volFx.value;
	}



	/// <summary>
	/// These slider callbacks read the slider directly and assume it is assigned.
	/// </summary>
	public void onValueChanged_MusicVol()
	{
		setVolumeMusic( volMusic.value );
	}

	public void onValueChanged_FxVol()
	{
		setVolumeFx( volFx.value );
	}

	//-------------------------------------------------------------------------
	public void changeBGMType()
	{
		//---상점 bgm ↔ 게임 bgm 음악 바뀌기.-------------------------------.
		bool	bgmIsPlaying = mBgmAudSrc.isPlaying;
		// Switches the track type: if the menu clip was loaded, music moves to the in-game clip,
		// otherwise to the menu clip, but playback resumes only if music was playing. In between,
		// both clips are reselected from the sample arrays and an out-of-range index wraps to 0
		// (shopBgmIndex 3 with 3 samples becomes 0). The in-game clip is only reselected when one
		// is already set.
		bool	willPlay_InGameBgm = (mBgmAudSrc.clip == bgmMenuScreen);

		stopMusic();

		if ( null != bgmMenuSamp && bgmMenuSamp.Length > 0 ) 
		{
			if ( shopBgmIndex >= bgmMenuSamp.Length ) 
			{
				shopBgmIndex = 0;
			}

			bgmMenuScreen = bgmMenuSamp[ shopBgmIndex ];
		}


		if ( null != bgmInGame )
		{
			if ( gameBgmIndex >= bgmInGameSamp.Length ) 
			{
				gameBgmIndex = 0;
			}

			bgmInGame = bgmInGameSamp[ gameBgmIndex ];
		}
		

		if ( true == bgmIsPlaying )
		{
			if ( true == willPlay_InGameBgm )
			{
				playMusicInGame( false );
			}
			else
			{
				playMusic_Menu();
			}
		}
	}
	
	/// <summary>
	/// Passing true stops the current track first; playMusic replaces the clip either way.
	/// </summary>
	public void playMusicInGame( bool stopAndPlay_ )
	{
		if ( stopAndPlay_ )
			stopMusic();

		playMusic( bgmInGame );
	}

	/// <summary>
	/// With play_ false the music is paused, not stopped, so pauseMusic(false) can resume it where
	/// it was.
	/// </summary>
	public void playMusic_Menu( bool play_ = true )
	{
		if ( play_ )
			playMusic( bgmMenuScreen );
		else 
		{
			if ( mBgmAudSrc.isPlaying )
			{
				mBgmAudSrc.Pause();
			}
		}
	}

	public void pauseMusic( bool pauseNow_ )
	{
		if ( pauseNow_ )
		{
			if ( null != mBgmAudSrc )
				mBgmAudSrc.Pause();
		}
		else
		{
			if ( null != mBgmAudSrc )
				mBgmAudSrc.UnPause();
		}
	}

	/// <summary>
	/// Every track loops and is routed to the plain music group, which also undoes a low-pass
	/// switch. The in-game clip, matched by name, starts at the next configured offset: with
	/// offsets {0, 30, 60}, successive starts begin at 0, 30, 60, then 0 again. Any other clip
	/// starts from 0.
	/// </summary>
	void playMusic( AudioClip aclip_ )
	{
		mBgmAudSrc.clip				= aclip_;
		mBgmAudSrc.loop				= true;
		
		if ( mBgmAudSrc.outputAudioMixerGroup != amgMusic )		mBgmAudSrc.outputAudioMixerGroup = amgMusic;



		//---설정된 포인트로 위치 시키기.---
		if ( aclip_.name == bgmInGame.name 
			&& null != bgmInGameRandPosition && bgmInGameRandPosition.Length > 0 )
		{
			mBgmAudSrc.time = bgmInGameRandPosition[ bgmInGame_RandPosIndex++ ];

			if ( bgmInGame_RandPosIndex >= bgmInGameRandPosition.Length )
				bgmInGame_RandPosIndex = 0;
		}
		else
		{
			mBgmAudSrc.time = 0;
		}

		mBgmAudSrc.Play();
	}


	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so any index 0..Length-1 can be
	/// picked. An empty array makes the index throw.
	/// </summary>
	void playMusic( AudioClip[] aclip_ )
	{
		playMusic( aclip_[ Random.Range( 0, aclip_.Length ) ] );
	}

	public void stopMusic()
	{
		if ( mBgmAudSrc.isPlaying ) 
		{
			mBgmAudSrc.Stop();
		}
	}

	public void bgmMuteReversal()
	{
		if ( mBgmAudSrc.mute )
			mBgmAudSrc.mute = false;
		else
			mBgmAudSrc.mute = true;
	}

	//-------------------------------------------------------------------------
	public void changeMusicToLowPass( bool toLow )
	{
		// The switch is ignored while no music is playing, and the next playMusic resets the group
		// to amgMusic.
		if (!mBgmAudSrc.isPlaying) return;
		
		mBgmAudSrc.outputAudioMixerGroup = toLow ? amgMusicLowPass: amgMusic;
	}

	//-------------------------------------------------------------------------
	public void playFx( AudioClip aclip_, AudioMixerGroup amg2Where_ )
	{
		// Plays through the general pool, which grows when needed, so these calls are not dropped.
		play( aclip_, amg2Where_ );
	}

	public void playFx( AudioClip[] aclip_, AudioMixerGroup amg2Where_ )
	{
		play( aclip_[ Random.Range( 0, aclip_.Length ) ], amg2Where_ );
	}

	/// <summary>
	/// Flips each source's own mute flag, so sources added later start unmuted and a mixed state
	/// stays mixed.
	/// </summary>
	public void generFxMuteReversal()
	{
		for ( int i = 0; i < generalAudSrcList.Count; ++i ) 
		{
			if ( generalAudSrcList[ i ].mute ) 
				generalAudSrcList[ i ].mute = false;
			else
				generalAudSrcList[ i ].mute = true;
		}
	}

	public void limitFxMuteReversal()
	{
		for ( int i = 0; i < limitAudSrcList.Count; ++i ) 
		{
			if ( limitAudSrcList[ i ].mute ) 
				limitAudSrcList[ i ].mute = false;
			else
				limitAudSrcList[ i ].mute = true;
		}
	}

	/// <summary>
	/// The pitch stays set on the pooled source, but the other general-pool path resets it to 1
	/// before its next use.
	/// </summary>
	public void playFx( AudioClip aclip_, float pitch_, AudioMixerGroup amg2Where_ )
	{
		AudioSource 	audSrc = getAudioSource();

		audSrc.outputAudioMixerGroup	= amg2Where_;
		audSrc.pitch					= pitch_;
		audSrc.PlayOneShot( aclip_ );
	}



	//-------------------------------------------------------------------------
	void play( AudioSource aSrc_, AudioClip aclip_, AudioMixerGroup agrp_ )
	{
		// Used with the dedicated sources: Stop cuts the previous one-shot, so each of those
		// sources plays one sound at a time.
		aSrc_.outputAudioMixerGroup	= agrp_;
		aSrc_.pitch					= 1;
		aSrc_.Stop();
		aSrc_.PlayOneShot( aclip_ );
	}

	void play( AudioSource aSrc_, AudioClip[] aclip_, AudioMixerGroup agrp_ )
	{
		aSrc_.outputAudioMixerGroup	= agrp_;
		aSrc_.pitch					= 1;
		aSrc_.Stop();
		aSrc_.PlayOneShot( aclip_[ Random.Range( 0, aclip_.Length ) ] );
	}

	/// <summary>
	/// getAudioSource is called with makeNew_ left at true, so a source is always returned here.
	/// </summary>
	void play( AudioClip aclip_, AudioMixerGroup agrp_ )
	{
		AudioSource 	audSrc = getAudioSource();

		audSrc.outputAudioMixerGroup	= agrp_;
		audSrc.pitch					= 1;
		audSrc.PlayOneShot( aclip_ );
	}

	/// <summary>
	/// Nothing plays when all limit sources are busy, which caps how many of these effects overlap.
	/// </summary>
	void playFxWithLimitSrc( AudioClip[] aclip_, AudioMixerGroup amgToWhere_, float pitch_ = 1 )
	{
		AudioSource 	audSrc = getLimitAudioSource();

		//---limit src는 일정 갯수만 가지고, 초과를 하면 그냥 abort시킨다.---
		if ( null != audSrc )
		{
			audSrc.outputAudioMixerGroup	= amgToWhere_;
			audSrc.pitch					= pitch_;
			audSrc.PlayOneShot( aclip_[ Random.Range( 0, aclip_.Length ) ] );
		}
	}

	void playFxWithLimitSrc( AudioClip aclip_, AudioMixerGroup amgToWhere_ )
	{
		AudioSource 	audSrc = getLimitAudioSource();

		//---limit src는 일정 갯수만 가지고, 초과를 하면 그냥 abort시킨다.---
		if ( null != audSrc )
		{
			audSrc.outputAudioMixerGroup	= amgToWhere_;
			audSrc.pitch					= 1;
			audSrc.PlayOneShot( aclip_ );
		}
	}


	//-------------------------------------------------------------------------
	public void MinigunFire()
	{
	}

	/// <summary>
	/// Plays at most once per mDefaultSndDelay seconds, on the limit pool.
	/// </summary>
	public void MinigunHit()
	{
		if ( Time.time - mSndDelay_MinigunHit_Played > mDefaultSndDelay )
		{
			playFxWithLimitSrc( miniGunDamage, amgLowFx );
			mSndDelay_MinigunHit_Played = Time.time;
		}
	}

	public void RandomShotFire()
	{
		playFx( RandShotFire, amgLowFx );
	}

	/// <summary>
	/// Unlike MinigunHit, this uses the minigun damage clips with no time throttle; only the limit
	/// pool caps it.
	/// </summary>
	public void RandomShotHit()
	{
		playFxWithLimitSrc( miniGunDamage, amgLowFx );
	}

	/// <summary>
	/// Plays only when toMissileFire reports its interval over, then restarts it. Because the
	/// dedicated source is stopped before each play, a new missile sound cuts the previous one.
	/// </summary>
	public void MissileFire()
	{
		if (toMissileFire.isEnd( true ))
		{
			play( mMissileFireAudioSource, missileFire, amgLowFx );
			toMissileFire.restart();
		}

	}

	public void MissileHit()
	{
		playFxWithLimitSrc( missileFireDamage, amgFx );
	}

	public void LazerFire()
	{
		playFx( lazerFire, amgFx );
	}
	
	public void LazerHit()
	{
		playFxWithLimitSrc( lazerFireDamage, amgFx );
	}

	public void BlockDrop()
	{
		playFx( mainBallDrop, amgFx );
	}

	/// <summary>
	/// The in-progress and end sounds share this gate and source. An end call that comes before the
	/// gate reports its interval over is dropped, and one that plays cuts the running in-progress
	/// sound.
	/// </summary>
	public void ultimateCanonFire( AudioClip aclip_, AudioMixerGroup amg2Where_, bool _loof )
	{
		if (toUltraFireMiddle.isEnd( true ))
		{
			play( mUltraFireMiddleAudioSource, aclip_, amg2Where_ );
			toUltraFireMiddle.restart();
		}
	}

	public void ultimateCanonStart()
	{
		playFx( ultraFire_Start, amgHighFx );
	}

	public void ultimateCanonIng()
	{
		ultimateCanonFire( ultraFire_Ing, amgLowFx, false );
	}

	public void ultimateCanonEnd()
	{
		ultimateCanonFire( ultraFire_End, amgFx, false );
	}
	
	/// <summary>
	/// Each throttled sound keeps its own timestamp, so a block hit does not hold back a block
	/// destroy sound.
	/// </summary>
	public void BlockHit()
	{
		if ( Time.time - mSndDelay_BallHit_Played > mDefaultSndDelay )
		{
			playFxWithLimitSrc( mainBallHit, amgLowFx );
			mSndDelay_BallHit_Played = Time.time;
		}
	}

	public void BlockDestroy()
	{
		if ( Time.time - mSndDelay_BlockDestroy_Played > mDefaultSndDelay )
		{
			playFxWithLimitSrc( blockDestroy, amgLowFx );
			mSndDelay_BlockDestroy_Played = Time.time;
		}
	}

	/// <summary>
	/// Warnings and UI cues go to amgHighFx; game events such as start, over and stage change go to
	/// amgFx.
	/// </summary>
	public void FiveSecWarning()
	{
		playFx( final5SecWarning, amgHighFx );
	}

	public void ButtonClick()
	{
		playFx( buttonClick, amgHighFx );
	}

	public void PopupWindow()
	{
		playFx( popupShow, amgHighFx );	
	}

	public void ItemGet()
	{
		playFx( itemGet, amgHighFx );
	}

	public void ItemBuy()
	{
		playFx( itemBuy, amgHighFx );
	}

	public void ItemUnlock()
	{
		playFx( itemUnlock, amgHighFx );
	}

	public void MoneyWarning()
	{
		playFx( moneyWarning, amgHighFx );
	}
	
	public void GameStart()
	{
		playFx( gameStart, amgFx );
	}

	public void GameOver()
	{
		playFx( gameOver, amgFx );
	}

	public void StageChanged()
	{
		playFx( stageChanged, amgFx );
	}
	

	//-----------------------------------------------------------------------------
	AudioSource	getAudioSource( bool makeNew_ = true )
	{
		// Returns the first idle pooled source. When all are busy it adds a new source to this
		// GameObject, not fxHolder, and keeps it, so the pool only grows. With makeNew_ false it
		// returns null instead.
		int 	i;
		int		nums = generalAudSrcList.Count;

		for ( i = 0; i < nums; ++i )
		{
			if ( !generalAudSrcList[ i ].isPlaying )
				return generalAudSrcList[ i ];
		}

		if ( makeNew_ )
		{
			AudioSource 	newAudSrc = gameObject.AddComponent< AudioSource >();
			newAudSrc.playOnAwake = false;
			generalAudSrcList.Add( newAudSrc );

			return newAudSrc;
		}
		else
			return null;
	}

	//-----------------------------------------------------------------------------
	AudioSource	getLimitAudioSource()
	{
		// Never grows: it returns null once all sources are playing, and callers then drop the
		// sound.
		int 	i;
		int		nums = limitAudSrcList.Count;

		for ( i = 0; i < nums; ++i )
		{
			if ( !limitAudSrcList[ i ].isPlaying )
				return limitAudSrcList[ i ];
		}

		return null;
	}
}
