/*
 * Controls the player's horizontal bar: it follows touch drags, snaps back inside the stage edges
 * on release, and resizes itself from stage progress and bar level. Start builds the shared
 * PlayerInfo, subscribes to game-flow events and then calls Dead, so the bar stays inactive and
 * touch-deaf until preStagePlay runs Init and reactivates it. The first touch after the intro
 * starts the stage, and only then do move, end and stationary touches act. Each move replaces the
 * running move tween, tracked by its id. Items touched by the bar go into the inventory, and
 * colliders queued on the shared queue are turned into particle effects every frame until the
 * queue is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using DG.Tweening;

public class Player_Bar : MonoBehaviour
{
    /// <summary>
    /// Shared with other code: its direction is horizontal and of unit or zero length, and its
    /// width and height are the box collider's size times the applied or target scale.
    /// </summary>
    public PlayerInfo m_PlayerInfo;
    /// <summary>
    /// Id of the running LeanTween move, or 0 when none is in flight; CheckTweeningCancel and
    /// FinishMoveCallBack keep this invariant.
    /// </summary>
    int m_iTweenMoveId;
    BoxCollider2D m_BXC2D;
    SpriteRenderer m_SRD;
    InvenTory m_INVEN;
    UIInvenTory m_UIInven;

    /// <summary>
    /// Created in Start; Update drains it through Ac_AccellColli whenever it is not empty.
    /// </summary>
    Queue<Collider2D> m_QueueAccelCollider;

    /// <summary>
    /// Gates Touch_Move, Touch_End and Touch_Stationary; Touch_Begin sets it and Init and Start
    /// clear it.
    /// </summary>
    public bool m_isFirstTouch;
    /// <summary>
    /// Stays true for veryShortTime after a drag faster than accelSpeed, then a delayed callback
    /// clears it.
    /// </summary>
    public bool m_isAcell;
    /// <summary>
    /// Speed measured from the distance to the drag goal rather than the distance actually moved.
    /// </summary>
    public float m_fSpeed;

    /// <summary>
    /// Run by Update every frame the queue is non-empty; registerGameFlowDelegator adds the handler
    /// that drains the queue.
    /// </summary>
    public System.Action Ac_AccellColli;
    /// <summary>
    /// Passed to the fade-in tween in Init, so it fires once the bar is fully opaque again.
    /// </summary>
    public System.Action Ac_InitEndThanFuc;



    public InvenTory GInven { get { return m_INVEN; } }
    /// <summary>
    /// Exposes the same queue instance that Update drains, not a copy.
    /// </summary>
    public Queue<Collider2D> GQueueAccelCollider { get { return m_QueueAccelCollider; } }

    /// <summary>
    /// The cast throws if gameUI is some other UI type; the wiring lets the stage UI inventory show
    /// this bar's in-game inventory.
    /// </summary>
    void Awake()
    {
        gameGlobal.player = this;
        m_BXC2D = GetComponent<BoxCollider2D>();
        m_SRD = GetComponentInChildren<SpriteRenderer>();
        m_INVEN = GetComponentInChildren<InvenTory>();

        m_UIInven = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).stageUi.GetComponentInChildren<UIInvenTory>();
        m_UIInven.m_InGameInven = m_INVEN;
    }

    /// <summary>
    /// Start runs before Dead here, so the queue and PlayerInfo exist by the time Dead clears the
    /// queue.
    /// </summary>
    void Start()
    {
        registerGameFlowDelegator();

        m_PlayerInfo = new PlayerInfo();
        m_QueueAccelCollider = new Queue<Collider2D>();

        m_PlayerInfo.m_vDir = Vector3.one;
        // World-space collider size: the BoxCollider2D size times the local scale, kept in step by
        // SetScale and SetScaleTween.
        m_PlayerInfo.m_fCollWidth = m_BXC2D.size.x * transform.localScale.x;
        m_PlayerInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;
        m_iTweenMoveId = 0;
        m_isFirstTouch = false;

        // Leaves the bar hidden and disabled; OnDisable then drops the touch handlers until Init
        // reactivates the object.
        Dead();
    }

    /// <summary>
    /// Touch handlers follow the active state, so a dead bar ignores all input.
    /// </summary>
    void OnEnable()
    {
        registerKeyMgDelegator(true);
    }

    void OnDisable()
    {
        registerKeyMgDelegator(false);
    }




    /// <summary>
    /// These subscriptions are not tied to OnEnable or OnDisable, so they still fire while the bar
    /// is inactive, which is how preStagePlay can bring it back through Init.
    /// </summary>
    void registerGameFlowDelegator()
    {
        gameFlow.preStagePlay += Init;
        gameFlow.onPlayerDead += Dead;
        gameFlow.goToShop += () => { m_INVEN.ResetInven(); };
        // Tweens to the new size over StageSwitchTime, whereas Init applies the same computed size
        // at once.
        gameFlow.nextStage += () =>
        {
            Vector2 i_ResizeScale = ResizeNextStageScale();
            SetScaleTween(new Vector3(i_ResizeScale.x, i_ResizeScale.y, transform.localScale.z), gameConfig.stage.StageSwitchTime);
        };
        Ac_AccellColli += () => { Create_FxPlayerBarTouch(this, m_QueueAccelCollider); };
    }

    /// <summary>
    /// Passing true adds the four touch handlers and false removes the same method groups, so
    /// paired calls leave no duplicates.
    /// </summary>
    void registerKeyMgDelegator(bool _registerOn)
    {
        if (_registerOn)
        {
            gameGlobal.keyManager.touchBegin += this.Touch_Begin;
            gameGlobal.keyManager.touchMove += this.Touch_Move;
            gameGlobal.keyManager.touchEnd += this.Touch_End;
            gameGlobal.keyManager.touchStationary += this.Touch_Stationary;
        }
        else
        {
            gameGlobal.keyManager.touchBegin -= this.Touch_Begin;
            gameGlobal.keyManager.touchMove -= this.Touch_Move;
            gameGlobal.keyManager.touchEnd -= this.Touch_End;
            gameGlobal.keyManager.touchStationary -= this.Touch_Stationary;
        }
    }

    /// <summary>
    /// Activation comes first so the tweens and the re-enabled touch handlers work on a live
    /// object.
    /// </summary>
    void Init() //start
    {
        gameObject.SetActive(true);
        m_QueueAccelCollider.Clear();
        Vector2 i_ResizeScale = ResizeNextStageScale();
        // Applies the progress-based size instantly, which also refreshes the collider width and
        // height in PlayerInfo.
        SetScale(new Vector3(i_ResizeScale.x, i_ResizeScale.y, transform.localScale.z));
        transform.position = new Vector3(gameConfig.player.InitPlayerPosition.x, gameConfig.player.InitPlayerPosition.y, gameConfig.player.InitPlayerPosition.z);
        m_isFirstTouch = false;

        GameSound.inst.playMusicInGame(false);
        GameSound.inst.changeMusicToLowPass(false);

        // Dead set alpha to 0, so this fades from transparent up to opaque over timeDur.basic.
        LeanTween.alpha(gameObject, 1f, gameConfig.timeDur.basic).setOnComplete(Ac_InitEndThanFuc);
        // Grows only the sprite's width from zero to a fixed width over wait1Sec with an
        // overshooting ease, keeping its current height.
        LeanTween.value(gameObject, new Vector2(0f, m_SRD.size.y), new Vector2(6.55f, m_SRD.size.y), gameConfig.timeDur.wait1Sec).setOnUpdate((Vector2 val) => { m_SRD.size = val; }).setEase(LeanTweenType.easeOutBack); ;
    }

    /// <summary>
    /// Runs the queue-draining handler only when something has been queued, so idle frames do no
    /// work.
    /// </summary>
    void Update()
    {
        if (m_QueueAccelCollider.Count != 0)
        {
            Ac_AccellColli();
        }
    }

    /// <summary>
    /// Alpha is zeroed instantly so the next Init fade starts from transparent; deactivation also
    /// unregisters the touch handlers.
    /// </summary>
    void Dead()
    {
        m_QueueAccelCollider.Clear();
        LeanTween.alpha(gameObject, 0f, 0f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each touch cancels any move or snap-back tween; only the first touch after the intro has
    /// ended starts the stage.
    /// </summary>
    void Touch_Begin()
    {
        CheckTweeningCancel();
        if (!m_isFirstTouch && ((B2_30Mod_Main)gameGlobal.gameMod).m_isIntroEnd)
        {
            m_isFirstTouch = true;
            gameFlow.stagePlay();
        }
    }

    /// <summary>
    /// Maps the touch to a world x on a reference-width screen centred on zero, then tweens the bar
    /// there.
    /// </summary>
    void Touch_Move()
    {
        if (m_isFirstTouch == false) return;

        CheckTweeningCancel();

        float i_WorldTouchPos_X;
        Vector2 touchPos = gameGlobal.keyManager.m_TouchInfo.curTouch.position;
        // Example: touch x 810 on a 1080-wide screen with a reference width of 720 gives 0.75 *
        // 720 = 540; subtracting 360 gives 180, and 100 pixels per unit gives a goal of 1.8.
        i_WorldTouchPos_X = (touchPos.x / (float)Screen.width) * gameConfig.gen.resoulutionWidth;
        Vector3 i_GoalPlayerPos =
            new Vector3((i_WorldTouchPos_X - (gameConfig.gen.resoulutionWidth * 0.5f)) / gameConfig.gen.pixelsPerUnit, 0f, 0f);

        // Storing the id lets the next touch cancel this tween; the completion callback resets it
        // to 0.
        m_iTweenMoveId = LeanTween.moveX(gameObject, i_GoalPlayerPos.x, gameConfig.timeDur.delayMin)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => { FinishMoveCallBack(); })
            .id;
        SetDir(i_GoalPlayerPos);
        // Uses the gap to the goal, not the frame's actual movement, so one far jump reads as a
        // high speed.
        float i_DeltaspeedX = Mathf.Abs(i_GoalPlayerPos.x - transform.position.x);
        m_fSpeed = i_DeltaspeedX / Time.deltaTime;
        // Checking m_isAcell first keeps more reset callbacks from being scheduled while one is
        // pending.
        if (m_isAcell == false && m_fSpeed > gameConfig.player.accelSpeed)
        {
            m_isAcell = true;
            AppTools.waitThenCallback(this, gameConfig.timeDur.veryShortTime, () => { m_isAcell = false; });
        }
    }

    /// <summary>
    /// On release, if the collider sticks out past either stage edge, the bar is tweened back by
    /// exactly the overhang; otherwise its direction is zeroed.
    /// </summary>
    void Touch_End()
    {
        if (m_isFirstTouch == false) return;
        if (transform.position.x + m_PlayerInfo.m_fCollWidth * 0.5f > gameConfig.stage.maxStagePosx)
        {
            // Example: x 3, collider width 2, max 3.5: the right edge is 4, so the overhang is 0.5
            // and the bar eases back to 2.5.
            float i_DeltaX = (transform.position.x + (m_PlayerInfo.m_fCollWidth * 0.5f) - gameConfig.stage.maxStagePosx);
            m_iTweenMoveId = LeanTween.moveX(gameObject, transform.position.x - i_DeltaX, gameConfig.timeDur.shortTime)
                .setEase(LeanTweenType.easeOutBack)
                .setOnComplete(() => { SetDir(transform.position); })
                .id;
            SetDir(new Vector3(i_DeltaX, 0, 0));
        }
        else if (transform.position.x - m_PlayerInfo.m_fCollWidth * 0.5f < gameConfig.stage.minStagePosx)
        {
            // Mirror of the right-edge case: the overhang is how far the left edge lies below
            // minStagePosx, and the bar moves right by that much.
            float i_DeltaX = gameConfig.stage.minStagePosx - (transform.position.x - m_PlayerInfo.m_fCollWidth * 0.5f);
            m_iTweenMoveId = LeanTween.moveX(gameObject, transform.position.x + i_DeltaX, gameConfig.timeDur.shortTime)
                .setEase(LeanTweenType.easeOutBack)
                .setOnComplete(() => { SetDir(transform.position); })
                .id;
            SetDir(new Vector3(i_DeltaX, 0, 0));
        }
        else
        {
            // A goal equal to the current position gives a zero vector, which Normalize leaves at
            // zero, so the bar reads as not moving.
            SetDir(transform.position);
        }
    }

    /// <summary>
    /// Holding a finger still zeroes the direction the same way.
    /// </summary>
    void Touch_Stationary()
    {
        if (m_isFirstTouch == false) return;
        SetDir(transform.position);
    }

    /// <summary>
    /// Direction from the current position to a goal, flattened to x and normalised, so the result
    /// is either a unit vector along x or zero.
    /// </summary>
    public void SetDir(Vector3 _goalPos)
    {
        m_PlayerInfo.m_vDir = (_goalPos - transform.position);
        m_PlayerInfo.m_vDir.y = 0f;
        m_PlayerInfo.m_vDir.Normalize();
    }

    /// <summary>
    /// Applies the scale at once and recomputes the world collider size from it.
    /// </summary>
    public void SetScale(Vector3 _vScale)
    {
        transform.localScale = _vScale;
        m_PlayerInfo.m_fCollWidth = m_BXC2D.size.x * transform.localScale.x;
        m_PlayerInfo.m_fCollHeight = m_BXC2D.size.y * transform.localScale.y;
    }

    /// <summary>
    /// Collider size is set to the target at once while the visible scale is still tweening, so
    /// PlayerInfo runs ahead of the transform until the tween ends.
    /// </summary>
    public void SetScaleTween(Vector3 _vScale, float _fTime)
    {
        LeanTween.scaleX(gameObject, _vScale.x, _fTime);
        LeanTween.scaleY(gameObject, _vScale.y, _fTime);
        m_PlayerInfo.m_fCollWidth = m_BXC2D.size.x * _vScale.x;
        m_PlayerInfo.m_fCollHeight = m_BXC2D.size.y * _vScale.y;
    }

    /// <summary>
    /// An id of 0 means no move tween is running, so nothing is cancelled.
    /// </summary>
    void CheckTweeningCancel()
    {
        if (m_iTweenMoveId != 0)
        {
            LeanTween.cancel(m_iTweenMoveId);
            m_iTweenMoveId = 0;
        }
    }

    /// <summary>
    /// Called when a move tween finishes on its own, so a later cancel does not target a finished
    /// id.
    /// </summary>
    void FinishMoveCallBack()
    {
        m_iTweenMoveId = 0;
    }

    /// <summary>
    /// Only objects with an Item component count; the item goes into the inventory, is removed and
    /// the eatItem event fires.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Item>())
        {
            // The queue exists only after Start, so items touched before then are ignored.
            if (m_QueueAccelCollider != null)
            {
                m_INVEN.PushInven(collision.gameObject.GetComponent<Item>());
                collision.gameObject.GetComponent<Item>().Extinction();
                gameFlow.eatItem();
            }
        }
    }

    /// <summary>
    /// Movement direction and world-space collider size shared between the bar and code that reads
    /// m_PlayerInfo.
    /// </summary>
    public class PlayerInfo
    {
        public Vector3 m_vDir;
        public float m_fCollHeight;
        public float m_fCollWidth;
    }

    /// <summary>
    /// Drains the queue completely in one call; colliders whose y is below the bar's are removed
    /// without any effect.
    /// </summary>
    public static void Create_FxPlayerBarTouch(Player_Bar _playerBar, Queue<Collider2D> _QueueCollisions)
    {
        while (_QueueCollisions.Count != 0)
        {
            Vector2 fx_ParticlePos= new Vector2(0f,0f);
            Collider2D collision = _QueueCollisions.Dequeue();
            // At or above the bar: a touch particle spawns at the collider's x and one full
            // collider height above the bar's y.
            if (collision.transform.position.y >= _playerBar.transform.position.y)
            {
                // The offset sums to the collider's own x; colliders right of or level with the
                // bar centre get a particle turned 180 degrees about y, those on the left get one
                // unrotated.
                if (collision.transform.position.x >= _playerBar.transform.position.x)
                {
                    fx_ParticlePos = new Vector2(
                    _playerBar.transform.position.x + (collision.transform.position.x -
                    _playerBar.transform.position.x), _playerBar.transform.position.y +
                    _playerBar.m_PlayerInfo.m_fCollHeight);
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[(int)GameRes.fx.BarTouched], new Vector3(
                    fx_ParticlePos.x, fx_ParticlePos.y, 0), Quaternion.Euler(new Vector3(0f, 180f, 0f)), true);
                }
                else
                {
                    fx_ParticlePos = new Vector2(
                    _playerBar.transform.position.x - (_playerBar.transform.position.x
                    - collision.transform.position.x), _playerBar.transform.position.y +
                    _playerBar.m_PlayerInfo.m_fCollHeight);
                    gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[(int)GameRes.fx.BarTouched], new Vector3(
                    fx_ParticlePos.x, fx_ParticlePos.y, 0), Quaternion.Euler(new Vector3(0f, 0, 0f)), true);
                }
            }
        }
    }

    /// <summary>
    /// Chooses one of 21 scale steps by how far the bar level exceeds a progress value; both axes
    /// use the same progress formula, so they always pick the same index.
    /// </summary>
    public static Vector2 ResizeNextStageScale()
    {
        float xResizeScale = 0f;
        float[] xResizeScaleData =
            new float[]{1.5f,1.34f,1.16f,1.05f,1f,0.916f,0.9f,0.88f,0.87f,0.83f,0.67f,0.62f,0.58f,0.55f,0.5f,0.44f,0.41f,0.38f,0.368f,0.35f,0.3f }; //21
        // Progress counts the current stage plus BestLoofCount full runs of FinalStage stages,
        // times 2.7.
        float xRatio = (gameData.userData.curStage + (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage )) * 2.7f;
        // Thresholds fall by 3 from progress + 36 down to progress - 21, and the first that
        // barScaleLevel reaches wins. Example: progress 27 and level 40 fail at 27 + 15 = 42 but
        // pass at 27 + 12 = 39, giving index 8, so x is 0.87 and y is 0.57.
        if (xRatio + 36f <= gameData.playerLeveldt.barScaleLevel) //1~lv
        {
            xResizeScale = xResizeScaleData[0];
        }
        else if (xRatio + 33f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[1];
        }
        else if (xRatio + 30f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[2];
        }
        else if (xRatio + 27f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[3];
        }
        else if (xRatio + 24f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[4];
        }
        else if (xRatio + 21f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[5];
        }
        else if (xRatio + 18f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[6];
        }
        else if (xRatio + 15f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[7];
        }
        else if (xRatio + 12f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[8];
        }
        else if (xRatio + 9f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[9];
        }
        else if (xRatio + 6f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[10];
        }
        else if (xRatio + 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[11];
        }
        else if (xRatio <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[12];
        }
        else if (xRatio - 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[13];
        }
        else if (xRatio - 6f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[14];
        }
        else if (xRatio - 9f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[15];
        }
        else if (xRatio - 12f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[16];
        }
        else if (xRatio - 15f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[17];
        }
        else if (xRatio - 18f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[18];
        }
        else if (xRatio - 21f <= gameData.playerLeveldt.barScaleLevel)
        {
            xResizeScale = xResizeScaleData[19];
        }
        else //40lv
        {
            // Reached when the level is more than 21 below progress, giving the smallest width in
            // the table.
            xResizeScale = xResizeScaleData[20];
        }
        float yResizeScale = 0f;
        // Height table matched index for index to the width table.
        float[] yResizeScaleData =
            new float[] { 1f, 0.89f, 0.78f, 0.7f, 0.67f, 0.61f, 0.6f, 0.58f, 0.57f, 0.55f,0.44f,0.41f,0.38f,0.36f,0.33f, 0.29f,0.27f, 0.25f,0.24f,0.23f,0.20f }; //21
        float yRatio = (gameData.userData.curStage + (gameData.userData.BestLoofCount * gameConfig.stage.FinalStage)) * 2.7f;
        if (yRatio + 36f <= gameData.playerLeveldt.barScaleLevel) //1~lv
        {
            yResizeScale = yResizeScaleData[0];
        }
        else if (yRatio + 33f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[1];
        }
        else if (yRatio + 30f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[2];
        }
        else if (yRatio + 27f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[3];
        }
        else if (yRatio + 24f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[4];
        }
        else if (yRatio + 21f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[5];
        }
        else if (yRatio + 18f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[6];
        }
        else if (yRatio + 15f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[7];
        }
        else if (yRatio + 12f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[8];
        }
        else if (yRatio + 9f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[9];
        }
        else if (yRatio + 6f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[10];
        }
        else if (yRatio + 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[11];
        }
        else if (yRatio <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[12];
        }
        else if (yRatio - 3f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[13];
        }
        else if (yRatio - 6f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[14];
        }
        else if (yRatio - 9f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[15];
        }
        else if (yRatio - 12f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[16];
        }
        else if (yRatio - 15f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[17];
        }
        else if (yRatio - 18f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[18];
        }
        else if (yRatio - 21f <= gameData.playerLeveldt.barScaleLevel)
        {
            yResizeScale = yResizeScaleData[19];
        }
        else //40lv
        {
            yResizeScale = yResizeScaleData[20];
        }
        // The z scale is not part of the result; callers keep the transform's current z.
        return new Vector2(xResizeScale, yResizeScale);
    }
}
