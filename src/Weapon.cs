using System;
using UnityEngine;

/// <summary>
/// Base of every player shot (Bullet, Rocket, Lazer, UltimateCanon). A shot that hits a block of the
/// current stage or leaves the stage is marked not live; WeaponManager then calls Ac_Die, which runs
/// Dead.
/// </summary>
public abstract class Weapon : MonoBehaviour
{
    // The order matches the five lists of WeaponManager.
    public enum WeaponType
    {
        MINIGUN = 0,
        MACHINEGUN,
        ROCKET,
        LAZER,
        CANON,
    }

    [Serializable]
    public struct WeaponInfo
    {
        public WeaponType m_Type;
        public Vector2 m_vDir;
        public float m_fSpeed;
        public float m_fAccell;
        public bool m_isLive;
        public float m_fDmg;
        public float m_fCollHeight;
    }

    [SerializeField]
    protected WeaponInfo m_WpInfo = new WeaponInfo();
    public WeaponInfo GWeaponInfo { get { return m_WpInfo; } }

    protected Rigidbody2D m_Rigi2D;
    protected BoxCollider2D m_BXC2D;

    public Action Ac_Die;

    protected abstract void Init();
    protected abstract void Dead();

    protected virtual void Awake()
    {
        // The type set in the inspector is kept.
        m_Rigi2D = GetComponent<Rigidbody2D>();
        m_BXC2D = GetComponent<BoxCollider2D>();
        if (m_BXC2D != null)
        {
            m_WpInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;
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

    protected virtual void registerGameFlowDelegator(bool _isEnalbe)
    {
        if (_isEnalbe)
        {
            Ac_Die += Dead;
        }
        else
        {
            Ac_Die -= Dead;
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (m_WpInfo.m_fAccell != 0f)
        {
            SetMoveSpeed(m_WpInfo.m_fSpeed + m_WpInfo.m_fAccell * Time.deltaTime);
        }

        // A shot whose box has left the stage is over.
        Vector3 _pos = transform.position;
        float _fMargin = m_WpInfo.m_fCollHeight;
        if (_pos.y - _fMargin > BallFuntionTools.BoundaryBox.m_fBoundary_Top ||
            _pos.y + _fMargin < BallFuntionTools.BoundaryBox.m_fBoundary_Bottom ||
            _pos.x - _fMargin > BallFuntionTools.BoundaryBox.m_fBoundary_Right ||
            _pos.x + _fMargin < BallFuntionTools.BoundaryBox.m_fBoundary_Left)
        {
            m_WpInfo.m_isLive = false;
        }
    }

    /// <summary>
    /// Only marks the shot not live: the block queued this collider and reads m_fDmg later in the
    /// frame, so the shot is removed afterwards by WeaponManager.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D _collision)
    {
        if (!m_WpInfo.m_isLive)
        {
            return;
        }

        B2_Block _block = _collision.GetComponent<B2_Block>();
        if (_block != null && _block.IsPhysics && _block.m_BlockInfo.m_isLive &&
            _block.m_BlockInfo.m_iAppearStage == gameData.userData.curStage)
        {
            m_WpInfo.m_isLive = false;
        }
    }

    protected void SetDir(Vector2 _vDir)
    {
        m_WpInfo.m_vDir = _vDir.normalized;
        // The body faces its direction, so thrust along transform.up follows it.
        m_Rigi2D.rotation = Vector2.SignedAngle(Vector2.up, m_WpInfo.m_vDir);
        m_Rigi2D.velocity = m_WpInfo.m_vDir * m_WpInfo.m_fSpeed;
    }

    protected void SetMoveSpeed(float _fSpeed)
    {
        m_WpInfo.m_fSpeed = _fSpeed;
        m_Rigi2D.velocity = m_WpInfo.m_vDir * m_WpInfo.m_fSpeed;
    }
}
