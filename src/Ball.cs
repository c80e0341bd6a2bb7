/*
 * Abstract base for balls. Awake binds the sibling Ball_physics, gives the ball a fresh BallInfo
 * and disables physics until a subclass enables it. While enabled, the ball rescales on each next
 * stage, hands queued collisions to the collision helper on Ac_Colli, and stops its coroutines on
 * Ac_Die. OnEnable and OnDisable add and remove these handlers in pairs, so a reused ball never
 * subscribes twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Ball : MonoBehaviour
{
    public enum BallType
    {
        Main = 0,
        Sub,
        End,
    }

    [Header("Effect")]
    public GameObject Ef_BallAcell;

    #region Class data member
    [System.Serializable]
    public class BallInfo
    {
        public BallType m_Type;
        public float m_fDMG;
        public bool m_isLive;
    }
    #endregion

    #region Class instance
    [SerializeField]
    protected BallInfo m_BallInfo;
    protected Ball_physics m_BallPhy;

    public BallInfo GSBallInfo
    {
        get { return m_BallInfo; }
        set { m_BallInfo = value; }
    }
    public Ball_physics GSBallPhy
    {
        get { return m_BallPhy; }
        set { m_BallPhy = value; }
    }
    #endregion

    public Action Ac_Die;
    public Action Ac_Colli;
    public abstract void Init();
    public abstract void Dead();
    public abstract void ShootBall(Vector2 _vDir, float _fMoveSpeed, float _fAngularSpeed);

    private Coroutine m_CRTAccellFX;
    public Coroutine GSCRTAccellFX
    {
        get { return m_CRTAccellFX; }
        set { m_CRTAccellFX = value; }
    }

    protected virtual void Awake()
    {
        m_BallPhy = this.gameObject.GetComponent<Ball_physics>();
        // Replaces any BallInfo assigned in the inspector with default values.
        m_BallInfo = new BallInfo();
        m_BallPhy.enabled = false;
    }

    private void toPosit()
    {
    }

    /// <summary>
    /// Tweens the ball to standardScale times the next-stage factor over StageSwitchTime, then
    /// passes the same factor to ResizeNextStageEtc.
    /// </summary>
    private void toScale()
    {
        float temp = BallFuntionTools.BallResizeData.ResizeNextStageScale();
        m_BallPhy.SetScaleTween((gameConfig.ball.standardScale * temp), gameConfig.stage.StageSwitchTime);

        BallFuntionTools.BallResizeData.ResizeNextStageEtc(this.gameObject, temp);
    }

    private void DeleColli()
    {
        // Hands the physics component's collider queue to the shared collision handler.
        BallFuntionTools.BallCollisionFuntion.ColliHandling(this.gameObject, m_BallPhy.GQueueCollider);
    }

    private void TestResize()
    {
        float fSpeed = m_BallPhy.GPhyInfo.m_fSpeed;
        Vector2 vDir = m_BallPhy.GPhyInfo.m_vDir;
    }

    private IEnumerator CRT_TestResize(float _endTime, float _speed, Vector2 _vDir)
    {
        float _checkTime = 0.0f;

        while (true)
        {
            _checkTime += Time.deltaTime;
            if (_checkTime >= _endTime) break;

            yield return null;
        }
    }

    /// <summary>
    /// True subscribes and false unsubscribes the same three handlers, so the two calls must stay
    /// in step.
    /// </summary>
    protected virtual void registerGameFlowDelegator(bool _isEnalbe)
    {
        if (_isEnalbe)
        {
            gameFlow.nextStage += toScale;
            Ac_Colli += DeleColli;
            Ac_Die += this.StopAllCoroutines;
        }
        else
        {
            gameFlow.nextStage -= toScale;
            Ac_Colli -= DeleColli;
            Ac_Die -= this.StopAllCoroutines;
        }
    }

    protected virtual void OnEnable()
    {
        registerGameFlowDelegator(true);
    }

    protected virtual void OnDisable()
    {
        registerGameFlowDelegator(false);
    }
}
