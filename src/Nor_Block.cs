/*
 * Runs an ordinary block with a box collider and a set of damage sprites that advance as life
 * drops. Start stores the scaled collider size and calls Init to reset colour and sprite. Queued
 * ball and weapon hits lower life, each surviving hit updates the sprite, and on death an item
 * drop is requested through BlockDie.
 */
using UnityEngine;

public class Nor_Block : B2_Block
{
    protected SpriteRenderer m_STR;
    protected BoxCollider2D m_BXC2D;
    
    protected override void Awake()
    {
        base.Awake();
        m_STR = GetComponent<SpriteRenderer>();
        m_BXC2D = GetComponent<BoxCollider2D>();
    }
    protected override void registerGameFlowDelegator()
    {
        base.registerGameFlowDelegator();

        BlockDie += ItemDropIng;
        OrderlyDelegate.AddOrderDelegate(ref BlockColli, () =>
        {
            BlocksManager.Create_FxBlockTouchNor(this, m_QueueCollider);
        }, 1);
    }
    protected override void Start()
    {
        base.Start();
        if (m_BXC2D)
        {
            // Collider size in world units, scaled by the block's local scale.
            m_BlockInfo.m_fCollWidth = m_BXC2D.size.x * transform.localScale.x;
            m_BlockInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;
        }
        Init();
    }
    public override void Init()
    {
        base.Init();
        if (m_STR)
        {
            m_STR.color = Color.white;

            // 스프라이트 스왑
            m_STR.sprite = m_BlockInfo.m_DmgSprite[0];
        }
    }
    protected override void AttackedDamage()
    {
        base.AttackedDamage();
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
            if (m_BlockInfo.m_fLife <= 0f)
            {
                m_BlockInfo.m_isLive = false;

                m_QueueCollider.Clear();

                return;
            }
            
            OnAttacked_UpdateObjectShape();
        }
    }
    protected override void OnAttacked_UpdateObjectShape()
    {
        float _mutiValue = m_BlockInfo.m_fMaxLife / m_BlockInfo.m_DmgSprite.Length;

        // Sprites split max life evenly and advance until the next threshold is not above life;
        // e.g. max 100, 4 sprites, life 40: thresholds 75 and 50 are passed, 25 is not, giving
        // sprite 2.
        while (_mutiValue * (m_BlockInfo.m_DmgSprite.Length - m_BlockInfo.m_iCurSprite - 1) > m_BlockInfo.m_fLife)
        {
            ++m_BlockInfo.m_iCurSprite;
            // Stops at the end of the array so no sprite past it is read.
            if (m_BlockInfo.m_iCurSprite >= m_BlockInfo.m_DmgSprite.Length)
            {
                return;
            }
            // 스프라이트 스왑
            if (m_STR)
            {
                m_STR.sprite = m_BlockInfo.m_DmgSprite[m_BlockInfo.m_iCurSprite];
            }
        }
    }
}
