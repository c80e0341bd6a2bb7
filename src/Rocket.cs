/*
 * A pooled homing rocket weapon that registers itself with the weapon manager when it wakes and is
 * returned to the pool when the shop opens. Shoot resets its state, places it and starts a
 * coroutine. Each physics step the coroutine pushes the rocket along its up axis. After a wait it
 * switches to the steering force and turns toward the target, picking a random live block if the
 * target is gone. A flare effect follows behind it, and trail effects are spawned at a set
 * interval.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Rocket : Weapon
{
    /// <summary>
    /// Assigned by Shoot and possibly replaced by a random live block when it becomes inactive.
    /// </summary>
    public GameObject m_GoTarget;
    /// <summary>
    /// Pooled flare taken in the coroutine and handed back in Dead; it is null when none is
    /// attached.
    /// </summary>
    private GameObject m_FXflare;
    /// <summary>
    /// Adds Dead to goToShop alongside the base subscriptions, so any rocket in flight is pooled
    /// when the shop opens.
    /// </summary>
    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        base.registerGameFlowDelegator(_isEnalbe);

        if (_isEnalbe)
        {
            gameFlow.goToShop += Dead;
        }
        else
        {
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

    /// <summary>
    /// Registering here makes each pooled instance known to the weapon manager under ROCKET.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        gameGlobal.weaponManager.Push(Weapon.WeaponType.ROCKET, this);
    }

    /// <summary>
    /// Resets the shared weapon info; Shoot calls it first, so every launch starts live with zero
    /// speed and acceleration.
    /// </summary>
    protected override void Init()
    {
        m_WpInfo.m_Type = Weapon.WeaponType.ROCKET;
        m_WpInfo.m_vDir = Vector2.one;
        m_WpInfo.m_fSpeed = 0f;
        m_WpInfo.m_fAccell = 0f;
        m_WpInfo.m_isLive = true;
    }

    /// <summary>
    /// Compounds damage per level: multiply, add a flat bonus plus a step bonus every dmgTerm
    /// levels, then round up. Level 1 or below returns basicDMG.
    /// </summary>
    public static float ResizeDmg(int _iLevel)
    {
        float i_return = gameConfig.weapon.rocket.basicDMG;
        for (int i = 1; i < _iLevel; ++i)
        {
            i_return *= gameConfig.weapon.rocket.dmgMutiPerLevel;
            // Example: base 10, multiplier 1.1, flat 2, term 5, step 3, level 3: 10 becomes 11 + 2
            // = 13, then 14.3 + 2 = 16.3, rounded up to 17.
            i_return += gameConfig.weapon.rocket.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.weapon.rocket.dmgTerm) * gameConfig.weapon.rocket.dmgPerTerm;
            i_return = Mathf.Ceil(i_return);
        }
        // Runaway compounding becomes float.MaxValue instead of infinity.
        if (i_return == Mathf.Infinity)
        {
            i_return = float.MaxValue;
        }
        return i_return;
    }

    public static float ResizeShootTerm(int _iLevel)
    {
        // Interval shrinks as the shot count grows: with numerator 10, base count 2, rise 1 and
        // level 3 it is 10 / 4 = 2.5. This count is not capped by rocketTotalCountMax.
        return gameConfig.weapon.rocket.rocketShootTermMumerator / ((float)gameConfig.weapon.rocket.basicShootCount + (((float)_iLevel - 1) * (float)gameConfig.weapon.rocket.shootCountRiseTerm) );
    }

    /// <summary>
    /// Example: base 2, rise 1, level 5 gives 2 + 4 = 6, clipped to rocketTotalCountMax.
    /// </summary>
    public static int ResizeTotalCount(int _iLevel)
    {
        int i_return = gameConfig.weapon.rocket.basicShootCount + ((_iLevel - 1) * gameConfig.weapon.rocket.shootCountRiseTerm);
        if (i_return > gameConfig.weapon.rocket.rocketTotalCountMax)
        {
            i_return = gameConfig.weapon.rocket.rocketTotalCountMax;
        }
        return i_return;
    }

    /// <summary>
    /// Nulling the flare makes the still-running coroutine skip its flare update.
    /// </summary>
    protected override void Dead()
    {
        m_WpInfo.m_isLive = false;
        transform.position = Vector3.one;
        gameGlobal.objectPool.deactiveObject(m_FXflare);
        m_FXflare = null;
        gameGlobal.objectPool.deactiveObject(this.gameObject);
    }

    /// <summary>
    /// Sets damage, position, target, direction and speed before the coroutine starts, since the
    /// coroutine reads them from its first step.
    /// </summary>
    public void Shoot(Vector2 _vDir, GameObject _Target, float _fMoveSpeed, Vector3 _startPos, float _fDmg)
    {
        Init();
        m_WpInfo.m_fDmg = _fDmg;
        transform.position = _startPos;
        m_GoTarget = _Target;
        SetDir(_vDir);
        SetMoveSpeed(_fMoveSpeed);
        GameSound.inst.MissileFire();
        StartCoroutine(CRT_AddForce());
    }

    private IEnumerator CRT_AddForce()
    {
        float _fFxTime = 0;
        float _deltaDegree = 0;
        float _waitLookTarget = 0;
        // The launch force applies until Roc_waitThenLookTargetTime passes, then Roc_forcePower
        // replaces it.
        float _power = gameGlobal.weaponManager.Roc_FirstforcePower;
        m_FXflare = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[(int)GameRes.fx.RocketFlare], new Vector3(transform.position.x, transform.position.y, 0), true);
        // In the child named p1, the effect itself starts at once, while its own children are
        // delayed until steering begins.
        for (int i = 0; i < m_FXflare.transform.childCount; ++i)
        {
            if (m_FXflare.transform.GetChild(i).name == "p1")
            {
                ParticleSystem.MainModule _particleSetting = m_FXflare.transform.GetChild(i).GetComponent<ParticleSystem>().main;
                _particleSetting.startDelay = 0f;
                for (int k = 0; k < m_FXflare.transform.GetChild(i).transform.childCount; ++k)
                {
                    _particleSetting = m_FXflare.transform.GetChild(i).GetChild(k).GetComponent<ParticleSystem>().main;
                    _particleSetting.startDelay = gameGlobal.weaponManager.Roc_waitThenLookTargetTime;
                }
            }
        }

        //최초 타겟지역 안되기 패치
        if (m_GoTarget != null && !m_GoTarget.activeSelf)
        {
            // Retargets before flight if the given target is already inactive.
            List<B2_Block> blocks = gameGlobal.blockManager.GetCurrentLiveBlocks();
            if(blocks != null)
            {
                m_GoTarget = blocks[Random.Range(0, blocks.Count)].gameObject;
            }
        }

        //펑까지
        while (true)
        {
            //돌아댕김
            if(gameGlobal.weaponManager.useRocHoming)
            {
                // With homing on, a target that dies mid-flight is swapped for another random live
                // block each step.
                if (m_GoTarget != null && !m_GoTarget.activeSelf)
                {
                    List<B2_Block> blocks = gameGlobal.blockManager.GetCurrentLiveBlocks();
                    if (blocks != null)
                    {
                        m_GoTarget = blocks[Random.Range(0, blocks.Count)].gameObject;
                    }
                }
            }

            _fFxTime += Time.deltaTime;
            _waitLookTarget += Time.deltaTime;
            // Caps the turn blend at 1 at the start of each step.
            if (_deltaDegree >= 1f) _deltaDegree = 1f;
            if (_waitLookTarget >= gameGlobal.weaponManager.Roc_waitThenLookTargetTime)
            {
                _power = gameGlobal.weaponManager.Roc_forcePower;
                if (m_GoTarget != null && m_GoTarget.activeSelf)
                {
                    // The blend grows by Roc_degreePower per second, and the rotation is that
                    // fraction of the absolute angle to the target. Example: target at 90 degrees
                    // with power 2, after a quarter second of steering, gives 0.5 and a rotation
                    // of 45.
                    _deltaDegree += Time.deltaTime * gameGlobal.weaponManager.Roc_degreePower;
                    Vector2 _vTargetDir = new Vector2(m_GoTarget.transform.position.x, m_GoTarget.transform.position.y) - new Vector2(transform.position.x, transform.position.y);
                    _vTargetDir = _vTargetDir.normalized;
                    float _fDegree = Vector2.SignedAngle(Vector2.up, _vTargetDir);
                    m_Rigi2D.rotation = _fDegree * _deltaDegree;
                }
            }
            // Force always acts along the rocket's current up axis, so steering works by rotating
            // the body.
            m_Rigi2D.AddForce(transform.up * _power);
            if (m_FXflare != null)
            {
                // Keeps the flare half the collider height behind the rocket, opposite its
                // velocity.
                Vector2 _vFlarePos = new Vector2(transform.position.x, transform.position.y) - m_Rigi2D.velocity.normalized * m_WpInfo.m_fCollHeight * 0.5f;
                m_FXflare.transform.position = new Vector3(_vFlarePos.x, _vFlarePos.y, transform.position.z);
            }
            // Trail puffs spawn at most once per Roc_FXtrailTime, and only if enabled.
            if (gameGlobal.weaponManager.Roc_useFXtrail && _fFxTime >= gameGlobal.weaponManager.Roc_FXtrailTime)
            {
                _fFxTime = 0;
                gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[(int)GameRes.fx.RocketTrail], new Vector3(transform.position.x, transform.position.y, 0), true);
            }
            // The loop has no exit of its own; it resumes once per physics step until the
            // coroutine is stopped.
            yield return new WaitForFixedUpdate();
        }  
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

    }


    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }
}
