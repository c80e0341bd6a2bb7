/*
 * Reads touches each frame, drops those that land inside a masking box, and fires the begin, move,
 * end and stationary listeners at most once each per frame. GetTouch, subscribed in Start to every
 * listener, stores the touch with finger id 0 in curTouch for other code to read. Two helpers map
 * screen pixels to world units through a reference resolution and test them against a box
 * collider. On game restart the masking box's x offset is mirrored or restored from the offset
 * saved in Start.
 */
using UnityEngine;
using System.Collections.Generic;


public class KeyManager : MonoBehaviour
{
    public delegate void Touchlistener();

    public class TouchInfo
    {
        public int count = 0;   // 터치 개수
        public bool begin = false;  // 눌려진 순간부터 계속
        public bool move = false;   // 마우스 움직임 계속
        public bool end = false;    // 떨어진 순간
        public bool stationary = false; // 마우스 움직임은 없고 계속 눌려질때
        public List<Touch> result = new List<Touch>();  // 정보 얻어내기
        public Touch curTouch = new Touch();  // 현재 터치
    }

    public BoxCollider2D maskingCollider;
    /// <summary>
    /// Masking offset as set in the scene, used as the base for mirroring on restart.
    /// </summary>
    Vector2 vMaskingOffsetOriPos;

    public Touchlistener touchBegin = null;
    public Touchlistener touchMove = null;
    public Touchlistener touchEnd = null;
    public Touchlistener touchStationary = null;

    public TouchInfo m_TouchInfo = null;

    void Awake()
    {
        gameGlobal.keyManager = this;
    }
    void Start()
    {
        m_TouchInfo = new TouchInfo();

        // GetTouch is added before anything else that Start adds, so subscribers added after it
        // run after it and see the updated curTouch.
        touchBegin += GetTouch;
        touchMove += GetTouch;
        touchEnd += GetTouch;
        touchStationary += GetTouch;

        vMaskingOffsetOriPos = new Vector2(maskingCollider.offset.x, maskingCollider.offset.y);
        gameFlow.restartGame += CheckMskingPos;
    }
    void TouchInput()
    {
        m_TouchInfo.count = Input.touchCount;
        // With no touches the flags from the last frame are left alone and no listener fires.
        if (m_TouchInfo.count == 0)
        {
            return;
        }

        m_TouchInfo.begin = m_TouchInfo.move = m_TouchInfo.end = m_TouchInfo.stationary = false;
        m_TouchInfo.result.Clear();
        for (int _i = 0; _i < m_TouchInfo.count; ++_i)
        {
            Touch _t = Input.GetTouch(_i);

            // A touch inside the masking box is dropped before it reaches result or any flag.
            if (MaskingAreaCheck(_t.position) == false)
            {
                m_TouchInfo.result.Add(_t);
                // A flag is set only when its listener exists; Canceled touches set none.
                if (_t.phase == TouchPhase.Began && touchBegin != null)
                {
                    m_TouchInfo.begin = true;
                }
                else if (_t.phase == TouchPhase.Moved && touchMove != null)
                {
                    m_TouchInfo.move = true;
                }
                else if (_t.phase == TouchPhase.Ended && touchEnd != null)
                {
                    m_TouchInfo.end = true;
                }
                else if (_t.phase == TouchPhase.Stationary && touchStationary != null)
                {
                    m_TouchInfo.stationary = true;
                }
            }
        }

        // Several touches in the same phase still fire that listener once per frame.
        if (m_TouchInfo.begin)
        {
            touchBegin();
        }
        if (m_TouchInfo.move)
        {
            touchMove();
        }
        if (m_TouchInfo.end)
        {
            touchEnd();
        }
        if (m_TouchInfo.stationary)
        {
            touchStationary();
        }
    }
    void GetTouch()
    {
        // If no touch has finger id 0, curTouch keeps its last value.
        for (int _i = 0; _i < m_TouchInfo.result.Count; ++_i)
        {
            if (m_TouchInfo.result[_i].fingerId == 0)     // 0번 승부 첫번째로 터치에 인식된 터치가 0번이다.
            {
                m_TouchInfo.curTouch = m_TouchInfo.result[_i];
                break;
            }
        }
    }
    /// <summary> 4번째 조건 값이 true면 마스킹(퀀터뷰)영역 안으로 터치 판정입니다. </summary>
    bool MaskingAreaCheck(Vector2 _pos)
    {
        // 화면 해상도 1080x1920에 맞게 화면 비율 재조정
        float _touchScaledPosX = _pos.x / (float)Screen.width * gameConfig.gen.resoulutionWidth;
        float _touchScaledPosY = _pos.y / (float)Screen.height * gameConfig.gen.resoulutionHeight;
        // 유니티 2d(x,y)좌표계 변환
        Vector2 _touchPosTo2d = new Vector2( (_touchScaledPosX - gameConfig.gen.resoulutionWidth * 0.5f) / gameConfig.gen.pixelsPerUnit,
                                            (_touchScaledPosY - gameConfig.gen.resoulutionHeight * 0.5f) / gameConfig.gen.pixelsPerUnit );

        // The box is position plus offset ± half size; transform scale and rotation are not
        // applied.
        if (_touchPosTo2d.x <= maskingCollider.transform.position.x + maskingCollider.offset.x + maskingCollider.size.x * 0.5f &&
            _touchPosTo2d.x >= maskingCollider.transform.position.x + maskingCollider.offset.x - maskingCollider.size.x * 0.5f &&
            _touchPosTo2d.y <= maskingCollider.transform.position.y + maskingCollider.offset.y + maskingCollider.size.y * 0.5f &&
            _touchPosTo2d.y >= maskingCollider.transform.position.y + maskingCollider.offset.y - maskingCollider.size.y * 0.5f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same mapping as MaskingAreaCheck, but tests curTouch against the given collider.
    /// </summary>
    public bool maskingAreaCheck(BoxCollider2D collider2D)
    {
        // 화면 해상도 1080x1920에 맞게 화면 비율 재조정
        float _touchScaledPosX = m_TouchInfo.curTouch.position.x / (float)Screen.width * gameConfig.gen.resoulutionWidth;
        float _touchScaledPosY = m_TouchInfo.curTouch.position.y / (float)Screen.height * gameConfig.gen.resoulutionHeight;
        // 유니티 2d(x,y)좌표계 변환
        Vector2 _touchPosTo2d = new Vector2((_touchScaledPosX - gameConfig.gen.resoulutionWidth * 0.5f) / gameConfig.gen.pixelsPerUnit,
                                            (_touchScaledPosY - gameConfig.gen.resoulutionHeight * 0.5f) / gameConfig.gen.pixelsPerUnit);

        if (_touchPosTo2d.x <= collider2D.transform.position.x + collider2D.offset.x + collider2D.size.x * 0.5f &&
            _touchPosTo2d.x >= collider2D.transform.position.x + collider2D.offset.x - collider2D.size.x * 0.5f &&
            _touchPosTo2d.y <= collider2D.transform.position.y + collider2D.offset.y + collider2D.size.y * 0.5f &&
            _touchPosTo2d.y >= collider2D.transform.position.y + collider2D.offset.y - collider2D.size.y * 0.5f)
        {
            return true;
        }
        return false;
    }
    void CheckMskingPos()
    {
        // A swapped slot layout mirrors the box horizontally; otherwise the saved offset comes
        // back.
        if (gameData.userData.isSlotPosChange)
        {
            maskingCollider.offset = new Vector2(-1f * vMaskingOffsetOriPos.x, vMaskingOffsetOriPos.y);
        }
        else
        {
            maskingCollider.offset = new Vector2(vMaskingOffsetOriPos.x, vMaskingOffsetOriPos.y);
        }
    }
    void Update()
    {
        TouchInput();
    }
}
