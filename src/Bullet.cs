/*
 * Drives pooled minigun and machine-gun bullets: each one registers with the weapon manager on
 * Awake, and Shoot resets it above the player before setting damage, direction and speed. Static
 * helpers turn a weapon level into damage, machine-gun duration and shots per second from the game
 * config. Going to the shop sends live bullets back to the pool through Dead, subscribed only
 * while the bullet is enabled.
 */
using UnityEngine;

public class Bullet : Weapon
{
    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        // Subscribing on enable and removing on disable keeps pooled bullets that are inactive out
        // of the shop event.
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
    protected override void Awake()
    {
        base.Awake();

        gameGlobal.weaponManager.Push(m_WpInfo.m_Type, this);
    }
    protected override void Init()
    {
        // 로직
        m_WpInfo.m_vDir = Vector2.one;
        // Speed and acceleration start at zero, so a bullet does not move until Shoot sets its
        // speed.
        m_WpInfo.m_fSpeed = 0f;
        m_WpInfo.m_fAccell = 0f;
        m_WpInfo.m_isLive = true;
        // 포지션
        transform.position = new Vector3(gameGlobal.player.transform.position.x,
                                         gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight + m_WpInfo.m_fCollHeight + 0.15f,
                                         gameGlobal.player.transform.position.z);
    }
    /// <summary>
    /// Level 1 returns the base damage; each later level multiplies, adds the per-level amount plus
    /// a bonus per completed term, then rounds up. E.g. base 10, multiplier 1.1, per level 2 and
    /// term 5 at level 3: 10→13→16.3, rounded up to 17. Other weapon types return 0.
    /// </summary>
    public static float ResizeDmg(WeaponType _type, int _iLevel)
    {
        float _temp = 0f;
        switch (_type)
        {
            case WeaponType.MINIGUN:
                {
                    _temp = gameConfig.weapon.minigun.basicDMG;
                    for (int i = 1; i < _iLevel; ++i)
                    {
                        _temp *= gameConfig.weapon.minigun.dmgMutiPerLevel;
                        _temp += gameConfig.weapon.minigun.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.weapon.minigun.dmgTerm) * gameConfig.weapon.minigun.dmgPerTerm;
                        _temp = Mathf.Ceil(_temp);
                    }
                }
                break;
            case WeaponType.MACHINEGUN:
                {
                    _temp = gameConfig.weapon.machine.basicDMG;
                    for (int i = 1; i < _iLevel; ++i)
                    {
                        _temp *= gameConfig.weapon.machine.dmgMutiPerLevel;
                        _temp += gameConfig.weapon.machine.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.weapon.machine.dmgTerm) * gameConfig.weapon.machine.dmgPerTerm;
                        _temp = Mathf.Ceil(_temp);
                    }
                }
                break;
        }
        // 무한대가 아닌 가장 근접한 수 추출
        if (_temp == float.PositiveInfinity)
        {
            _temp = float.MaxValue;
        }
        return _temp;
    }
    /// <summary>
    /// Rises by a fixed step every full term of levels and is capped at 3; e.g. base 1, term 5,
    /// step 0.5 at level 12 gives 2.
    /// </summary>
    public static float ResizeMachineDurTime(int _iLevel)
    {
        float _temp = gameConfig.weapon.machine.basicDurationTime +
                      Mathf.Floor(_iLevel / gameConfig.weapon.machine.durTimeTerm) * gameConfig.weapon.machine.durTimeRisePerTerm;
        if (_temp > 3f)
        {
            _temp = 3f;
        }
        return _temp;
    }
    /// <summary>
    /// Counts terms from level 1, so level 1 always gives the base rate; the result is capped at
    /// 30.
    /// </summary>
    public static float ResizeMachineShotPerSecond(int _iLevel)
    {
        float _temp = gameConfig.weapon.machine.basicNumPerSecond +
                      Mathf.Floor((_iLevel - 1) / gameConfig.weapon.machine.numTerm) * gameConfig.weapon.machine.numRisePerTerm;
        if (_temp > 30f)
        {
            _temp = 30f;
        }
        return _temp;
    }
    protected override void Dead()
    {
        m_WpInfo.m_isLive = false;
        // Moved off the play area before deactivation so a reused bullet does not start where it
        // died.
        transform.position = Vector3.one;
        gameGlobal.objectPool.deactiveObject(gameObject);
    }
    public void Shoot(Vector2 _vDir, float _fMoveSpeed, float _fDmg)
    {
        // Init runs first because it clears speed and direction, which are set again below; weapon
        // types other than the two listed keep their previous damage.
        Init();
        switch (m_WpInfo.m_Type)
        {
            case WeaponType.MINIGUN:
                {
                    m_WpInfo.m_fDmg = _fDmg;
                }
                break;
            case WeaponType.MACHINEGUN:
                {
                    m_WpInfo.m_fDmg = _fDmg;
                }
                break;
        }

        SetDir(_vDir);
        SetMoveSpeed(_fMoveSpeed);

        if (m_WpInfo.m_Type == WeaponType.MINIGUN)
        {
            GameSound.inst.MinigunFire();
        }
        else if (m_WpInfo.m_Type == WeaponType.MACHINEGUN)
        {
            GameSound.inst.RandomShotFire();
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
