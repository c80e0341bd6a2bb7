/*
 * Fades an NGUI widget's alpha with TweenAlpha. On enable it snaps the sprite, label and widget to
 * white at m_fFirst_AlphaFrom. After m_fFirst_StartDelay, Init plays a one-shot fade to
 * m_fFirst_AlphaTo. Init can chain a deactivation, a delayed fade back, or a repeating Loop or
 * PingPong fade between m_fAlphaFrom and m_fAlphaTo. The tween field holds the tween started most
 * recently, and InversTweening and forciblyAlphaTween let other scripts replay or override the
 * fade.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAlphaAni : MonoBehaviour {

    [Header("BtnSet")]
    public bool BTN_TargetNULL;

    [Header("Invers")]
    public bool inversActiveFalse = false;
    public float inversStartDelay = 0.0f;

    [Header("StartAlpha")]
    public bool m_isTweenEndActiveFalse = false;
    public float m_fFirst_StartDelay = 0.0f;
    public float m_fFirst_Duration = 0.0f;
    public float m_fFirst_AlphaFrom = 0.0f;
    public float m_fFirst_AlphaTo = 0.0f;
    public AnimationCurve First_animationCurve;

    [Header("Loof use")]
    public bool m_isLoof = false;
    public bool m_isLoofSmooth = false;
    public float m_fDuration = 0.0f;
    public float m_fAlphaFrom = 0.0f;
    public float m_fAlphaTo = 0.0f;
    public AnimationCurve Loof_animationCurve;

    UISprite m_sprite;
    UILabel m_label;
    UIWidget m_widget;
    
    TweenAlpha tween;

    #region get
    public TweenAlpha GTween
    {
        get { return tween; }
    }
    #endregion

    void Awake()
    {
        // Clearing the UIButton's tweenTarget stops the button from tinting a target on hover or
        // press, so only this script's fades change the color; the check runs once, in Awake.
        if (BTN_TargetNULL)
        {
            if (gameObject.GetComponent<UIButton>())
                gameObject.GetComponent<UIButton>().tweenTarget = null;
        }
    }

    void OnEnable()
    {
        if (GetComponent<UISprite>())
        {
            m_sprite = GetComponent<UISprite>();
            // Each color write also resets RGB to white, so any tint set on the widget is lost;
            // only alpha comes from the settings.
            m_sprite.color = new Color(1.0f, 1.0f, 1.0f, m_fFirst_AlphaFrom);
        }
        if (GetComponent<UILabel>())
        {
            m_label = GetComponent<UILabel>();
            m_label.color = new Color(1.0f, 1.0f, 1.0f, m_fFirst_AlphaFrom);
        }
        if (GetComponent<UIWidget>())
        {
            m_widget = GetComponent<UIWidget>();
            m_widget.color = new Color(1.0f, 1.0f, 1.0f, m_fFirst_AlphaFrom);
        }

        // Init is passed to AppTools.waitThenCallback with m_fFirst_StartDelay, so the widget sits
        // at m_fFirst_AlphaFrom until then.
        AppTools.waitThenCallback(this, m_fFirst_StartDelay, () => { Init(); });
    }
    void OnDisable()
    {
        // Disabling the tween halts the fade where it stands; OnEnable resets the alpha on the
        // next activation.
        if (tween && tween.enabled)
        {
            tween.enabled = false;
        }
        
    }

    /// <summary>
    /// Tweens once from the current alpha back to m_fFirst_AlphaFrom over m_fFirst_Duration after
    /// _startDelay. The returned value is the tween field as it stands when this method returns,
    /// because the new tween is assigned inside the delayed callback.
    /// </summary>
    public TweenAlpha InversTweening(float _startDelay, EventDelegate _endCallFucn)
    {
        AppTools.waitThenCallback(this, _startDelay, () =>
        {
            tween = TweenAlpha.Begin(gameObject, m_fFirst_Duration, m_fFirst_AlphaFrom, 0.0f);
            tween.animationCurve = First_animationCurve;
            tween.style = UITweener.Style.Once;
            if (_endCallFucn != null)
            {
                List<EventDelegate> LEventdelegate = new List<EventDelegate>();
                LEventdelegate.Add(_endCallFucn);
                tween.onFinished = LEventdelegate;
            }
        });

        return tween;
    }
    /// <summary>
    /// After _startDelay, sets each present widget to _startAlpha and then tweens to _endAlpha with
    /// the caller's style and First_animationCurve. onFinished is replaced by a list holding only
    /// _endCallFucn.
    /// </summary>
    public TweenAlpha forciblyAlphaTween(float _startDelay, float _duration, float _startAlpha, float _endAlpha, UITweener.Style _style, EventDelegate _endCallFucn)
    {
        AppTools.waitThenCallback(this, _startDelay, () =>
        {
            if (GetComponent<UISprite>())
            {
                m_sprite = GetComponent<UISprite>();
                m_sprite.color = new Color(1.0f, 1.0f, 1.0f, _startAlpha);
            }
            if (GetComponent<UILabel>())
            {
                m_label = GetComponent<UILabel>();
                m_label.color = new Color(1.0f, 1.0f, 1.0f, _startAlpha);
            }
            if (GetComponent<UIWidget>())
            {
                m_widget = GetComponent<UIWidget>();
                m_widget.color = new Color(1.0f, 1.0f, 1.0f, _startAlpha);
            }

            tween = TweenAlpha.Begin(gameObject, _duration, _endAlpha, 0.0f);
            tween.animationCurve = First_animationCurve;
            tween.style = _style;

            List<EventDelegate> LEventdelegate = new List<EventDelegate>();
            LEventdelegate.Add(_endCallFucn);
            tween.onFinished = LEventdelegate;
        });

        return tween;
    }

    /// <summary>
    /// Starts the first fade from the current alpha to m_fFirst_AlphaTo and hangs the optional
    /// follow-ups on it. It returns the new tween at once, unlike the other two methods.
    /// </summary>
    public TweenAlpha Init()
    {
        tween = TweenAlpha.Begin(gameObject, m_fFirst_Duration, m_fFirst_AlphaTo, 0.0f);
        tween.animationCurve = First_animationCurve;
        tween.style = UITweener.Style.Once;

        // Assigning onFinished replaces the list; the loop handlers below are added to it.
        if (m_isTweenEndActiveFalse)
        {
            List<EventDelegate> deactivateOnFinish = new List<EventDelegate>();
            deactivateOnFinish.Add(new EventDelegate(() => { this.gameObject.SetActive(false); }));
            tween.onFinished = deactivateOnFinish;
        }


        // The fade back is scheduled by time, not by completion, so Begin may run again on this
        // object while the first fade is still playing.
        if (inversActiveFalse)
        {
            InversTweening(inversStartDelay, null);
        }


        // Each handler snaps alpha to m_fAlphaFrom first, because TweenAlpha.Begin starts from the
        // current alpha; m_isLoof wins if both flags are set. Example: with a fade from 0 to 1
        // over 0.5 s, Loop jumps back to 0 every 0.5 s, while PingPong runs 0 to 1 to 0 over 1 s.
        if (m_isLoof)       // tween가 끝나고 from , > 0 으로 변경 tween 다시 재생
        {
            EventDelegate.Add(tween.onFinished, new EventDelegate(delegate
            {
                if (m_sprite != null)
                {
                    m_sprite.color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
                }
                if (m_label != null)
                {
                    m_label.color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
                }
                if (m_widget != null)
                {
                    m_widget.color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
                }

                tween = TweenAlpha.Begin(gameObject, m_fDuration, m_fAlphaTo, 0.0f);
                tween.duration = m_fDuration;
                tween.animationCurve = Loof_animationCurve;
                tween.style = UITweener.Style.Loop;     //루프
            }));
        }
        else if (m_isLoofSmooth)     // From , > 0  tween 반복
        {
            EventDelegate.Add(tween.onFinished, new EventDelegate(delegate
            {
                if (m_sprite != null)
                {
                    m_sprite.color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
                }
                if (m_label != null)
                {
                    m_label.color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
                }
                if (m_widget != null)
                {
                    m_widget.color = new Color(1.0f, 1.0f, 1.0f, m_fAlphaFrom);
                }

                tween = TweenAlpha.Begin(gameObject, m_fDuration, m_fAlphaTo, 0.0f);
                tween.duration = m_fDuration;
                tween.animationCurve = Loof_animationCurve;
                tween.style = UITweener.Style.PingPong;     // tween 이 끝나면 tween정 반댛반향으로 반복됨 ex) 0>>> 1 >>> 0 >>> 1.... 이런식
                                                     
            }));
        }
        
        return tween;
    }
}
