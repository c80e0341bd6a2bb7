using UnityEngine;

/// <summary>
/// Pooled extra ball (PL_SBall), shot from above the paddle by BallsManager and sent back to the
/// pool when it falls out or the run ends.
/// </summary>
public class SubBall : Ball
{
    private bool m_isAccellColli;

    protected override void Awake()
    {
        base.Awake();
        m_BallInfo.m_Type = BallType.Sub;
        // Once for the whole pooled life; a pooled ball that is not live is skipped.
        gameGlobal.ballManager.PushBall(BallType.Sub, this);
    }

    protected override void registerGameFlowDelegator(bool _isEnalbe)
    {
        if (_isEnalbe) { Ac_Colli += CheckAccellColli; } else { Ac_Colli -= CheckAccellColli; }
        base.registerGameFlowDelegator(_isEnalbe);
        if (_isEnalbe)
        {
            Ac_Colli += AccellColli;
            gameFlow.onPlayerDead += Dead;
            gameFlow.goToShop += Dead;
        }
        else
        {
            Ac_Colli -= AccellColli;
            gameFlow.onPlayerDead -= Dead;
            gameFlow.goToShop -= Dead;
        }
    }

    private void CheckAccellColli() { m_isAccellColli = MainBall.IsAccellColli(this); }

    private void AccellColli()
    {
        if (m_isAccellColli)
        {
            MainBall.StartAccell(this);
        }
    }

    public void StartShootBall(Vector3 _vDir)
    {
        Init();
        ShootBall(_vDir, m_BallPhy.GPhyInfo.m_fSpeed, m_BallPhy.GPhyInfo.m_fAngularSpeed);
    }

    public override void Init()
    {
        m_BallInfo.m_Type = BallType.Sub;
        MainBall.ResetBall(this, gameData.userData.dmgSubBall);
    }

    public override void ShootBall(Vector2 _vDir, float _fMoveSpeed, float _fAngularSpeed)
    {
        MainBall.Launch(this, _vDir, _fMoveSpeed, _fAngularSpeed);
    }

    public override void Dead()
    {
        MainBall.StopBall(this);
        gameGlobal.objectPool.deactiveObject(gameObject);
    }
}
