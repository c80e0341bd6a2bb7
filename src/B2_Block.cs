/*
 * Base block component. It holds a block's state, scales its HP and score by stage and loop count,
 * and turns ball or weapon trigger hits into a queue of colliders. Start records the rest
 * position, wires the BlockDie and BlockColli delegates, takes the stage number from a parent
 * Stage and registers the block with the blocks manager. Init resets the per-spawn values and
 * needs Start to have run, because it clears the queue Start creates. BlockDie hides the block,
 * plays sound and effects, and adds the score. BlockColli shakes the block and then applies
 * damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class B2_Block : MonoBehaviour
{
    /// <summary>
    /// Picks the score curve in ResizeBlockScore; Boss_Built and Animated_1 get no stage scaling
    /// there.
    /// </summary>
    public enum BlockType
    {
        Normal = 0,
        Boss_Built,
        Boss_Big,
        Animated_1,     // test animated block
    }

    [Serializable]
    public struct BlockInfo
    {
        public BlockType m_Type;
        public float m_fMaxLife;
        public int m_iAppearStage;
        public Sprite[] m_DmgSprite;
        public float m_fCollWidth;
        public float m_fCollHeight;
        public float m_fLife;
        /// <summary>
        /// Not serialized; Init resets it to 0.
        /// </summary>
        [NonSerialized]
        public int m_iCurSprite;
        public Vector3 m_vOriPos;
        public ulong m_Score;
        public bool m_isLive;
    }

    public BlockInfo m_BlockInfo = new BlockInfo();

    [SerializeField]
    private bool m_isPhysics;

    public bool IsPhysics
    {
        get { return m_isPhysics; }
        set { m_isPhysics = value; }
    }

    protected Coroutine mCRTShake;
    public Coroutine MCRTShake
    {
        get { return mCRTShake; }
        set { mCRTShake = value; }
    }

    /// <summary>
    /// Filled only by OnTriggerEnter2D and emptied by Init and Dead; other code reads it through
    /// GQueueCollider.
    /// </summary>
    protected Queue<Collider2D> m_QueueCollider;
    public Queue<Collider2D> GQueueCollider { get { return m_QueueCollider; } }

    public Action BlockDie;
    public Action BlockColli;

    /// <summary>
    /// Shared by all blocks; each is raised when its item drops and zeroed on restartGame.
    /// </summary>
    private static int rocItemCount;
    private static int machItemCount;
    private static int lazerItemCount;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        // Details about collision of block.
        m_QueueCollider = new Queue<Collider2D>();

        // The local position, to which the shake and Dead both restore.
        m_BlockInfo.m_vOriPos = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, this.transform.localPosition.z);

        registerGameFlowDelegator();

        // Searches this object and its ancestors; without a Stage, m_iAppearStage keeps its
        // serialized value.
        if (this.gameObject.GetComponentInParent<Stage>())
        {
            m_BlockInfo.m_iAppearStage = this.gameObject.GetComponentInParent<Stage>().m_iStageNum;
        }

        // If have stageNum, push into stageNum blocks manager.
        if (gameGlobal.blockManager != null)
        {
            gameGlobal.blockManager.PushBlock(m_BlockInfo.m_iAppearStage, this);
        }
    }

    /// <summary>
    /// Starts at 3 and grows once per earlier stage. With costMulti 1.1, costPlus 1, StageBossUnit
    /// 5 and stage 3, step i=1 gives round(4.3)=4 and step i=2 gives round(5.4)=5. Normal returns
    /// 5; Boss_Big returns 5 * 20 = 100. Steps whose i is a multiple of StageBossUnit leave the
    /// value unchanged.
    /// </summary>
    public static ulong ResizeBlockScore(BlockType _type, int _stage)
    {
        double temp = 3;
        switch (_type)
        {
            case BlockType.Normal:
                for (int i = 1; i < _stage; ++i)
                {
                    if (i % gameConfig.stage.StageBossUnit != 0)    // no resize boss stage.
                    {
                        // Rounding keeps the score whole at every step.
                        temp = Mathf.Round((float)temp * gameConfig.stage.costMulti + gameConfig.stage.costPlus);
                    }

                    // Once the score passes the ulong range, it is pinned at ulong.MaxValue and
                    // the loop stops.
                    if (temp >= ulong.MaxValue)
                    {
                        temp = ulong.MaxValue;
                        break;
                    }
                }

                break;
            case BlockType.Boss_Built:
                // Do nothing.
                break;
            case BlockType.Boss_Big:
                for (int i = 1; i < _stage; ++i)
                {
                    if (i % gameConfig.stage.StageBossUnit != 0)
                    {
                        temp = Mathf.Round((float)temp * gameConfig.stage.costMulti + gameConfig.stage.costPlus);
                    }

                    if (temp >= ulong.MaxValue)
                    {
                        temp = ulong.MaxValue;
                        break;
                    }
                }
                // Applied after the loop, so the product can leave the ulong range; the final
                // return pins it.
                temp *= 20;
                break;
        }

        // Boss_Built keeps the starting value of 3 at every stage; a score past the ulong range
        // is capped.
        return (temp >= ulong.MaxValue) ? ulong.MaxValue : (ulong)temp;
    }

    /// <summary>
    /// Called once from Start. BlockDie runs in subscription order: Dead first, then the sound and
    /// break effect, then the score credit.
    /// </summary>
    protected virtual void registerGameFlowDelegator()
    {
        BlockDie += Dead;
        BlockDie += () =>
        {
            GameSound.inst.BlockDestroy();
            BlocksManager.Create_FxBlockBreak(new Vector2(transform.position.x, transform.position.y));
        };
        BlockDie += () =>
        {
            if ((gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying)
            {
                // check block Score to Huge score
                if (m_BlockInfo.m_Score > ulong.MaxValue - gameData.coinDt.getCoin)
                {
                    gameData.coinDt.getCoin = ulong.MaxValue;
                }
                else
                {
                    gameData.coinDt.getCoin += m_BlockInfo.m_Score;
                }

                uiReact.renewalScore();
            }
        };
        // Every block registers its own handler, so on restart the static counters are zeroed once
        // per registered block.
        gameFlow.restartGame += () =>
        {
            rocItemCount = 0;
            machItemCount = 0;
            lazerItemCount = 0;
        };

        // Order Call Back.
        OrderlyDelegate.AddOrderDelegate(ref BlockColli, ShakingBlockCoroutines, 0);
        OrderlyDelegate.AddOrderDelegate(ref BlockColli, AttackedDamage, 2);
    }

    /// <summary>
    /// Drops at most one item per call, trying Rocket, then Machine gun, then Lazer, each only if
    /// unlocked. The shared m_isDropItem gate then closes for wait3Sec, blocking drops from every
    /// block until the callback reopens it.
    /// </summary>
    public void ItemDropIng()
    {
        if (gameGlobal.blockManager.m_isDropItem)
        {
            float tempRocProbability = 0;
            float tempMachProbability = 0;
            float tempLazerProbability = 0;

            // Rocekt
            if ((gameData.userData.itemUnLock & (gameData.UserData.ItemUnLock.Rocket)) != 0)
            {
                // Chance grows with max HP divided by the main ball's damage. It reads
                // GBalls[0][0], so a main ball must be registered, and it is capped at the rocket
                // maximum.
                tempRocProbability = (m_BlockInfo.m_fMaxLife / gameGlobal.ballManager.GBalls[0][0].GSBallInfo.m_fDMG) * gameConfig.item.dropRevieMulti + gameConfig.item.dropReviePlus;
                if (tempRocProbability > gameConfig.item.rocketMaxDropProbability)
                {
                    tempRocProbability = gameConfig.item.rocketMaxDropProbability;
                }

                // Random.Range with ints returns 1 to 99. A chance of 0.3 becomes 30, so rolls 1
                // to 30 drop the item.
                if (UnityEngine.Random.Range(1, 100) <= (int)(tempRocProbability * 100))
                {
                    ++rocItemCount;
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Rocket, new Vector3(transform.position.x, transform.position.y, 0), true);
                    gameGlobal.blockManager.m_isDropItem = false;
                    AppTools.waitThenCallback(gameGlobal.blockManager, gameConfig.timeDur.wait3Sec, () =>
                    {
                        gameGlobal.blockManager.m_isDropItem = true;
                    });
                    return;
                }
            }

            // Machine gun
            if ((gameData.userData.itemUnLock & (gameData.UserData.ItemUnLock.Machine)) != 0)
            {
                // Only the HP/damage term is scaled by (1 - rocket chance); dropReviePlus is added
                // unscaled. A locked rocket leaves its chance at 0, so the factor is 1.
                tempMachProbability = (1 - tempRocProbability) * (m_BlockInfo.m_fMaxLife / gameGlobal.ballManager.GBalls[0][0].GSBallInfo.m_fDMG) * gameConfig.item.dropRevieMulti + gameConfig.item.dropReviePlus;
                if (tempMachProbability > gameConfig.item.machineMaxDropProbability)
                {
                    tempMachProbability = gameConfig.item.machineMaxDropProbability;
                }

                if (UnityEngine.Random.Range(1, 100) <= (int)(tempMachProbability * 100))
                {
                    ++machItemCount;
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Machinegun, new Vector3(transform.position.x, transform.position.y, 0), true);
                    gameGlobal.blockManager.m_isDropItem = false;
                    AppTools.waitThenCallback(gameGlobal.blockManager, gameConfig.timeDur.wait3Sec, () =>
                    {
                        gameGlobal.blockManager.m_isDropItem = true;
                    });
                    return;
                }
            }

            // Lazer
            if ((gameData.userData.itemUnLock & (gameData.UserData.ItemUnLock.Lazer)) != 0)
            {
                // Scaled down by both earlier chances in the same way, then capped at the lazer
                // maximum.
                tempLazerProbability = (1 - tempRocProbability) * (1 - tempMachProbability) * (m_BlockInfo.m_fMaxLife / gameGlobal.ballManager.GBalls[0][0].GSBallInfo.m_fDMG) * gameConfig.item.dropRevieMulti + gameConfig.item.dropReviePlus;
                if (tempLazerProbability > gameConfig.item.lazerMaxDropProbability)
                {
                    tempLazerProbability = gameConfig.item.lazerMaxDropProbability;
                }

                if (UnityEngine.Random.Range(1, 100) <= (int)(tempLazerProbability * 100))
                {
                    ++lazerItemCount;
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Razer, new Vector3(transform.position.x, transform.position.y, 0), true);
                    gameGlobal.blockManager.m_isDropItem = false;
                    AppTools.waitThenCallback(gameGlobal.blockManager, gameConfig.timeDur.wait3Sec, () =>
                    {
                        gameGlobal.blockManager.m_isDropItem = true;
                    });
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Stage 0 or below returns basicHP. Otherwise HP is (stage + 1 + FinalStage *
    /// BestLoofCount)^4.05 + 100. For stage 1 with no loops that is 2^4.05 + 100, about 116.6.
    /// Stages that are multiples of StageBossUnit are then multiplied by bossBigMuliy.
    /// </summary>
    public static float ResizeBlockHp(int _stage)
    {
        // HP formula.
        float tempHp = gameConfig.block.basicHP;

        if (_stage <= 0)
        {
            return tempHp;
        }

        tempHp = Mathf.Pow(_stage + 1 + gameConfig.stage.FinalStage * gameData.userData.BestLoofCount, 4.05f) + 100f;

        // An overflow to infinity is replaced by float.MaxValue and returned before the boss
        // multiplier is applied.
        if (tempHp == float.PositiveInfinity)
        {
            tempHp = float.MaxValue;
            return tempHp;
        }

        if (_stage % gameConfig.stage.StageBossUnit == 0)   // Boss every 5 stage ==> x times
        {
            tempHp *= gameConfig.block.bossBigMuliy;
        }

        return tempHp;
    }

    public virtual void Init()
    {
        // clear queue colliders.
        m_QueueCollider.Clear();

        // The score adds the loop offset to the stage here, while ResizeBlockHp adds the loop
        // count inside its own formula.
        m_BlockInfo.m_Score = ResizeBlockScore(m_BlockInfo.m_Type, m_BlockInfo.m_iAppearStage + gameData.userData.BestLoofCount * gameConfig.stage.FinalStage);
        m_BlockInfo.m_fMaxLife = ResizeBlockHp(m_BlockInfo.m_iAppearStage);
        this.gameObject.SetActive(true);
        m_BlockInfo.m_isLive = true;
        // Set after m_fMaxLife so the block spawns at full life for its stage.
        m_BlockInfo.m_fLife = m_BlockInfo.m_fMaxLife;
        m_BlockInfo.m_iCurSprite = 0;
        mCRTShake = null;
        m_isPhysics = true;
    }

    protected virtual void AttackedDamage()
    {
    }

    protected virtual void OnAttacked_UpdateObjectShape()
    {
    }

    /// <summary>
    /// Hits count only while the block belongs to the current stage and m_isPhysics is set; Dead
    /// clears that flag and Init sets it again.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // queue collider with 'block collider'
        if (m_BlockInfo.m_iAppearStage == gameData.userData.curStage && m_isPhysics)
        {
            if (collision.gameObject.GetComponent<Ball>() || collision.gameObject.GetComponent<Weapon>())
            {
                m_QueueCollider.Enqueue(collision);
            }
        }
    }

    private void ShakingBlockCoroutines()
    {
        // Prevents overlapping shakes. The handle is cleared when the coroutine ends, and also by
        // Dead and Init.
        if (mCRTShake == null)
        {
            mCRTShake = StartCoroutine(ShakingBlock());
        }
    }

    private IEnumerator ShakingBlock()
    {
        float _fCount = 0.0f;
        while (true)
        {
            _fCount += Time.deltaTime;

            // Ends after half of shortTime: with shortTime 0.2 the shake lasts about 0.1 s, then
            // the block snaps back to m_vOriPos.
            if (_fCount * 2 >= gameConfig.timeDur.shortTime)
            {
                this.transform.localPosition = new Vector3(m_BlockInfo.m_vOriPos.x, m_BlockInfo.m_vOriPos.y, m_BlockInfo.m_vOriPos.z);
                break;
            }

            // Random offset within a radius of delayMin, flattened to the XY plane and applied
            // around the rest position, not the current one.
            Vector3 _vMove = UnityEngine.Random.insideUnitSphere * gameConfig.timeDur.delayMin;
            _vMove.z = 0;
            this.transform.localPosition = new Vector3(_vMove.x + m_BlockInfo.m_vOriPos.x, _vMove.y + m_BlockInfo.m_vOriPos.y, _vMove.z + m_BlockInfo.m_vOriPos.z);

            yield return new WaitForEndOfFrame();
        }

        mCRTShake = null;
    }

    /// <summary>
    /// Deactivating the GameObject halts its coroutines, so the shake handle is nulled here rather
    /// than by ShakingBlock.
    /// </summary>
    private void Dead()
    {
        // Return to origin pos.
        this.transform.localPosition = new Vector3(m_BlockInfo.m_vOriPos.x, m_BlockInfo.m_vOriPos.y, m_BlockInfo.m_vOriPos.z);

        // Clear Collider
        m_QueueCollider.Clear();

        // Init.
        mCRTShake = null;
        m_isPhysics = false;

        this.gameObject.SetActive(false);
    }
}
