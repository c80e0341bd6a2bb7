/*
 * Registers live balls by type (Main in list 0, Sub in list 1), drives them every frame and spawns
 * sub balls. Awake publishes this manager as gameGlobal.ballManager, then deactivates its own
 * GameObject. Start and Update run only after something re-enables it. Sub balls are created on
 * stagePlay and after boss stages, and are limited by subBallCountMax. Update applies velocity,
 * runs boundary and collision handling, kills balls that fall below the bottom boundary, and
 * handles bounces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallsManager : MonoBehaviour
{
    // inst
    private List<List<Ball>> m_Balls;                           // Ball trun is Main_Ball[0], sub_Ball[1~]
    public List<List<Ball>> GBalls { get { return m_Balls; } }

    // Sub Ball Count
    public int m_iSubBallCount;

    void Awake()
    {
        gameGlobal.ballManager = this;

        // One list per BallType value below End, indexed by the enum's integer value.
        m_Balls = new List<List<Ball>>(2);
        for (int i = 0; i < 2; ++i)
        {
            m_Balls.Add(new List<Ball>());
        }

        this.gameObject.SetActive(false);
    }

    void Start()
    {
        // add create ball.
        gameFlow.stagePlay += CreateBallByLevel;
        gameFlow.nextStage += () =>
        {
            // Fires when the new stage follows a boss stage: with StageBossUnit 5, at stages 1, 6,
            // 11 and so on, and only while the game is playing.
            if ((((gameData.userData.curStage) - 1) % gameConfig.stage.StageBossUnit) == 0
                && (gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying)
            {
                CreateBallByLevel();
            }
        };

        // add subball count init. heere
        gameFlow.goToShop += () =>
        {
            // Zeroes the sub-ball count when the shop opens.
            m_iSubBallCount = 0;
        };
    }

    // Ball balls manager
    public void PushBall(Ball.BallType _Type, Ball _Ball)
    {
        if (_Ball != null)
        {
            m_Balls[(int)_Type].Add(_Ball);
        }
    }

    public void PopBall(Ball.BallType _Type, Ball _Ball)
    {
        if (_Ball != null)
        {
            m_Balls[((int)_Type)].Remove(_Ball);
        }
    }

    [Header("BoundaryColliDegree")]
    public bool isBoundaryColliDegreeLimit = false;
    [Range(0.0f, 1.0f)]
    public float fLimitDegree = 0.0f;
    [Range(0.0f, 1.0f)]
    public float fConvertRanMinDegree = 0.0f;
    [Range(0.0f, 1.0f)]
    public float fConvertRanMaxDegree;


    /// <summary>
    /// Creates ballCountLevel sub balls but never exceeds subBallCountMax. With a max of 10, 8
    /// existing balls and level 5, only 2 are created and the count becomes 10. At the max, nothing
    /// is created.
    /// </summary>
    public void CreateBallByLevel()
    {
        int _iBallCount = gameData.playerLeveldt.ballCountLevel;

        if (m_iSubBallCount < gameConfig.ball.subBallCountMax)
        {
            if ((m_iSubBallCount + _iBallCount) > gameConfig.ball.subBallCountMax)
            {
                _iBallCount = gameConfig.ball.subBallCountMax - m_iSubBallCount;
                m_iSubBallCount = gameConfig.ball.subBallCountMax;
            }
            else
            {
                m_iSubBallCount += _iBallCount;
            }
            CreateSubBall(_iBallCount);
        }
    }

    private void CreateSubBall(int _iCount)
    {
        // Spreads launch directions: X starts at -1 and steps by 2/count with Y fixed at 1, so 4
        // balls get X values -1, -0.5, 0 and 0.5.
        float tempDirX = -1f;
        for (int i = 0; i < _iCount; ++i)
        {
            GameObject _Ball = gameGlobal.objectPool.getObject(gameGlobal.gameRes.PL_SBall, Vector3.one, true);
            _Ball.GetComponent<SubBall>().StartShootBall(new Vector2(tempDirX, 1.0f));
            tempDirX += 2.0f / _iCount;
        }
    }

    void Update()
    {
        for (int iOne = 0; iOne < m_Balls.Count; ++iOne)
        {
            for (int iTwo = 0; iTwo < m_Balls[iOne].Count; ++iTwo)
            {
                if (m_Balls[iOne][iTwo].GSBallInfo.m_isLive)
                {
                    // Velocity is pushed to the rigidbody only after the player's first touch.
                    if (gameGlobal.player.m_isFirstTouch)
                    {
                        m_Balls[iOne][iTwo].GSBallPhy.ApplyRigid();
                    }

                    BallFuntionTools.BallCollisionFuntion.BoundaryBoxColliCheck(m_Balls[iOne][iTwo].gameObject);
                    // Collision handlers run only when the physics trigger queued something this
                    // frame.
                    if (m_Balls[iOne][iTwo].GSBallPhy.GQueueCollider.Count != 0)
                    {
                        m_Balls[iOne][iTwo].Ac_Colli();
                    }


                    // Dies once the top of the ball, its centre plus radius, is below the bottom
                    // boundary.
                    if (m_Balls[iOne][iTwo].transform.position.y + m_Balls[iOne][iTwo].GSBallPhy.GPhyInfo.m_fCollRadius < BallFuntionTools.BoundaryBox.m_fBoundary_Bottom)
                    {
                        m_Balls[iOne][iTwo].Dead();
                        // Losing the main ball plays the drop sound, switches the music to
                        // low-pass, and during play calls deadAndMainballShoot after
                        // zeroDotOneTime.
                        if (iOne == 0)
                        {
                            GameSound.inst.BlockDrop();
                            GameSound.inst.changeMusicToLowPass(true);

                            if ((gameGlobal.gameMod as B2_30Mod_Main).m_isPlaying)
                            {
                                AppTools.waitThenCallback(this, gameConfig.timeDur.zeroDotOneTime, () =>
                                {
                                    gameFlow.deadAndMainballShoot(); // iOne == 0 dead call
                                });
                            }
                        }

                        if (iOne == 1)      // sub Balls
                        {
                            // Frees a slot so CreateBallByLevel can spawn another sub ball.
                            --m_iSubBallCount;
                        }
                    }

                    if (m_Balls[iOne][iTwo].GSBallPhy.GPhyInfo.m_isBounce)
                    {
                        BallFuntionTools.BallCollisionFuntion.FlagBounceCollision(m_Balls[iOne][iTwo].gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that trails an acceleration effect behind a ball. It does nothing unless the
    /// ball's boost coroutine is running. Colour, offset and scale depend on the ball's tag; any
    /// other tag keeps offset 0 and scale 1. Each frame it places the effect radius * offset behind
    /// the ball along its direction.
    /// </summary>
    public static IEnumerator Create_FxAcell(Ball _ball)
    {
        GameObject _go = null;
        float _fMutablePos = 0;
        float _fMutableScale = 1;

        if (_ball.GSBallPhy.GCRTAccell != null)
        {
            _go = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[(int)GameRes.fx.BallAcell], Vector3.zero, true);

            switch (_ball.tag)
            {
                case "Main_Ball":
                    _go.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, _go.GetComponent<SpriteRenderer>().color.a);
                    _fMutablePos = 0.8f;
                    _fMutableScale = 1f;
                    break;
                case "Sub_Ball":
                    _go.GetComponent<SpriteRenderer>().color = new Color(0, 0.7921569f, 1, _go.GetComponent<SpriteRenderer>().color.a);
                    _fMutablePos = 1.6f;
                    _fMutableScale = 0.7f;
                    break;
            }

            while (true)
            {
                if (_ball.GSBallPhy.GCRTAccell != null && _ball.gameObject.activeSelf)
                {
                    Vector2 _vPos = new Vector2(_ball.transform.position.x, _ball.transform.position.y) - (_ball.GSBallPhy.GPhyInfo.m_vDir) * _ball.GSBallPhy.GPhyInfo.m_fCollRadius * _fMutablePos;
                    _go.transform.position = new Vector3(_vPos.x, _vPos.y, 0.0f);
                    _go.transform.localScale = _ball.transform.localScale * _fMutableScale;

                    // Rotate adds to the current rotation, so turning by the signed angle between
                    // the effect's up vector and the ball's direction lines them up.
                    float angle = Vector2.SignedAngle(_go.transform.up, _ball.GSBallPhy.GPhyInfo.m_vDir);
                    _go.transform.Rotate(new Vector3(0, 0, angle));
                }
                else
                {
                    // Returns the effect to the pool once the boost ends or the ball is
                    // deactivated.
                    gameGlobal.objectPool.deactiveObject(_go);
                    _go = null;
                    break;
                }
                yield return null;
            }
        }

        // Cleared on every exit, including when no boost was running, so callers can start the
        // effect again.
        _ball.GSCRTAccellFX = null;
        yield break;
    }
}
