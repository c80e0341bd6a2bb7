/*
 * Runs a boss block that takes damage through a polygon collider and shows its remaining life on a
 * slider. Start looks up the collider, planet controller and hit-point bar, then turns the
 * collider outline into world-space points and edge lines. Game-flow events switch the collider
 * and bar on when the current stage equals the boss's appear stage, and reset the planet
 * controller around shop and stage play. On each block collision the outline is refreshed before
 * the touch effect spawns, and queued ball and weapon hits lower life and the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss_Block : B2_Block
{
    protected PolygonCollider2D m_PGC2D;
    public Vector2[] m_fCollPoint = null;
    public B2_Line[] m_CollLines = null;
    [Header("외부 컴포넌트")]
    public Slider bossHpBar;
    public PlanetControl planetControl;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Searches for the bar only when none was assigned, and hides it if found active, so it stays
    /// off until a matching stage shows it.
    /// </summary>
    private void findMyComponent()
    {
        m_PGC2D = GetComponent<PolygonCollider2D>();
        planetControl = gameObject.GetComponent<PlanetControl>();

        if (bossHpBar == null)
        {
            Transform findTransform = transform.Find("canvas_BossHpBar");
            if (findTransform)
            {
                bossHpBar = findTransform.GetComponentInChildren<Slider>();
                if (bossHpBar != null && bossHpBar.gameObject.activeSelf)
                {
                    bossHpBar.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Components are fetched before base.Start so they are already set when it runs; m_CollLines
    /// is sized here to the collider's point count, and calulatePointAndLine loops over that
    /// length.
    /// </summary>
    protected override void Start()
    {
        findMyComponent();
        base.Start();
        
        m_fCollPoint = m_PGC2D.points;
        m_CollLines = new B2_Line[m_fCollPoint.Length];

        calulatePointAndLine();
        Init();
    }

    /// <summary>
    /// Scales each local point by localScale and adds the position, ignoring rotation; e.g. point
    /// (0.5, 1) with scale (2, 2) at (3, 0) becomes (4, 2). Line j joins point j to point j+1, and
    /// the last line wraps back to point 0 to close the outline.
    /// </summary>
    public void calulatePointAndLine()
    {
        m_fCollPoint = m_PGC2D.points;
        for (int i = 0; i < m_fCollPoint.Length; ++i)
        {
            m_fCollPoint[i].x *= transform.localScale.x;
            m_fCollPoint[i].y *= transform.localScale.y;

            m_fCollPoint[i] += new Vector2(transform.position.x, transform.position.y);
        }
        for (int j = 0; j < m_CollLines.Length; ++j)
        {
            int k = j + 1;
            if (k > m_CollLines.Length - 1)
            {
                k = 0;
            }
            m_CollLines[j] = B2_Line.CreateLine(m_fCollPoint[j], m_fCollPoint[k]);
        }
    }

    protected override void registerGameFlowDelegator()
    {
        base.registerGameFlowDelegator();

        // 게임 이벤트

        gameFlow.nextStage += () =>
        {
            if (isActiveAndEnabled &&
                m_BlockInfo.m_iAppearStage == gameData.userData.curStage) // 다음 스테이지돌입
            {
                m_PGC2D.enabled = true;

                showHPBar(true);
                bossHpBar.value = 1f;
            }
        };
        gameFlow.stagePlay += () =>
        {
            if (isActiveAndEnabled &&
                m_BlockInfo.m_iAppearStage == gameData.userData.curStage) // 플레이 스테이지 돌입
            {
                m_PGC2D.enabled = true;

                showHPBar(true);
                bossHpBar.value = 1f;
            }
        };

        // Order 0 refreshes the outline so the touch effect registered with order 1 uses the
        // boss's current position.
        OrderlyDelegate.AddOrderDelegate(ref BlockColli, () =>
        {
            calulatePointAndLine();
        }, 0);

        OrderlyDelegate.AddOrderDelegate(ref BlockColli, () =>
        {
            BlocksManager.Create_FxBlockTouchBoss(this, m_QueueCollider);
        }, 1);

        gameFlow.goToShop += () =>
        {
            planetControl.resetToFirstStatus(false);
        };

        gameFlow.preStagePlay += () =>
        {
            planetControl.resetToFirstStatus(true);
        };
    }

    public override void Init()
    {
        base.Init();

        m_PGC2D.enabled = false;
        planetControl.resetToFirstStatus(false);
    }

    protected override void AttackedDamage()
    {
        base.AttackedDamage();
        // Each queued collider is dequeued as its damage is applied; the bar shows life over max
        // life, e.g. 30 of 120 gives 0.25.
        while (m_QueueCollider.Count != 0)
        {
            if (m_QueueCollider.Peek().GetComponent<Ball>())
            {
                m_BlockInfo.m_fLife -= m_QueueCollider.Dequeue().GetComponent<Ball>().GSBallInfo.m_fDMG;
            }
            else if (m_QueueCollider.Peek().GetComponent<Weapon>())
            {
                m_BlockInfo.m_fLife -= m_QueueCollider.Dequeue().GetComponent<Weapon>().GWeaponInfo.m_fDmg;
            }
            // At zero life the rest of the queue is dropped and the damaged effect is skipped.
            if (m_BlockInfo.m_fLife <= 0f)
            {
                m_BlockInfo.m_isLive = false;

                m_QueueCollider.Clear();

                bossHpBar.value = 0f;
                return;
            }

            bossHpBar.value = m_BlockInfo.m_fLife / m_BlockInfo.m_fMaxLife;
            planetControl.showDamagedFx(0.15f);
        }
    }

    public void showHPBar(bool status_)
    {
        if (bossHpBar == null)
        {
            Transform findTransform = transform.Find("canvas_BossHpBar");
            if (findTransform)
            {
                bossHpBar = findTransform.GetComponentInChildren<Slider>();
            }
        }

        if (bossHpBar)
        {
            bossHpBar.gameObject.SetActive(status_);
        }
    }
}
