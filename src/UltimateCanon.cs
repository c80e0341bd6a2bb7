/*
 * A stage-long cannon weapon whose animation loops a middle section until the reached stage is
 * hit, then plays out. Shoot resets the weapon through Init, starts the animation with Dead as its
 * end callback, disables the collider and launches CRT_CanonLoop. The coroutine enables the
 * collider at colliStartIndex and jumps back from repeatSectionEnd to repeatSectionStart. Once the
 * computed stage equals reachStage, it stops looping, plays the end sound once and disables the
 * collider. Dead then runs Ac_DieCallFunc and deactivates the object, which also stops the
 * coroutine.
 */
using UnityEngine;
using System;
using System.Collections;

public class UltimateCanon : Weapon {

	public GameObject canon;
	public int colliStartIndex, colliEndIndex;
	public int repeatSectionStart, repeatSectionEnd;

	private Mibenia2DSpriteAnimation KAN2D_Canon;
	/// <summary>
	/// Must be assigned before Dead runs, since Dead invokes it directly.
	/// </summary>
	public Action Ac_DieCallFunc;
	//----------------------------------------------------------------------------------------------
	protected override void registerGameFlowDelegator(bool _isEnalbe) {
		base.registerGameFlowDelegator (_isEnalbe);
		if (_isEnalbe) {
			gameFlow.goToShop += Dead;
		} else {
			gameFlow.goToShop -= Dead;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void Awake()
	{
		base.Awake();
		if (canon.GetComponent<Mibenia2DSpriteAnimation>())KAN2D_Canon = canon.GetComponent<Mibenia2DSpriteAnimation>();
		gameGlobal.weaponManager.Push(Weapon.WeaponType.CANON, this);
	}

	protected override void Init()
	{
		m_WpInfo.m_Type				= Weapon.WeaponType.CANON;
		m_WpInfo.m_vDir				= Vector2.one;
		m_WpInfo.m_fSpeed			= 0.0f;
		m_WpInfo.m_fAccell			= 0.0f;
		m_WpInfo.m_isLive			= true;
	}

	//---------------------------------------------------------------------------------------


	//-----------------------------------------------------------------------------
	protected override void Dead()
	{
		m_WpInfo.m_isLive			= false;
		transform.position			= Vector3.zero;
		Ac_DieCallFunc ();  //UltimateCanon Shooting object clean 하게 되어졌을 때,.
		gameObject.SetActive (false);
	}

	protected override void OnTriggerEnter2D (Collider2D collision)
	{
	}
	private void OnTriggerStay2D (Collider2D collision)
	{
	}

	public void Shoot(Vector2 _startPos, float _fDmg) {
		Init ();
		m_WpInfo.m_fDmg = _fDmg;
		KAN2D_Canon.ResetToBeginning ();
		KAN2D_Canon.Play (() => Dead());

		// The collider stays off until the animation reaches colliStartIndex in CRT_CanonLoop.
		m_BXC2D.enabled = false;
		StartCoroutine (CRT_CanonLoop ());


		transform.position = new Vector3(_startPos.x - 0.05f, _startPos.y - 1.3f, transform.position.z);
	}

	IEnumerator CRT_CanonLoop() {
		GameSound.inst.ultimateCanonStart ();
		bool _isIngSoundCheck = false;
		bool _isEndSoundCheck = false;
		while (true) {
			if (KAN2D_Canon.GIndex == colliStartIndex) {
				m_BXC2D.enabled = true;
			}
			// The stage is computed as curStage plus BestLoofCount times FinalStage; for example 3
			// + 1*50 = 53 is compared against reachStage.
			if ((gameData.userData.curStage + (gameData.userData.BestLoofCount)
				* (gameConfig.stage.FinalStage))
			    ==
			    gameData.userData.reachStage) {
				// The end sound starts once, while the animation plays out.
				if(!_isEndSoundCheck){
					GameSound.inst.ultimateCanonEnd ();
					_isEndSoundCheck = true;
				}
				m_BXC2D.enabled = false;
			} else {
				if (KAN2D_Canon.GIndex == (repeatSectionEnd)) {
					if(!_isIngSoundCheck){
						GameSound.inst.ultimateCanonIng ();
						_isIngSoundCheck = true;
					}
					// Rewinding the frame index here keeps the animation inside the repeat
					// section; the loop sound starts on the first rewind only.
					KAN2D_Canon.SIndex = repeatSectionStart;
				}
			}
			yield return null;
		}
	}
}
