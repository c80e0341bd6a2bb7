/*
 * Runs the player's weapons: a minigun that fires while the screen is touched, and timed bursts of
 * machine gun, rocket and laser fire or a single cannon, started through CreateTypeWeapon. Awake
 * registers the manager globally, creates five per-type weapon lists and the canon warning check,
 * then deactivates the object. Start starts the minigun coroutine on stagePlay and stops it on
 * player death. Projectiles come from the global object pool and are launched by their own
 * components. Each frame, every active registered weapon whose info no longer reports it as live
 * gets Ac_Die.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour
{
   
    
    [Header("Rocket")]
    public float Roc_waitThenLookTargetTime;

    public float Roc_FirstforcePower;
    public float Roc_forcePower;
    public float Roc_degreePower;
    public bool Roc_useFXtrail;
    public float Roc_FXtrailTime;
    public enum RocShootType
    {
       ONEC,
       END
    }
    public enum RocDirType
    {
        TYPE1,
        TYPE2,
        END,
    }

    public RocShootType Roc_ShootType;
    public RocDirType Roc_PosDirType;

    public bool useRocHoming;
    

    [Header("Canon")] public GameObject Canon_prefab; 

    GameObject CanonObject;


    [Header("Gun")] public float m_gunSpeed;

    /// <summary>
    /// Five lists indexed by (int)WeaponType; a type whose value is 5 or more indexes past them.
    /// </summary>
    private List<List<Weapon>> m_Weapons;
    
    IEnumerator CRT_MinigunShot;

    void Awake()
    {
        gameGlobal.weaponManager = this;
        m_Weapons = new List<List<Weapon>>(5);

        for(int i =0;i<5;i++)
        {
            m_Weapons.Add(new List<Weapon>());
        }

        uiReact.canonWarning += ()=> {
            // Compares reachStage minus checkpoint · loops · FinalStage against warningStageSpace.
            // With no loops the subtracted term is 0, so reachStage is compared directly.
            if (gameData.userData.reachStage - (gameGlobal.stageManager.StageCheckPoint * gameData.userData.BestLoofCount * gameConfig.stage.FinalStage) 
            <= gameConfig.weapon.canon.warningStageSpace ) { return true; }
            return false;
        };

        gameObject.SetActive(false);
    }

    void Start()
    {
        gameFlow.stagePlay += () =>
        {
            // Damage is read when stagePlay fires, so a changed minigun damage applies from the
            // next stage play.
            CRT_MinigunShot = CRT_CreateMinigun(gameConfig.weapon.minigun.shotTime, gameData.userData.dmgMinigun);
            StartCoroutine(CRT_MinigunShot);
        };

        gameFlow.onPlayerDead += () => {
            if (CRT_MinigunShot != null)
            {
                StopCoroutine(CRT_MinigunShot);
                CRT_MinigunShot = null;
            }
        };
    }

    public void Push(Weapon.WeaponType _Type, Weapon _Wp)
    {
        // Null is ignored. The same weapon can be added twice, and Pop then removes only its first
        // entry.
        if (_Wp != null)
        {
            m_Weapons[(int)_Type].Add(_Wp);
        }
    }

    public void Pop(Weapon.WeaponType _Type, Weapon _Wp)
    {
        if (_Wp != null)
        {
            m_Weapons[(int)_Type].Remove(_Wp);
        }
    }

    void CreatMinigun(float _fDmg)
    {
        // The random x against y 1 sets the spread; for example, x 0.2 tilts the shot about 11°
        // from straight up.
        Vector2 _vDir = new Vector2(Random.Range(gameConfig.weapon.minigun.shotDirMin, gameConfig.weapon.minigun.shotDirMax), 1.0f).normalized;
        GameObject _gobjMinigun = gameGlobal.objectPool.getObject( gameGlobal.gameRes.WP_Minigun, Vector3.one, true);
        _gobjMinigun.GetComponent<Bullet>().Shoot(_vDir, gameConfig.weapon.minigun.speed, _fDmg );
    }
    IEnumerator CRT_CreateMinigun(float _oneShotTime, float _fDmg)
    {
        while (true)
        {
            // Fires only on frames when the touch is stationary or moving. The wait runs either
            // way, so there is at most one shot per _oneShotTime.
            if (gameGlobal.keyManager.m_TouchInfo.stationary || gameGlobal.keyManager.m_TouchInfo.move)
            {
                CreatMinigun(_fDmg);
            }
            yield return new WaitForSeconds(_oneShotTime);
        }
    }

    public static void CreateRocket(GameObject _target, Vector3 _startPos, Vector2 _vDir, float _fDmg)
    {
        GameObject _gobjRocket = gameGlobal.objectPool.getObject( gameGlobal.gameRes.WP_Rocket, Vector3.one, true);
        _gobjRocket.GetComponent<Rocket>().Shoot( _vDir, _target, 0f, _startPos, _fDmg);
    }
    IEnumerator CRT_CreateRocket(float _totalShootTime, float _fDmg, float  _rocketShootTerm)
    {
        // The block list is taken once at the start, so blocks that die later can still be aimed
        // at. With no live block the list is null and the rockets fly without a target.
        List<B2_Block> _blocks = gameGlobal.blockManager.GetCurrentLiveBlocks();
        
        float _curTime = 0f;
        switch (Roc_ShootType)
        {
            case RocShootType.ONEC:

            int _i = 0;
            
            while (_curTime <= _totalShootTime )
            {

                GameObject _Target = (_blocks != null) ? _blocks[Random.Range(0, _blocks.Count)].gameObject : null;

                Vector2 _vDir;
                // The integer overload excludes its upper bound, so this picks 0 or 1 and aims
                // left (x in −1..−0.2) or right.
                if (Random.Range(0,2) == 0)
                {
                    _vDir = new Vector2(Random.Range(-1, -0.2f), 1.0f).normalized;
                }else{
                    _vDir = new Vector2(Random.Range(1.0f, 0.2f), 1.0f).normalized;
                }
                

                float _posX = gameGlobal.player.transform.position.x;

                switch (Roc_PosDirType)
                {
                    // Five launch points a quarter of the collider width apart, cycling from the
                    // left edge to the right edge; a width of 2 gives offsets −1, −0.5, 0, 0.5 and
                    // 1. All of them fire straight up.
                    case RocDirType.TYPE1:
                    {
                        // 미사일이 다섯개 나오는 것.
                        float _posGap = gameGlobal.player.m_PlayerInfo.m_fCollWidth * 0.25f;
                        _posX = gameGlobal.player.transform.position.x - gameGlobal.player.m_PlayerInfo.m_fCollWidth * 0.5f;
                        _posX += (_posGap * (_i % 5));
                        _vDir = new Vector2( 0, 1.0f).normalized;

                        break;
                    }
                    // Even shots start at the left edge and fly left, and odd shots start at the
                    // right edge and fly right.
                    case RocDirType.TYPE2:
                    {
                        // 미사일이 두개나 나오고, 서로 가로로 나사옴
                        float _posGap = gameGlobal.player.m_PlayerInfo.m_fCollWidth;
                        _posX = gameGlobal.player.transform.position.x - gameGlobal.player.m_PlayerInfo.m_fCollWidth * 0.5f;
                        _posX += (_posGap * (_i % 2));

                        if (_i % 2 == 0){
                            _vDir = new Vector2( -1f, 0f).normalized;
                        }else{
                            _vDir = new Vector2( 1f, 0f).normalized;
                        }
                        break;
                    }
                }

                Vector3 _startPos = new Vector3(_posX,
                     gameGlobal.player.transform.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight * 2,
                    gameGlobal.player.transform.position.z);// 플레이어 앞에 초기화

                
                CreateRocket(_Target, _startPos, _vDir, _fDmg);
                _i++;
                yield return new WaitForSeconds(_rocketShootTerm);
                // Each step adds the term plus one frame. With totalShootTime 3, a term of 0.5 and
                // frames of about 0.016 s, rockets launch near 0, 0.52, 1.03, 1.55, 2.06 and 2.58
                // s, six in all.
                _curTime = _curTime + _rocketShootTerm + Time.deltaTime;
            }

            break;
        }
    }

    void CreateMachineGun(float _fDmg)
    {
        Vector2 _vDir = new Vector2(Random.Range(gameConfig.weapon.machine.shotDirMin, gameConfig.weapon.machine.shotDirMax), 1.0f).normalized;
        GameObject _gobjMachinegun = gameGlobal.objectPool.getObject( gameGlobal.gameRes.WP_Machinegun, Vector3.one, true);
        _gobjMachinegun.GetComponent<Bullet>().Shoot(_vDir, gameConfig.weapon.machine.speed, _fDmg);
    }
    IEnumerator CRT_CreateMachinegun(float _oneShotTime, float _durationTime, float _fDmg)
    {
        float _totalTime = 0f;
        while (true)
        {
             // Time is added before firing, so with exact sums a duration of 2 and an interval of
             // 0.5 fire four shots, with the fifth step at 2.5 breaking out. The laser loop counts
             // the same way.
             _totalTime += _oneShotTime;
             if (_totalTime > _durationTime)
             {
                 break;
             }
             CreateMachineGun(_fDmg);
            yield return new WaitForSeconds(_oneShotTime);
        }
    }

    void CreateLazer(float _fDmg)
    {
        GameObject _laser = gameGlobal.objectPool.getObject( gameGlobal.gameRes.WP_LaserBeam, Vector3.one, true);
        _laser.GetComponent<Lazer>().Shoot(new Vector2(gameGlobal.player.transform.position.x, gameGlobal.player.transform.position.y), _fDmg);
    }
    IEnumerator CRT_CreateLazer(float _oneShotTime, float _durationTime, float _fDmg)
    {
        float _totalTime = 0f;
        while (true)
        {
            _totalTime += _oneShotTime;
            if (_totalTime > _durationTime)
            {
                break;
            }
            CreateLazer(_fDmg);
            yield return new WaitForSeconds(_oneShotTime);
        }
    }

    void CreateUltimateCanon(float _fDmg)
    {
        // The cannon is instantiated once and reused. Each shot reassigns its death callback,
        // which marks the mode's intro as ended.
        if(CanonObject == null)
        {
            CanonObject = Instantiate(Canon_prefab, transform);
        }
        CanonObject.SetActive(true);

        CanonObject.GetComponent<UltimateCanon>().Ac_DieCallFunc = () => 
        {
            ((B2_30Mod_Main)gameGlobal.gameMod).m_isIntroEnd = true;
        };

        CanonObject.GetComponent<UltimateCanon>().Shoot(new Vector2(gameGlobal.player.transform.position.x, gameGlobal.player.transform.position.y), _fDmg);
    }

    /// <summary>
    /// Shots per second become a per-shot interval. Rockets ignore _durTime and _shotPerSecond and
    /// use the configured total shoot time, and other item types start nothing.
    /// </summary>
    public void CreateTypeWeapon(Item.ItemType _type, float _fDmg, float _durTime , float _shotPerSecond, float _rocketShootTerm = 0f)
    {
        switch (_type)
        {
            case Item.ItemType.MACHINEGUN:
            StartCoroutine( CRT_CreateMachinegun( (1f / _shotPerSecond), _durTime, _fDmg ) );
            break;
            case Item.ItemType.ROCKET:
            StartCoroutine( CRT_CreateRocket( gameConfig.weapon.rocket.totalShootTime, _fDmg, _rocketShootTerm ) );
            break;
            case Item.ItemType.RAZER:
            StartCoroutine( CRT_CreateLazer( ( 1f / _shotPerSecond), _durTime, _fDmg ) );
            break;
            case Item.ItemType.CANON:
            CreateUltimateCanon(_fDmg);
            break;
        }
    }

    void Update()
    {
        for(int i=0;i < m_Weapons.Count; i++)
        {
            for (int j=0 ; j < m_Weapons[i].Count ; j++)
            {
                if(m_Weapons[i][j].gameObject.activeSelf)
                {
                    // Only active weapons are checked, so inactive ones whose info is no longer
                    // live don't get Ac_Die.
                    if(!m_Weapons[i][j].GWeaponInfo.m_isLive)
                    {
                        m_Weapons[i][j].Ac_Die();
                    }
                }
            }
        }



    }

}
