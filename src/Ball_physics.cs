/*
 * Keeps one ball's movement state and applies it to its Rigidbody2D. It holds the direction,
 * speed, acceleration and spin, and keeps the collision radius in step with the object's scale.
 * Trigger hits tagged Player, Block or Boss are queued for other code to drain. ImpulseAccell runs
 * a coroutine that adds a decaying speed boost on top of the base velocity and then restores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball_physics : MonoBehaviour
{
    #region Enum
    /// <summary>
    /// Bit values can be combined, for example Right | Up; ResetInfo clears them to None.
    /// </summary>
    [Flags]
    public enum ColliFlag
    {
        None = 0,
        Right = (1 << 0),
        Left = (1 << 1),
        Up = (1 << 2),
        Down = (1 << 3),
    }
    private ColliFlag m_ColliFlag;
    public ColliFlag GSColliFlag { get { return m_ColliFlag; } set { m_ColliFlag = value; } }
    #endregion

    #region Class Data Member
    [System.Serializable]
    public class PhysicsInfo
    {
        public Vector2 m_vDir;
        public float m_fSpeed;
        public float m_fAccell;
        public float m_fAngularSpeed;
        public float m_fAcAngularRate;
        /// <summary>
        /// Circle collider radius times the X scale; each scale setter recomputes it.
        /// </summary>
        public float m_fCollRadius;

        public bool m_isBounce = true;
    }

    public class TweenID
    {
        /// <summary>
        /// LeanTween unique id of the running scale tween, or 0 when none is active.
        /// </summary>
        public int iScale;
    }
    #endregion

    [SerializeField]
    private PhysicsInfo m_PhyInfo;

    private TweenID m_TweenId;

    private Queue<Collider2D> m_QueueCollider;
    public Queue<Collider2D> GQueueCollider { get { return m_QueueCollider; } }
    public PhysicsInfo GPhyInfo { get { return m_PhyInfo; } }

    public float m_fDebug_OriMoveSpeed;
    public float m_fDebug_OriAccelSpeed;
    private Rigidbody2D m_Rigi2D;
    private CircleCollider2D m_Circle2D;
    public Rigidbody2D GRigi2D { get { return m_Rigi2D; } }

    private Coroutine m_CRTAccell;
    public Coroutine GCRTAccell { get { return m_CRTAccell; } }

    void Awake()
    {
        m_PhyInfo = new PhysicsInfo();
        m_TweenId = new TweenID();

        m_Rigi2D = this.GetComponent<Rigidbody2D>();
        m_Circle2D = this.GetComponent<CircleCollider2D>();

        m_PhyInfo.m_fCollRadius = m_Circle2D.radius * this.transform.localScale.x;

        m_QueueCollider = new Queue<Collider2D>();
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Goes through the setters, so the rigidbody's angular velocity is zeroed too; its linear
    /// velocity is left until ApplyRigid runs.
    /// </summary>
    public void ResetInfo()
    {
        SetDir(Vector2.zero);
        SetMoveSpeed(0.0f);
        SetAccell(0.0f);
        SetAngularSpeed(0.0f);
        m_PhyInfo.m_fAcAngularRate = 0.0f;

        m_PhyInfo.m_fCollRadius = m_Circle2D.radius * this.transform.localScale.x;
        m_PhyInfo.m_isBounce = true;
        m_ColliFlag = ColliFlag.None;
        m_QueueCollider.Clear();
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region  Player

    public void SetDir(Vector2 _vDir)
    {
        // Stored as a unit vector; Vector2.zero stays zero.
        m_PhyInfo.m_vDir = _vDir.normalized;
    }

    public void SetMoveSpeed(float _fSpeed)
    {
        m_PhyInfo.m_fSpeed = _fSpeed;
    }

    public void ApplyRigid()
    {
        m_Rigi2D.velocity = m_PhyInfo.m_vDir * m_PhyInfo.m_fSpeed;
    }

    /// <summary>
    /// Scales from the m_fDebug_Ori values rather than the current speed, so repeated calls do not
    /// compound.
    /// </summary>
    public void Debug_SetSpeed(float _fMoveRate, float _fAccelRate)
    {
        m_PhyInfo.m_fSpeed = m_fDebug_OriMoveSpeed * _fMoveRate;
        m_Rigi2D.velocity = m_PhyInfo.m_vDir * m_PhyInfo.m_fSpeed;
        m_PhyInfo.m_fAccell = m_fDebug_OriAccelSpeed * _fAccelRate;
    }

    public void SetScaleRate(float _fRate)
    {
        this.transform.localScale *= _fRate;
        m_PhyInfo.m_fCollRadius = m_Circle2D.radius * this.transform.localScale.x;
    }

    public void SetScale(Vector3 _vScale)
    {
        this.transform.localScale = _vScale;
        m_PhyInfo.m_fCollRadius = m_Circle2D.radius * this.transform.localScale.x;
    }

    /// <summary>
    /// Cancels any running scale tween first. The radius is set for the target scale at once, not
    /// when the tween finishes; the completion callback resets the id to 0.
    /// </summary>
    public void SetScaleTween(Vector3 _vScale, float _fTime)
    {
        if (m_TweenId.iScale != 0)
        {
            LeanTween.cancel(m_TweenId.iScale);
        }

        m_TweenId.iScale = LeanTween.scale(this.gameObject, _vScale, _fTime)
            .setOnComplete(() =>
            {
                m_TweenId.iScale = 0;
            }).uniqueId;
        m_PhyInfo.m_fCollRadius = m_Circle2D.radius * _vScale.x;
    }

    public void SetAngularSpeed(float _fSpeed)
    {
        m_PhyInfo.m_fAngularSpeed = _fSpeed;
        m_Rigi2D.angularVelocity = m_PhyInfo.m_fAngularSpeed;
    }

    public void SetAccell(float _fAccell)
    {
        m_PhyInfo.m_fAccell = _fAccell;
    }

    /// <summary>
    /// Restarts the boost from full strength if one is already running.
    /// </summary>
    public void ImpulseAccell()
    {
        if (m_CRTAccell != null)
        {
            StopCoroutine(m_CRTAccell);
            m_CRTAccell = null;
        }
        m_CRTAccell = StartCoroutine(StartAccell());
    }

    /// <summary>
    /// The boost starts at m_fAccell and each frame drops by 2^t - 1, where t grows by 0.75 *
    /// deltaTime. The first frame loses nothing, and the loss reaches 1 per frame once t is 1,
    /// after about 1.33 s. Spin uses the full m_fAccell times m_fAcAngularRate, not the decaying
    /// boost. With m_fAccell at 0 or below, the loop ends on its first frame.
    /// </summary>
    private IEnumerator StartAccell()
    {
        float _tempAccell = m_PhyInfo.m_fAccell;
        float _fTime = 0;
        while (true)
        {
            m_Rigi2D.velocity = m_PhyInfo.m_vDir * (m_PhyInfo.m_fSpeed + _tempAccell);
            m_Rigi2D.angularVelocity = m_PhyInfo.m_fAngularSpeed + m_PhyInfo.m_fAccell * m_PhyInfo.m_fAcAngularRate;

            _tempAccell -= Mathf.Pow(2, _fTime) - 1;
            _fTime += Time.deltaTime * 0.75f;

            if (_tempAccell <= 0.0f)
            {
                m_Rigi2D.velocity = m_PhyInfo.m_vDir * m_PhyInfo.m_fSpeed;
                m_Rigi2D.angularVelocity = m_PhyInfo.m_fAngularSpeed;
                break;
            }

            yield return null;
        }

        m_CRTAccell = null;
    }
    #endregion

    // This function put the Obj that is collided into the Queue m_QueueCollider.
    void OnTriggerEnter2D(Collider2D collision)
    {

        // If this obj is enabled and
        // The obj that is collided is Player or Block or Boss
        // Then put the Obj in queue at the end.
        if (this.enabled && (
            collision.tag == "Player" ||
            collision.tag == "Block" ||
            collision.tag == "Boss"))
            m_QueueCollider.Enqueue(collision);
    }
}
