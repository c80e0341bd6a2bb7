/*
 * Groups static ball helpers: stage-based scale, speed and damage values, plus collision
 * responses. Wall and block hits work in two steps on the ball's Ball_physics flags. First,
 * BoundaryBoxColliCheck, and BlockColliCheck through ColliHandling's drained queue of colliders,
 * OR side flags into GSColliFlag. Then FlagBounceCollision flips the direction components those
 * flags call for and clears them, so it must run after the checks for their flags to act. Boss and
 * player hits set a new direction at once instead of using flags. The walls come from BoundaryBox,
 * whose values are copied from gameConfig.stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallFuntionTools
{
    public static class BallResizeData
    {
        /// <summary>
        /// 碰撞大小*關卡大小
        /// </summary>
        /// <returns></returns>
        public static float ResizeNextStageScale()
        {
            float _scaleRule = 0f;

            float[] _rulesArray = new float[11] { 3.0f, 2.712f, 2.425f, 1.85f, 1.4f, 0.988f, 0.804f, 0.678f, 0.563f, 0.50f, 0.359f };

            // Example: curStage 4 with BestLoofCount 0 gives a _stageUnit of 10.
            float _stageUnit = (gameData.userData.curStage + gameData.userData.BestLoofCount * gameConfig.stage.FinalStage) * 2.5f;

            // The thresholds compare ballDmgLevel + 1 with _stageUnit plus 36, 30, 24, 18, 12, 6
            // and 0, then minus 3, 6 and 9; the first one passed picks the factor. A level far
            // ahead of the stage gets 3.0, and one at or below _stageUnit - 9 gets 0.359. With
            // _stageUnit 10 and ballDmgLevel 20, 21 first passes 10 + 6, which picks 0.988.
            if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit + 6f * 6f)//36
            {
                _scaleRule = _rulesArray[0];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit + 6f * 5f)
            {
                _scaleRule = _rulesArray[1];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit + 6f * 4f)
            {
                _scaleRule = _rulesArray[2];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit + 6f * 3f)
            {
                _scaleRule = _rulesArray[3];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit + 6f * 2f)
            {
                _scaleRule = _rulesArray[4];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit + 6f * 1f)
            {
                _scaleRule = _rulesArray[5];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit)
            {
                _scaleRule = _rulesArray[6];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit - 3f * 1f)
            {
                _scaleRule = _rulesArray[7];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit - 3f * 2f)
            {
                _scaleRule = _rulesArray[8];
            }
            else if (gameData.playerLeveldt.ballDmgLevel + 1 > _stageUnit - 3f * 3f)
            {
                _scaleRule = _rulesArray[9];
            }else
            {
                _scaleRule = _rulesArray[10];
            }

            Vector3 _v3 = gameConfig.ball.standardScale * _scaleRule;
            _v3 = new Vector3(_v3.x, (gameConfig.ball.standardScale * _scaleRule).y, (gameConfig.ball.standardScale * _scaleRule).z);

            // Only the chosen factor leaves this method; no scale is written to any object here.
            return _scaleRule;
        }

        /// <summary>
        /// 音效、逆時鐘旋轉速度、速度調整
        /// </summary>
        /// <param name="_object"></param>
        /// <param name="Stage_ballScale"></param>
        public static void ResizeNextStageEtc(GameObject _object, float Stage_ballScale)
        {
            // The frame rate below runs from 26 at t = 0 down to 15 at t = 1 and is truncated
            // toward zero by the int cast. A scale of 0.359 gives t ≈ -0.16 and 27 frames.
            int ballAniRefreshSpeed = 0; //sound 回合加速
            float _rotateSpeed = 0f;
            float _moveSpeed = 0f;
            float _acceSpeed = 0f;
            float _dirAngle = 0f;

            // Only the first and last entries, 3.0 and 0.725, are read. Each value below is a
            // straight line in t = (Stage_ballScale - 0.725) / 2.275, which is 0 at 0.725 and 1 at
            // 3.0. Scales below 0.725 give a negative t and extend the lines.
            float[] _rulesArray = new float[11] { 3.0f, 2.75f, 2.5f, 2f, 1.5f, 1.25f, 1.1f, 1.0f, 0.9f, 0.825f, 0.725f };

            //回合加速
            ballAniRefreshSpeed = (int)((-11.00f) * (Stage_ballScale - _rulesArray[10]) / (_rulesArray[0] - _rulesArray[10]) + 26);
            Mibenia2DSpriteAnimation _kan = _object.GetComponentInChildren<Mibenia2DSpriteAnimation>();

            // The sprite animation is optional; without it, only the physics values below change.
            if (_kan != null)
            {
                _kan.framesPerSecond = ballAniRefreshSpeed;
            }

            Ball _bScript = _object.GetComponent<Ball>();
            //逆時鐘旋轉角速度
            _rotateSpeed = (230.000f) * (Stage_ballScale - _rulesArray[10]) / (_rulesArray[0] - _rulesArray[10]) + 370;
            // Angular speed runs from 370 at t = 0 to 600 at t = 1.
            _bScript.GSBallPhy.SetAngularSpeed(_rotateSpeed);

            //直線移動速度
            _moveSpeed = (3) * (Stage_ballScale - _rulesArray[10]) / (_rulesArray[0] - _rulesArray[10]) + 7;
            // Move speed runs from 7 at t = 0 to 10 at t = 1.
            _bScript.GSBallPhy.SetMoveSpeed(_moveSpeed);
            _bScript.GSBallPhy.m_fDebug_OriMoveSpeed = _moveSpeed;

            //反彈速度
            _acceSpeed = (-2) * (Stage_ballScale - _rulesArray[10]) / (_rulesArray[0] - _rulesArray[10]) + 2;
            // Acceleration runs from 2 at t = 0 down to 0 at t = 1, so the largest ball gets none.
            _bScript.GSBallPhy.SetAccell(_acceSpeed);
            _bScript.GSBallPhy.m_fDebug_OriAccelSpeed = _acceSpeed;

            _dirAngle = (-80.0F) * (Stage_ballScale - _rulesArray[10]) / (_rulesArray[0] - _rulesArray[10]) + 280;
            // Angle rate runs from 280 down to 200. At scale 3.0 the five values are 15, 600, 10,
            // 0 and 200.
            _bScript.GSBallPhy.GPhyInfo.m_fAcAngularRate = _dirAngle;
        }

        /// <summary>
        /// 球的攻擊力
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="_iLevel"></param>
        /// <returns></returns>
        public static float ResizeDamage(Ball.BallType _type, int _iLevel)
        {
            // Ball types other than Main and Sub skip the switch and return 0.
            float _fDmg = 0;
            switch (_type)
            {
                case Ball.BallType.Main:
                {
                    _fDmg = gameConfig.ball.basicMainDMG;
                    // Each level above 1 multiplies by dmgMutiPerLevel, then adds dmgPerLevel,
                    // adds dmgPerTerm times floor((i + 1) / dmgTerm), and adds 40 more while i is
                    // 11 or less, and finally rounds up. A level of 1 or less returns basicMainDMG
                    // unchanged.
                    for (int i = 1; i < _iLevel; i++)
                    {
                        float _fDmgEx = (i > 11) ? 0 : 40f;
                        _fDmg *= (gameConfig.ball.dmgMutiPerLevel);
                        _fDmg += gameConfig.ball.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.ball.dmgTerm) * gameConfig.ball.dmgPerTerm + _fDmgEx;
                        _fDmg = Mathf.Ceil(_fDmg);
                    }
                    break;
                }
                case Ball.BallType.Sub:
                {
                    // The sub ball runs the same loop from the same base, then takes half.
                    _fDmg = gameConfig.ball.basicMainDMG;
                    for (int i = 1; i < _iLevel; i++)
                    {
                        float _fDmgEx = (i > 11) ? 0 : 40f;
                        _fDmg *= (gameConfig.ball.dmgMutiPerLevel);
                        _fDmg += gameConfig.ball.dmgPerLevel + Mathf.Floor((i + 1) / gameConfig.ball.dmgTerm) * gameConfig.ball.dmgPerTerm + _fDmgEx;
                        _fDmg = Mathf.Ceil(_fDmg);
                    }
                    //ball2DMG 公式
                    _fDmg *= 0.5f;
                        break;
                }
            }
            // High levels can overflow to infinity. That is capped to float.MaxValue, after the
            // sub ball's halving.
            if (_fDmg == float.PositiveInfinity)
            {
                _fDmg = float.MaxValue;
            }
            return _fDmg;
        }
    }

    public static class BallCollisionFuntion
    {
        /// <summary>
        /// 標籤碰撞
        /// </summary>
        /// <param name="_object"></param>
        public static void FlagBounceCollision(GameObject _object)
        {
            Ball_physics _script = _object.GetComponent<Ball>().GSBallPhy;

            //Boundary
            if ((_script.GSColliFlag & Ball_physics.ColliFlag.Left) != 0)
            {
                // Left means the obstacle is on the ball's left, so x must end positive. It is
                // flipped only when not already positive, so a ball still touching while moving
                // away is not sent back. Mathf.Sign(0) is 1, so an x of 0 stays as it is.
                if (Mathf.Sign(_script.GPhyInfo.m_vDir.x) != 1.0f)
                {
                    _script.SetDir(new Vector2(-1.0f * _script.GPhyInfo.m_vDir.x, _script.GPhyInfo.m_vDir.y));
                }
            }
            else if ((_script.GSColliFlag & Ball_physics.ColliFlag.Right) != 0)
            {
                // Right is only tested when Left is absent; here x must end negative.
                if (Mathf.Sign(_script.GPhyInfo.m_vDir.x) != -1.0f)
                {
                    _script.SetDir(new Vector2(-1.0f * _script.GPhyInfo.m_vDir.x, _script.GPhyInfo.m_vDir.y));
                }
            }

            if ((_script.GSColliFlag & Ball_physics.ColliFlag.Down) != 0)
            {
                // Down means the obstacle is below, so y must end positive. Up is only used when
                // Down is absent.
                if (Mathf.Sign(_script.GPhyInfo.m_vDir.y) != 1.0f)
                {
                    _script.SetDir(new Vector2(_script.GPhyInfo.m_vDir.x, -1.0f * _script.GPhyInfo.m_vDir.y));
                }
            }
            else if ((_script.GSColliFlag & Ball_physics.ColliFlag.Up) != 0)
            {
                if (Mathf.Sign(_script.GPhyInfo.m_vDir.y) != -1.0f)
                {
                    _script.SetDir(new Vector2(_script.GPhyInfo.m_vDir.x, -1.0f * _script.GPhyInfo.m_vDir.y));
                }
            }

            // Clearing the flags consumes them, so one set of flags causes at most one flip per
            // axis.
            _script.GSColliFlag = Ball_physics.ColliFlag.None;
        }

        /// <summary>
        /// 左右boundary碰撞角度修正
        /// </summary>
        /// <param name="_object"></param>
        public static void BoundaryBoxColliCheck(GameObject _object)
        {
            Ball _script = _object.GetComponent<Ball>();
            // The wall tests add the ball's collision radius, so contact counts from the ball's
            // edge, not its centre.
            float _iDis = _script.GSBallPhy.GPhyInfo.m_fCollRadius;

            Vector2 _dir = _script.GSBallPhy.GPhyInfo.m_vDir;

            Vector3 _objectPos = _object.transform.position;
            if (_objectPos.x + _iDis >= BoundaryBox.m_fBoundary_Right)//right beyond checking
            {
                _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;

                // When the limit is on and |dir.y| is at most fLimitDegree, dir.y is replaced by a
                // random value between fConvertRanMinDegree and fConvertRanMaxDegree with the same
                // sign, and x is unchanged. Mathf.Sign(0) is 1, so a y of 0 turns positive.
                if (gameGlobal.ballManager.isBoundaryColliDegreeLimit && Mathf.Abs(_dir.y) <= gameGlobal.ballManager.fLimitDegree)
                {
                    _script.GSBallPhy.SetDir(new Vector2(_dir.x, Mathf.Sign(_dir.y) * Random.Range(gameGlobal.ballManager.fConvertRanMinDegree, gameGlobal.ballManager.fConvertRanMaxDegree)));
                }
            }
            else if (_object.transform.position.x - _iDis <= BoundaryBox.m_fBoundary_Left)//left beyond checking
            {
                _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;

                if (gameGlobal.ballManager.isBoundaryColliDegreeLimit && Mathf.Abs(_dir.y) <= gameGlobal.ballManager.fLimitDegree)
                {
                    _script.GSBallPhy.SetDir(new Vector2(_dir.x, Mathf.Sign(_dir.y) * Random.Range(gameGlobal.ballManager.fConvertRanMinDegree, gameGlobal.ballManager.fConvertRanMaxDegree)));
                }
            }

            // The top test runs apart from the side tests, so a corner can set both a side flag
            // and Up.
            if (_object.transform.position.y + _iDis >= BoundaryBox.m_fBoundary_Top)//top beyond checking
            {
                _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Up;
            }
        }

        /// <summary>
        /// 碰撞處理（Block,Player,Boss,）
        /// </summary>
        /// <param name="_object"></param>
        /// <param name="_collisions"></param>
        public static void ColliHandling(GameObject _object, Queue<Collider2D> _collisions)
        {
            // Drains the whole queue in order. Colliders with tags other than Block, Player or
            // Boss are dropped without effect. Block hits only add flags, so several blocks in one
            // pass merge into one flag set.
            while (_collisions.Count != 0)
            {
                Collider2D _temp = _collisions.Dequeue();
                switch (_temp.tag)
                {
                    case "Block":
                        {
                            BlockColliCheck(_object, _temp);
                            break;
                        }
                    case "Player":
                        {
                            PlayerBarBounceCollision(_object, _temp);
                            break;
                        }
                    case "Boss":
                        {
                            BossColliCheck(_object, _temp);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 球撞Boss
        /// </summary>
        /// <param name="_object"></param>
        /// <param name="collision"></param>
        public static void BossColliCheck(GameObject _object, Collider2D collision)
        {
            Ball _script = _object.GetComponent<Ball>();
            Boss_Block _bossScript = collision.gameObject.GetComponent<Boss_Block>();
            Vector2 _pos = _script.transform.position;

            int _minLine = 0;
            float _minDistance = float.MaxValue;

            //尋找離哪一個pos最近
            for (int i = 0; i < _bossScript.m_CollLines.Length; i++)
            {
                // Squared distance is enough for comparing, so no square root is taken. The loop
                // runs over m_CollLines.Length but indexes m_fCollPoint, so m_fCollPoint must hold
                // at least as many points.
                float _distancetoPow = Mathf.Pow(_bossScript.m_fCollPoint[i].x - _pos.x, 2) + Mathf.Pow(_bossScript.m_fCollPoint[i].y - _pos.y, 2);
                if(_distancetoPow < _minDistance)
                {
                    _minDistance = _distancetoPow;
                    _minLine = i;
                }

            }
            int _iLine = 0;

            //判斷該line Vector是否需要減少1
            Vector3 _toPos = _script.transform.position - _bossScript.transform.position;
            _toPos.z = 0;

            Vector3 _fromCpPos = new Vector3(_bossScript.m_fCollPoint[_minLine].x, _bossScript.m_fCollPoint[_minLine].y, _script.transform.position.z) - _bossScript.transform.position;
            _fromCpPos.z = 0;
            // The z of the cross of (ball - boss centre) and (nearest point - boss centre) tells
            // which side of that point the ball lies on, seen from the centre. A positive z picks
            // the line before the point, wrapping index 0 to the last line; otherwise the line at
            // the point's own index is used.
            float _cross = Vector3.Cross(_toPos.normalized, _fromCpPos.normalized).z;
            if(_cross > 0)
            {
                _iLine = _minLine-1;
                if(_iLine < 0) { _iLine = _bossScript.m_CollLines.Length - 1; }
            }
            else
            {
                _iLine = _minLine;
            }

            float _dotResults = Vector2.Dot(_script.GSBallPhy.GPhyInfo.m_vDir, _bossScript.m_CollLines[_iLine].m_vNorLine);
            // Mirror reflection d - 2(d·n)n against the chosen line's normal, which needs n to be
            // unit length. For example, d = (1, -1) with n = (0, 1) gives (1, 1).
            Vector2 _V2PlayerNewDir = _script.GSBallPhy.GPhyInfo.m_vDir - 2.0f * _dotResults * _bossScript.m_CollLines[_iLine].m_vNorLine;
            _script.GSBallPhy.SetDir(_V2PlayerNewDir);
        }

        /// <summary>
        /// 球撞Block
        /// </summary>
        /// <param name="_object"></param>
        /// <param name="collision"></param>
        public static void BlockColliCheck(GameObject _object, Collider2D collision)
        {
            Ball _script = _object.GetComponent<Ball>();

            B2_Block _bScript = collision.gameObject.GetComponent<B2_Block>();

            // When the ball's damage is at least the block's life, no flag is set, so the ball
            // keeps its course.
            if (_script.GSBallInfo.m_fDMG >= _bScript.m_BlockInfo.m_fLife)
            {
                return;
            }

            // Half extents; the tests below compare centre distances with half the block's width
            // and height, without adding the ball's radius.
            float _fCollWidth = _bScript.m_BlockInfo.m_fCollWidth * 0.5f;
            float _fCollHeight = _bScript.m_BlockInfo.m_fCollHeight * 0.5f;
            float _fXdiifDis = Mathf.Abs(_script.transform.position.x - _bScript.transform.position.x);
            float _fYdiifDis = Mathf.Abs(_script.transform.position.y - _bScript.transform.position.y);
            
            // The ball's centre is past the top or bottom face: Down when above, so it bounces up,
            // and Up when below. Example: a block 2 wide and 1 high at the origin, ball at (0.5,
            // 0.8). Since 0.8 ≥ 0.5, Down is set; since 0.5 < 1, no side flag is set, so only y
            // flips.
            if (_fYdiifDis >= _fCollHeight)
            {
                if (_script.transform.position.y > _bScript.transform.position.y)//球 對 磚塊 上
                {
                    _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Down;
                }
                else
                {
                    _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Up;
                }
            }

            if (_fXdiifDis >= _fCollWidth)//球對磚塊的左右一般反彈，寬與方向性
            {
                if (_script.transform.position.x > _bScript.transform.position.x)//球 對 磚塊 右
                {
                    _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;
                }
                else
                {
                    _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;
                }
            }

            // If neither face test matched, the centre is inside the box, and a vertical and a
            // side flag are both set from the relative position. This checks the whole flag set,
            // so flags left by an earlier check in the same pass skip this fallback.
            if (_script.GSBallPhy.GSColliFlag == Ball_physics.ColliFlag.None)
            {
                if (_script.transform.position.y > _bScript.transform.position.y)//球 對 磚塊 上
                {
                    _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Down;
                    if (_script.transform.position.x > _bScript.transform.position.x)//球 對 磚塊 右
                    {
                        _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;
                    }
                    else
                    {
                        _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;
                    }
                }
                else
                {
                    _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Up;
                    if (_script.transform.position.x > _bScript.transform.position.x)//球 對 磚塊 右
                    {
                        _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;
                    }
                    else
                    {
                        _script.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;
                    }
                }
            }
        }

        /// <summary>
        /// 球撞主角
        /// </summary>
        /// <param name="_object"></param>
        /// <param name="collision"></param>
        public static void PlayerBarBounceCollision(GameObject _object, Collider2D collision)
        {
            Ball _script = _object.GetComponent<Ball>();

            Player_Bar _pScript = collision.gameObject.GetComponent<Player_Bar>();

            float _bias2Center = _object.transform.position.x - collision.transform.position.x;
            // _bais2Down is the ball's height above the bar's top edge, which is the bar's centre
            // plus half its collision height.
            float _bais2Down = _object.transform.position.y - (collision.transform.position.y + _pScript.m_PlayerInfo.m_fCollHeight * 0.5f);
            // x grows with the ball's offset from the bar centre divided by the bar width, scaled
            // by playerColliAnglePower. y is +1 above the top edge and -1 below it. An offset of
            // 0.5 on a bar 2 wide gives x = 0.25 × playerColliAnglePower.
            _script.GSBallPhy.SetDir(new Vector2(_bias2Center / (collision.GetComponent<Player_Bar>().m_PlayerInfo.m_fCollWidth) * gameConfig.ball.playerColliAnglePower, Mathf.Sign(_bais2Down)));

            // The spin is reversed when its sign differs from the player's x direction, so after
            // the hit it turns with the player's movement. A player x of 0 counts as positive,
            // because Mathf.Sign(0) is 1.
            if(Mathf.Sign(gameGlobal.player.m_PlayerInfo.m_vDir.x) != Mathf.Sign(_script.GSBallPhy.GPhyInfo.m_fAngularSpeed))
            { 
            _script.GSBallPhy.SetAngularSpeed(-1f * _script.GSBallPhy.GPhyInfo.m_fAngularSpeed);
            }
        }
    }

    /// <summary>
    /// 邊界
    /// </summary>
    public static class BoundaryBox
    {
        /// <summary>
        /// Static initialisers run once, when the class is first used, so later changes to
        /// gameConfig.stage are not seen here unless these fields are set again.
        /// </summary>
        public static float m_fBoundary_Right = gameConfig.stage.maxStagePosx;
        public static float m_fBoundary_Left = gameConfig.stage.minStagePosx;
        public static float m_fBoundary_Top = gameConfig.stage.maxStagePosy;
        public static float m_fBoundary_Bottom = gameConfig.stage.minStagePosy;
    }
}
