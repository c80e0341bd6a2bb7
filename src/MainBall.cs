using UnityEngine;

/// <summary>
/// The one main ball (PL_MBall). It rests above the paddle from preStagePlay, is shot on
/// stagePlay, and after a fall rests again from deadAndMainballShoot until the re-shoot touch
/// ends. The static helpers are shared with SubBall.
/// </summary>
public class MainBall : Ball
{
    private bool m_isWaitShoot;
    private bool m_isWaitReShoot;
    private bool m_isAccellColli;

    protected override void Awake()
    {
        base.Awake();
        m_BallInfo.m_Type = BallType.Main;
        m_BallInfo.m_fDMG = gameData.userData.dmgMainBall;
        gameGlobal.ballManager.PushBall(BallType.Main, this);

        // Added here, not in OnEnable, because Dead turns the ball off.
        gameFlow.stagePlay += () =>
        {
            if (m_isWaitShoot)
            {
                Shoot();
            }
        };
        OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, () =>
        {
            if (!(gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying)
            {
                return;
            }
            Init();
            m_isWaitReShoot = true;
        }, (int)OrderlyDelegateType.FIRST + 1);
        gameFlow.onPlayerDead += Dead;
        gameFlow.goToShop += Dead;
    }

    void Start()
    {
        // Added in Start, after the paddle's Start (GameRes makes the paddle first) has added its
        // Init, so the ball is put on the paddle where the paddle plays.
        gameFlow.preStagePlay += Init;
        // Hidden until the first preStagePlay.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!m_isWaitShoot)
        {
            return;
        }

        PutOnPlayer(this);
        // After a fall the ball follows the paddle until the re-shoot flag clears.
        if (m_isWaitReShoot && !(gameGlobal.gameMod as B2_30Mod_Main).m_isDeadAndMainballReShoot)
        {
            GameSound.inst.changeMusicToLowPass(false);
            Shoot();
        }
    }

    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        // The paddle check must see the queue before DeleColli empties it.
        if (_isEnalbe) { Ac_Colli += CheckAccellColli; } else { Ac_Colli -= CheckAccellColli; }
        base.registerGameFlowDelegator(_isEnalbe);
        if (_isEnalbe) { Ac_Colli += AccellColli; } else { Ac_Colli -= AccellColli; }
    }

    private void CheckAccellColli() { m_isAccellColli = IsAccellColli(this); }

    private void AccellColli()
    {
        if (m_isAccellColli)
        {
            StartAccell(this);
        }
    }

    private void Shoot()
    {
        m_isWaitShoot = false;
        m_isWaitReShoot = false;
        ShootBall(Vector2.up, m_BallPhy.GPhyInfo.m_fSpeed, m_BallPhy.GPhyInfo.m_fAngularSpeed);
    }

    public override void Init()
    {
        gameObject.SetActive(true);
        ResetBall(this, gameData.userData.dmgMainBall);
        m_isWaitShoot = true;
    }

    public override void ShootBall(Vector2 _vDir, float _fMoveSpeed, float _fAngularSpeed)
    {
        Launch(this, _vDir, _fMoveSpeed, _fAngularSpeed);
    }

    public override void Dead()
    {
        m_isWaitShoot = false;
        m_isWaitReShoot = false;
        StopBall(this);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Not live, physics off and still, with damage and the stage's scale and speeds.
    /// </summary>
    public static void ResetBall(Ball _ball, float _fDmg)
    {
        Ball_physics _phy = _ball.GSBallPhy;
        _phy.ResetInfo();
        _phy.ApplyRigid();
        _phy.enabled = false;
        _ball.GSBallInfo.m_fDMG = _fDmg;
        _ball.GSBallInfo.m_isLive = false;
        _ball.GSCRTAccellFX = null;

        float _fScale = BallFuntionTools.BallResizeData.ResizeNextStageScale();
        _phy.SetScale(gameConfig.ball.standardScale * _fScale);
        BallFuntionTools.BallResizeData.ResizeNextStageEtc(_ball.gameObject, _fScale);
        PutOnPlayer(_ball);
    }

    public static void PutOnPlayer(Ball _ball)
    {
        Transform _bar = gameGlobal.player.transform;
        _ball.transform.position = new Vector3(_bar.position.x,
            _bar.position.y + gameGlobal.player.m_PlayerInfo.m_fCollHeight * 0.5f + _ball.GSBallPhy.GPhyInfo.m_fCollRadius,
            _ball.transform.position.z);
    }

    public static void Launch(Ball _ball, Vector2 _vDir, float _fMoveSpeed, float _fAngularSpeed)
    {
        Ball_physics _phy = _ball.GSBallPhy;
        _phy.enabled = true;
        _phy.SetDir(_vDir);
        _phy.SetMoveSpeed(_fMoveSpeed);
        _phy.SetAngularSpeed(_fAngularSpeed);
        _ball.GSBallInfo.m_isLive = true;
        _phy.ApplyRigid();
    }

    /// <summary>
    /// Not live at once (BallsManager would call Dead again), Ac_Die, and no motion.
    /// </summary>
    public static void StopBall(Ball _ball)
    {
        _ball.GSBallInfo.m_isLive = false;
        if (_ball.Ac_Die != null)
        {
            _ball.Ac_Die();
        }
        _ball.GSBallPhy.ResetInfo();
        _ball.GSBallPhy.ApplyRigid();
        _ball.GSBallPhy.enabled = false;
    }

    /// <summary>
    /// True when the queued hits hold the paddle while it moves fast (Player_Bar.m_isAcell).
    /// </summary>
    public static bool IsAccellColli(Ball _ball)
    {
        if (!gameGlobal.player.m_isAcell)
        {
            return false;
        }
        foreach (Collider2D _collision in _ball.GSBallPhy.GQueueCollider)
        {
            if (_collision.tag == "Player")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// After the bounce: speed burst, its trail (run on BallsManager, which cleans it up when the
    /// ball goes off) and the paddle touch fx.
    /// </summary>
    public static void StartAccell(Ball _ball)
    {
        _ball.GSBallPhy.ImpulseAccell();
        if (_ball.GSCRTAccellFX == null)
        {
            _ball.GSCRTAccellFX = gameGlobal.ballManager.StartCoroutine(BallsManager.Create_FxAcell(_ball));
        }
        gameGlobal.player.GQueueAccelCollider.Enqueue(_ball.GetComponent<Collider2D>());
    }
}
