/*
 * A pooled laser weapon that charges, then fires a vertical beam from a start point toward the
 * stage top. Shoot resets the weapon through Init and plays the charge animation. Once that
 * animation reaches about 70% of its frames, Shoot shows the beam, raycasts upward for blocks, and
 * sizes the beam sprite, its effect sprite and the box collider offset to where the beam stops.
 * Dead returns the object to the pool; it runs when the beam animation ends or when the game flow
 * moves to the shop. Static Resize methods turn a weapon level into damage, duration and shots per
 * second from config.
 */
using UnityEngine;
using System;

public class Lazer : Weapon
{

	public GameObject charge;
	public GameObject beam;
	public GameObject beamFX;
	public float beamFX_plusYsize;
	[Range(0, 1)] public float chargePoint;
	public bool usePass;

	private SpriteRenderer SPR_beam;
	private SpriteRenderer SPR_beamFX;

	private Mibenia2DSpriteAnimation KAN2D_beam;
	private Mibenia2DSpriteAnimation KAN2D_charge;

	/// <summary>
	/// Set true on each Init and cleared only when a passing beam reaches full length without
	/// stopping at a block.
	/// </summary>
	[NonSerialized] public bool useTouchParticle;

	//----------------------------------------------------------------------------------------------
	protected override void registerGameFlowDelegator(bool _isEnalbe) {
		base.registerGameFlowDelegator (_isEnalbe);
		if (_isEnalbe) {
			// Leaving for the shop ends any laser still on screen, so it cannot carry over into
			// the shop.
			gameFlow.goToShop += Dead;
		} else {
			gameFlow.goToShop -= Dead;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		beamFX.SetActive(true);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Hiding beam and charge here means a pooled laser that is reused starts with both hidden
		// until Shoot turns them on in order.
		beam.SetActive(false);
		charge.SetActive (false);
	}

	protected override void Awake()
	{
		base.Awake();
		if (beam.GetComponent<SpriteRenderer>())SPR_beam = beam.GetComponent<SpriteRenderer>();
		if (beamFX.GetComponent<SpriteRenderer>())SPR_beamFX = beamFX.GetComponent<SpriteRenderer>();
		if (beam.GetComponent<Mibenia2DSpriteAnimation>())KAN2D_beam = beam.GetComponent<Mibenia2DSpriteAnimation>();
		if (charge.GetComponent<Mibenia2DSpriteAnimation>())KAN2D_charge = charge.GetComponent<Mibenia2DSpriteAnimation>();
		// Registers this instance with the weapon manager under LAZER so it can be found for
		// firing.
		gameGlobal.weaponManager.Push(Weapon.WeaponType.LAZER, this);
	}

	protected override void Init()
	{
		m_WpInfo.m_Type				= Weapon.WeaponType.LAZER;
		m_WpInfo.m_vDir				= Vector2.one;
		m_WpInfo.m_fSpeed			= 0.0f;
		m_WpInfo.m_fAccell			= 0.0f;
		m_WpInfo.m_isLive			= true;

		// Places the laser just above the player: the player's y plus both collision heights plus
		// a fixed gap.
		transform.position = new Vector3(gameGlobal.player.transform.position.x, gameGlobal.player.transform.position.y+gameGlobal.player.m_PlayerInfo.m_fCollHeight+m_WpInfo.m_fCollHeight+(0.25f) , gameGlobal.player.transform.position.z);
		// Collapses the beam sprite and recentres the collider so nothing shows or hits before the
		// charge finishes.
		SPR_beam.size				= Vector2.zero;
		m_BXC2D.offset				= Vector2.zero;
		useTouchParticle = true;
	}

	//---------------------------------------------------------------------------------------

	public static float ResizeDmg(int _iLevel)
	{
		// Level 1 skips the loop and returns basicDMG unchanged; each later level compounds the
		// previous value.
		float newDMG = gameConfig.weapon.lazer.basicDMG;
		for(int i=1; i<_iLevel; ++i)
		{	
			newDMG = newDMG * gameConfig.weapon.lazer.dmgMutiPerLevel;
			// Each step multiplies, then adds dmgPerLevel plus a bonus of
			// floor((i+1)/dmgTerm)*dmgPerTerm, so every dmgTerm levels the per-level addition
			// grows; for level 2 the result is ceil(basicDMG*dmgMutiPerLevel + dmgPerLevel +
			// floor(2/dmgTerm)*dmgPerTerm).
			newDMG = newDMG + (gameConfig.weapon.lazer.dmgPerLevel + (Mathf.Floor(((i+1) / gameConfig.weapon.lazer.dmgTerm))*gameConfig.weapon.lazer.dmgPerTerm));
			newDMG = Mathf.Ceil(newDMG);
		}
		// Repeated multiplication can overflow to infinity at high levels; this clamps it to the
		// largest finite float.
		if(newDMG == Mathf.Infinity) newDMG = float.MaxValue;
		return newDMG;
	}

	public static float ResizeDurTime(int _iLevel)
	{
		// Adds durTimeRisePerTerm for every full durTimeTerm levels; with base 1, term 10 and rise
		// 0.5, level 25 gives 1 + 2*0.5 = 2. The result is capped at 5.
		float newDurTime = gameConfig.weapon.lazer.basicDurationTime +
			          (Mathf.Floor (_iLevel / gameConfig.weapon.lazer.durTimeTerm) * gameConfig.weapon.lazer.durTimeRisePerTerm);
		if (newDurTime > 5)
			newDurTime = 5;
		return newDurTime;
	}

	public static float ResizeShotPerSecond(int _iLevel)
	{
		// Uses level-1, so level 1 always gives the basic rate; the result is capped at 20 shots
		// per second.
		float newShotsPerSecond = gameConfig.weapon.lazer.basicNumPerSecond + (
			Mathf.Floor((_iLevel-1) / gameConfig.weapon.lazer.numTerm) * gameConfig.weapon.lazer.numRisePerTerm);
		if (newShotsPerSecond > 20)
			newShotsPerSecond = 20;
		return newShotsPerSecond;

	}

	//-----------------------------------------------------------------------------
	protected override void Dead()
	{
		m_WpInfo.m_isLive			= false;
		// Parks the object at a fixed position before handing it back to the pool.
		transform.position			= Vector3.one;
		gameGlobal.objectPool.deactiveObject(gameObject);
	}


	public void Shoot(Vector2 _startPos, float _fDmg) {
		Init ();
		m_WpInfo.m_fDmg = _fDmg;


		GameSound.inst.LazerFire ();

		charge.SetActive (true);
		KAN2D_charge.ResetToBeginning ();
		KAN2D_charge.Play (null);
		// The first lambda is the condition and the second runs once it holds. While waiting, the
		// condition keeps the laser's x on _startPos. It becomes true at frame ceil(frames*0.7);
		// with 5 frames, that is frame 4.
		AppTools.conditionSatisfactionThenCallback (this, () => {
			transform.position = new Vector3(_startPos.x, transform.position.y, transform.position.z);
			if(KAN2D_charge.GIndex == (int)Mathf.Ceil(KAN2D_charge.frames.Length * 0.7f)) return true;
			else return false;
		},() => {
			beam.SetActive (true);
			KAN2D_beam.ResetToBeginning ();
			// The beam animation's end callback kills the laser, so the beam animation length sets
			// how long it stays.
			KAN2D_beam.Play (() => Dead());
			gameGlobal.gameRes.EffectParent.transform.GetChild (1).GetComponent<Ef_Sprite> ().Play (false, 15);


			// The ray length reaches from the start point up to the stage's top y.
			float _lazerHeight = gameConfig.stage.maxStagePosy - _startPos.y;
			if (usePass) {
				ContactFilter2D _contactFilter = new ContactFilter2D();
				_contactFilter.useLayerMask		= true;
				_contactFilter.useTriggers		= true;
				// Only colliders on layer 10 are tested, including triggers.
				_contactFilter.layerMask		= (1 << 10);
				RaycastHit2D[] _cRH = AppTools.RayHits2D (_startPos, Vector2.up, _contactFilter, 10,
						(_lazerHeight));

				RaycastHit2D _firstRayCast = new RaycastHit2D();
				int _index = 0;
				// Counts hits in order until the first block whose life is above the damage; that
				// block stops the beam, and every block before it is passed through.
				for (int i = 0; i < _cRH.Length; i++) {
					if (_cRH [i].collider) {
						_index++;
						B2_Block _tB2 = _cRH [i].collider.GetComponent <B2_Block> ();
						if (m_WpInfo.m_fDmg < _tB2.m_BlockInfo.m_fLife) {
							_firstRayCast = _cRH [i];
							break;
						}
					}
				}

				if (_firstRayCast.collider != null) {
					// Beam length scales the hit distance by maxSize per whole stage height; a hit
					// 4 units up on an 8-unit stage with maxSize 20 gives 10.
					SPR_beam.size = new Vector2 (1, ((_firstRayCast.point.y - transform.position.y) / (gameConfig.stage.wholeStageSizeY))*gameConfig.weapon.lazer.maxSize);
					SPR_beamFX.size = new Vector2 (SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
					// Moves the box collider up to the stopping point so the hit registers on that
					// block.
					m_BXC2D.offset = new Vector2 (0, _firstRayCast.point.y - transform.position.y);
					useTouchParticle = true;
				
					// Every counted block, the stopping one included, gets this laser's collider
					// queued for damage handling.
					for (int i = 0; i < _index; i++) {
						_cRH [i].collider.GetComponent<B2_Block> ().GQueueCollider.Enqueue (GetComponent<BoxCollider2D> ());
					}

				} else {
					// No block could stop the beam, so it is drawn at full length with no touch
					// particle.
					SPR_beam.size = new Vector2 (1, gameConfig.weapon.lazer.maxSize);
					SPR_beamFX.size = new Vector2 (SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
					useTouchParticle = false;
					// Only blocks that are still alive get the collider queued.
					for(int i=0; i<_index; i++){
						if (_cRH [i].collider.GetComponent<B2_Block> () &&
							_cRH [i].collider.GetComponent<B2_Block> ().m_BlockInfo.m_isLive) {
							_cRH [i].collider.GetComponent<B2_Block> ().GQueueCollider.Enqueue (GetComponent<BoxCollider2D> ());
						}
					}
				}
			} else {
				// Without passing, the first layer-10 hit stops the beam.
				RaycastHit2D _cRH = AppTools.RayHit2D (_startPos, Vector2.up,
						                 (_lazerHeight),
						                 1 << 10);
				if (_cRH.collider != null) {
					SPR_beam.size = new Vector2 (1, ((_cRH.point.y - transform.position.y) / (gameConfig.stage.wholeStageSizeY))*gameConfig.weapon.lazer.maxSize);
					SPR_beamFX.size = new Vector2 (SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
					m_BXC2D.offset = new Vector2 (0, _cRH.point.y - transform.position.y);
				} else {
					SPR_beam.size = new Vector2 (1, gameConfig.weapon.lazer.maxSize);
					SPR_beamFX.size = new Vector2 (SPR_beamFX.size.x, SPR_beam.size.y + beamFX_plusYsize);
				}

			}

		});
	}


	protected override void OnTriggerEnter2D (Collider2D collision)
	{
	}
}
