/*
 * Sets up the game's runtime object layout. On Awake it registers itself in gameGlobal and hands
 * itself to the fx emitter. On Start it creates one empty parent object per category at the world
 * origin, spawns the bar and main ball, fills the shared object pool with sub balls, weapons,
 * items and particle prefabs, and instantiates each effect once. The parent transforms exist only
 * after Start, so anything placed under them must come later.
 */
using UnityEngine;


//-------------------------------------------------------------------------
// 게임에 쓰이는 Prefab의 리소스를 관리
//-------------------------------------------------------------------------
public class GameRes : MonoBehaviour
{
	/// <summary>
	/// Ef_Effects and Fx_Particle are indexed by these enums. End marks the count and is not an
	/// entry, so the enums name 2 effects and 8 particles.
	/// </summary>
	public enum effect { last5Sec, lazerGlow, End, };
	public enum fx { BlockTouched, BlockPiece, BarTouched, RocketTrail, RocketDie, LazerTouch, RocketFlare, BallAcell, End };

	[Header( "Camera" )]
	public Camera	mainCam = null;
	public Camera	uiCam = null;

	[Header( "Player" )]
	public GameObject	PL_Bar;
	public GameObject	PL_MBall;
	public GameObject	PL_SBall;
	
	[Header( "Weapon" )]
	public GameObject	WP_Minigun;
	public GameObject	WP_Machinegun;
	public GameObject	WP_Rocket;
	public GameObject	WP_LaserBeam;
	
	[Header( "Item" )]
	public GameObject	IT_Machinegun;
	public GameObject	IT_Rocket;
	public GameObject	IT_Razer;
	
	[Header( "Fx" )]
	public GameObject[] Fx_Particle;				// public enum fx에 있는 순으로 구성되어 있어야 함

	[Header( "Effect" )]
	public GameObject[] Ef_Effects;					// public enum effect에 있는 순으로 구성되어 있어야 함

	[Header( "Ect..." )]
	public Sprite		pivotSprite_bottom = null;	// stage 시작 점은 발 밑을 기준.


	/// <summary>
	/// These are assigned in Start and stay null until it has run.
	/// </summary>
	[HideInInspector]	public Transform PlayerParent;
	[HideInInspector]	public Transform BallParent;
	[HideInInspector]	public Transform WeaponsParent;
	[HideInInspector]	public Transform ItemsParent;
	[HideInInspector]	public Transform FxParent;
	[HideInInspector]	public Transform EffectParent;
	[HideInInspector]	public Transform ScenesParent;

	const string PlayerParentName = "[Parent]_Player";
	const string BallParentName = "[Parent]_Ball";
	const string WeaponsParentName = "[Parent]_Weapons";
	const string ItemParentName = "[Parent]_Item";
	const string FxParentName = "[Parent]_Fx";
	const string EffectParentName = "[Parent]_Effect";
	const string ScenesParentName = "[Parent]_StageScenes";


	//-------------------------------------------------------------------------
	void Awake()
	{
		// Registration happens in Awake, which Unity runs before any Start, so other components
		// can reach gameGlobal.gameRes from their own Start.
		gameGlobal.gameRes = this;
		gameGlobal.fxEmit.setGameResInstance( this );
	}

	//-------------------------------------------------------------------------
	void Start()
	{
		//---Parent 오브젝트 생성-------------------------------------.
		GameObject	obj;

		obj = new GameObject( PlayerParentName );
		if ( obj != null )
		{
			obj.transform.position = Vector3.zero;
			PlayerParent = obj.transform;
		}


		obj = new GameObject( BallParentName );
		if ( obj != null )
		{
			obj.transform.position = Vector3.zero;
			BallParent = obj.transform;
		}


		obj = new GameObject( WeaponsParentName );
		if ( obj != null )
		{
			obj.transform.position = Vector3.zero;
			WeaponsParent = obj.transform;
		}


		obj = new GameObject( ItemParentName );
		if ( obj != null )
		{
			obj.transform.position = Vector3.zero;
			ItemsParent = obj.transform;
		}


		obj = new GameObject( FxParentName );
		if ( obj != null )
		{
			obj.transform.position = Vector3.zero;
			FxParent = obj.transform;
		}

		obj = new GameObject( EffectParentName );
		if ( obj != null )
		{
			obj.transform.position = Vector3.zero;
			EffectParent = obj.transform;
		}

		obj = new GameObject( ScenesParentName );
		if ( obj != null )
		{
			obj.transform.position = Vector3.zero;
			ScenesParent = obj.transform;
		}



		//---stage화면의 첫 위치가 발 밑 부분이라 계산용으로 넣어둠. 화면에 렌더링안됨.----------------------.
		ScenesParent.gameObject.AddComponent<SpriteRenderer>().sprite = pivotSprite_bottom;
		ScenesParent.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		// ScenesParent has no parent of its own, so this local position is the world origin.
		ScenesParent.transform.localPosition = new Vector3( 0, 0, 0 );



		//-------------------------------------------------------------------------.
		GameObject.Instantiate( PL_Bar, PlayerParent );
		GameObject.Instantiate( PL_MBall, BallParent );


		// The shared pool is cleared before this scene's prefabs are registered. Each prefab is
		// then given a parent and a count, for example 30 machine gun objects but only 2 laser
		// beams.
		gameGlobal.objectPool.clear();

		gameGlobal.objectPool.addNewPool( PL_SBall, BallParent, 20 );

		gameGlobal.objectPool.addNewPool( WP_Minigun, WeaponsParent, 20 );
		gameGlobal.objectPool.addNewPool( WP_Machinegun, WeaponsParent, 30 );
		gameGlobal.objectPool.addNewPool( WP_Rocket, WeaponsParent, 10 );
		gameGlobal.objectPool.addNewPool( WP_LaserBeam, WeaponsParent, 2 );
		gameGlobal.objectPool.addNewPool( IT_Machinegun, ItemsParent, 5 );
		gameGlobal.objectPool.addNewPool( IT_Rocket, ItemsParent, 5 );
		gameGlobal.objectPool.addNewPool( IT_Razer, ItemsParent, 5 );

		// Every particle prefab gets its own pool of 20 under FxParent, registered in array order
		// so positions match the fx enum.
		foreach ( GameObject goP in Fx_Particle )
		{
			gameGlobal.objectPool.addNewPool( goP, FxParent, 20 );
		}

		// Effects are not pooled: each prefab is instantiated exactly once under EffectParent.
		foreach ( GameObject goE in Ef_Effects )
		{
			GameObject.Instantiate( goE, EffectParent );
		}
	}

	//-------------------------------------------------------------------------
	void makeParentObject( string name, Transform saveTo )
	{
		GameObject	obj = new GameObject( name );

		obj.transform.position = Vector3.zero;
		saveTo = obj.transform;
	}
}
