using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the blocks of every stage. Each frame it runs the hits and deaths of the current stage's
/// blocks, and raises nextStage once none of them is live.
/// </summary>
public class BlocksManager : MonoBehaviour
{
    private Dictionary<int, List<B2_Block>> m_DicBlocks;

    // Item drops are blocked for a while after each drop (B2_Block.ItemDropIng).
    public bool m_isDropItem = true;

    void Awake()
    {
        gameGlobal.blockManager = this;
        m_DicBlocks = new Dictionary<int, List<B2_Block>>();

        // Like the other managers it stays off until ActiveManagers turns it on.
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // A drop wait cut short by the manager going off must not block drops for good.
        m_isDropItem = true;
    }

    public void PushBlock(int _stageNum, B2_Block _block)
    {
        if (!m_DicBlocks.ContainsKey(_stageNum))
        {
            m_DicBlocks.Add(_stageNum, new List<B2_Block>());
        }
        m_DicBlocks[_stageNum].Add(_block);
    }

    /// <summary>
    /// Live blocks of the current stage, or null when there is none.
    /// </summary>
    public List<B2_Block> GetCurrentLiveBlocks()
    {
        List<B2_Block> _blocks;
        if (!m_DicBlocks.TryGetValue(gameData.userData.curStage, out _blocks))
        {
            return null;
        }

        List<B2_Block> _live = _blocks.FindAll(_block => _block.m_BlockInfo.m_isLive);
        return (_live.Count != 0) ? _live : null;
    }

    public void ResetBlockInfo()
    {
        foreach (List<B2_Block> _blocks in m_DicBlocks.Values)
        {
            for (int i = 0; i < _blocks.Count; ++i)
            {
                _blocks[i].Init();
            }
        }
    }

    public bool CheckCurBlockShakingEnd()
    {
        List<B2_Block> _blocks;
        if (m_DicBlocks.TryGetValue(gameData.userData.curStage, out _blocks))
        {
            for (int i = 0; i < _blocks.Count; ++i)
            {
                if (_blocks[i].MCRTShake != null)
                {
                    return false;
                }
            }
        }
        return true;
    }

    void Update()
    {
        List<B2_Block> _blocks;
        if (!m_DicBlocks.TryGetValue(gameData.userData.curStage, out _blocks))
        {
            return;
        }

        bool _isCleared = true;
        for (int i = 0; i < _blocks.Count; ++i)
        {
            B2_Block _block = _blocks[i];
            if (!_block.m_BlockInfo.m_isLive)
            {
                continue;
            }

            // Shake, touch fx and damage, in their order.
            if (_block.GQueueCollider.Count != 0)
            {
                _block.BlockColli();
            }

            // Dead, break fx, sound, score and item drop; m_isLive stays false until Init, so
            // this runs once.
            if (!_block.m_BlockInfo.m_isLive)
            {
                _block.BlockDie();
            }
            else
            {
                _isCleared = false;
            }
        }

        if (_isCleared)
        {
            // StageManager.NextStage moves curStage on at once, so this is raised once per stage.
            // The cannon clears stages before play starts (UltimateCanon.CRT_CanonLoop).
            gameFlow.nextStage();
        }
    }

    public static void Create_FxBlockBreak(Vector2 _vPos)
    {
        gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[(int)GameRes.fx.BlockPiece], new Vector3(_vPos.x, _vPos.y, 0f), true);
    }

    /// <summary>
    /// One touch fx per queued hit, on the block's box at the point nearest the hit. The queue is
    /// only read: the damage step after this drains it.
    /// </summary>
    public static void Create_FxBlockTouchNor(Nor_Block _block, Queue<Collider2D> _QueueCollisions)
    {
        Vector3 _vBlockPos = _block.transform.position;
        float _fHalfW = _block.m_BlockInfo.m_fCollWidth * 0.5f;
        float _fHalfH = _block.m_BlockInfo.m_fCollHeight * 0.5f;
        foreach (Collider2D _collision in _QueueCollisions)
        {
            Vector3 _vHit = _collision.transform.position;
            Create_FxBlockTouch(new Vector2(Mathf.Clamp(_vHit.x, _vBlockPos.x - _fHalfW, _vBlockPos.x + _fHalfW),
                                            Mathf.Clamp(_vHit.y, _vBlockPos.y - _fHalfH, _vBlockPos.y + _fHalfH)), _collision);
        }
    }

    /// <summary>
    /// Same for the boss, at the collision point (recomputed just before) nearest the hit.
    /// </summary>
    public static void Create_FxBlockTouchBoss(Boss_Block _boss, Queue<Collider2D> _QueueCollisions)
    {
        foreach (Collider2D _collision in _QueueCollisions)
        {
            Vector2 _vHit = _collision.transform.position;
            Vector2 _vPos = _vHit;
            float _fMinDis = float.MaxValue;
            for (int i = 0; i < _boss.m_fCollPoint.Length; ++i)
            {
                float _fDis = (_boss.m_fCollPoint[i] - _vHit).sqrMagnitude;
                if (_fDis < _fMinDis)
                {
                    _fMinDis = _fDis;
                    _vPos = _boss.m_fCollPoint[i];
                }
            }
            Create_FxBlockTouch(_vPos, _collision);
        }
    }

    static void Create_FxBlockTouch(Vector2 _vPos, Collider2D _collision)
    {
        gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[(int)GameRes.fx.BlockTouched], new Vector3(_vPos.x, _vPos.y, 0f), true);
        if (_collision.GetComponent<Ball>() != null)
        {
            GameSound.inst.BlockHit();
        }
        else if (_collision.GetComponent<Weapon>() != null)
        {
            switch (_collision.GetComponent<Weapon>().GWeaponInfo.m_Type)
            {
                case Weapon.WeaponType.MINIGUN: GameSound.inst.MinigunHit(); break;
                case Weapon.WeaponType.MACHINEGUN: GameSound.inst.RandomShotHit(); break;
                case Weapon.WeaponType.ROCKET: GameSound.inst.MissileHit(); break;
                case Weapon.WeaponType.LAZER: GameSound.inst.LazerHit(); break;
            }
        }
    }
}
