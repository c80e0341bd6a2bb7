/*
 * Plays a short flash intro on NGUI widgets with a DOTween sequence. Flare and flash sprites
 * appear at full alpha and the child widgets are activated; then the flashes fade out while the
 * children fade in. makeIt_FirstStatus, run from Awake, hides every child and sprite, resets the
 * flash scales, builds the ordered child list and hooks the whiteboard tween. playIntrolSeq
 * ignores calls while a sequence plays, and on completion the flare and flash sprites are hidden
 * again and the caller's callback runs. A static flag shared by all instances stops a second
 * whiteboard flash from starting while one runs.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// NGUI Sprite, UI2DSprite를 이용한 Digging 관련 효과 연출에 도움을 주는 스크립트
/// gameObject.SetActive를 이용하여 NGUI 요소들이 이벤트되는 효과를 만들 수 있도록 도와준다.
/// </summary>
public class WidgetFlareActive_NGUI : MonoBehaviour
{
    /// <summary>
    /// NGUI Sprite, UI2DSprite 객체 array
    /// </summary>
    public UIWidget[] childWidget;
    /// <summary>
    /// NGUI Sprite, UI2DSprite 객체들이 순서대로 보이도록 순서를 지정한다, null이면 childWidget 순으로 등장.
    /// </summary>
    public int[] childActiveOrder;
    /// <summary>
    /// Digging 모드에서는 (Dig to play 관련 패널) flareSpr 부분을 사용할 필요가 없다.
    /// </summary>
    public bool useFlareSprite;
    public UI2DSprite flareSpr;

    public UI2DSprite flashSpr1;
    public UI2DSprite flashSpr2;

    /// <summary>
    /// fade in && fade-out 이후, 다시 UIWidget 객체 scale 값을 넣어줘서 byPassing 용으로 사용된다.
    /// </summary>
    public Vector3 originalFlashScale;

    /// <summary>
    /// full-size 로 보이는 whiteboard
    /// </summary>
    public UISprite fullSizeWhiteBoard;

    /// <summary>
    /// fading-in은 바로 100% Alpha로 보여지므로, 비선형적 효과를 주고싶으면 여기서 설정을 바꾸자.
    /// </summary>
    public Ease decAlphaEase = Ease.OutCirc;
    /// <summary>
    /// Current intro sequence, kept so that a new request can be ignored while it plays.
    /// </summary>
    private Sequence mIntroSeq;
    /// <summary>
    /// Callback from the last accepted playIntrolSeq call, invoked on completion and cleared in
    /// makeIt_FirstStatus.
    /// </summary>
    private TweenCallback callMeWhenFinish;

    /// <summary>
    /// Stays null unless childActiveOrder has entries; indices outside childWidget are skipped and
    /// repeated indices are added again.
    /// </summary>
    private List<UIWidget> orderedChildList;

    public Vector3 OriginalFlashScale
    {
        get
        {
            return this.originalFlashScale;
        }
    }

    void Awake()
    {
        makeIt_FirstStatus();
    }

    public void makeIt_FirstStatus()
    {
        int _i;
        for (_i = 0; _i < childWidget.Length; _i++)
        {
            childWidget[_i].alpha = 0.0f;
            childWidget[_i].gameObject.SetActive(false);
        }
        if (useFlareSprite)
        {
            flareSpr.alpha = 0.0f;
            flareSpr.gameObject.SetActive(false);
        }

        flashSpr1.transform.localScale = originalFlashScale;
        flashSpr1.alpha = 0.0f;
        flashSpr1.gameObject.SetActive(false);

        flashSpr2.transform.localScale = originalFlashScale;
        flashSpr2.alpha = 0.0f;
        flashSpr2.gameObject.SetActive(false);

        // For example, order {2, 0, 5} with three children gives [child 2, child 0], and 5 is
        // dropped.
        if (childActiveOrder != null && childActiveOrder.Length > 0)
        {
            orderedChildList = new List<UIWidget>();
            for (_i = 0; _i < childActiveOrder.Length; _i++)
            {
                int _k = childActiveOrder[_i];
                if (_k >= 0 && _k < (childWidget.Length))
                {
                    orderedChildList.Add(childWidget[_k]);
                }
            }
        }

        if (fullSizeWhiteBoard != null)
        {
            fullSizeWhiteBoard.alpha = 0f;

            // The whiteboard is kept active and hidden by alpha 0 instead.
            if (!fullSizeWhiteBoard.gameObject.activeSelf)
                fullSizeWhiteBoard.gameObject.SetActive(true);

            var whiteboardTween_ = fullSizeWhiteBoard.GetComponent<TweenAlpha>();
            if (whiteboardTween_)
                whiteboardTween_.SetOnFinished(() => { IsWhiteboardFlashOn = false; });
        }

        callMeWhenFinish = null;
    }

    /// <summary>
    /// True from when an intro starts the whiteboard tween until that tween finishes.
    /// </summary>
    public static bool IsWhiteboardFlashOn;

    public void playIntrolSeq(TweenCallback callMeWhenFinish_)
    {
        if ((mIntroSeq != null) && mIntroSeq.IsPlaying())
        { // 기존에 실행중인 이펙트가 있다면, 무시한다.
            return;
        }

        float _duration = gameConfig.timeDur.shortTime;

        mIntroSeq = DOTween.Sequence().OnComplete(onComplete_ofSequence);
        mIntroSeq.AppendCallback(() =>
        {
            if (useFlareSprite)
            {
                flareSpr.gameObject.SetActive(true);
                flareSpr.alpha = 1.0f;
            }
            flashSpr1.gameObject.SetActive(true);
            flashSpr1.alpha = 1.0f;

            flashSpr2.gameObject.SetActive(true);
            flashSpr2.alpha = 1.0f;

            if (fullSizeWhiteBoard != null)
            {
                var _whiteboardTween = fullSizeWhiteBoard.GetComponent<TweenAlpha>();
                // The whiteboard tween restarts only when no flash is running; otherwise the
                // running one is left alone.
                if (IsWhiteboardFlashOn == false && _whiteboardTween)
                {
                    _whiteboardTween.ResetToBeginning();
                    IsWhiteboardFlashOn = true;
                    _whiteboardTween.PlayForward();
                }
            }
        });

        // Without an order list every child is activated. With one, only the listed children are,
        // so any child left out stays inactive at alpha 0.
        mIntroSeq.AppendCallback(() =>
        {
            if ((orderedChildList == null) || (orderedChildList.Count == 0))
            {
                for (int _i = 0; _i < childWidget.Length; _i++)
                {
                    childWidget[_i].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int _i = 0; _i < orderedChildList.Count; _i++)
                {
                    orderedChildList[_i].gameObject.SetActive(true);
                }
            }
        });

        float _darkStarDuration = 0.05f;
        float _sparkStarDuration = 0.25f;

        // The timeline is: both callbacks fire at 0, the flare fades over 0.25 to 0.35, the first
        // flash over 0.25 to 0.30, and the second flash and the children over 0.35 to 0.60, where
        // the sequence ends.
        if (useFlareSprite)
        {
            mIntroSeq.Insert(0.25f, DOVirtual.Float(1.0f, 0.0f, 0.10f, (float fv_) =>
                                            {
                                                flareSpr.alpha = fv_;
                                            }).SetEase(decAlphaEase));
        }

        mIntroSeq.Insert(0.25f, DOVirtual.Float(1.0f, 0.0f, _darkStarDuration, (float fv_) =>
        {
            flashSpr1.alpha = fv_;
        }).SetEase(decAlphaEase));

        mIntroSeq.Insert(0.35f, DOVirtual.Float(1.0f, 0.0f, _sparkStarDuration, (float fv_) =>
        {
            flashSpr2.alpha = fv_;
            if (useFlareSprite)
            {
                // The flare flickers at a random alpha scaled by the fading value, so the flicker
                // dies out as the fade finishes.
                flareSpr.alpha = Random.value * fv_;
            }
            if ((orderedChildList == null) || (orderedChildList.Count == 0))
            {
                for (int _i = 0; _i < childWidget.Length; _i++)
                {
                    // Children get one minus the value, so they fade in exactly as the second
                    // flash fades out.
                    childWidget[_i].alpha = 1.0f - fv_;
                }
            }
            else
            {
                for (int _i = 0; _i < orderedChildList.Count; _i++)
                {
                    orderedChildList[_i].alpha = 1.0f - fv_;
                }
            }
        }).SetEase(decAlphaEase));

        // Stored only for an accepted call, since the early return skips this and keeps the
        // earlier callback.
        callMeWhenFinish = callMeWhenFinish_;

        mIntroSeq.Play();
    }

    private void onComplete_ofSequence()
    {
        if (useFlareSprite)
        {
            flareSpr.alpha = 0.0f;
            flareSpr.gameObject.SetActive(false);
        }
        // Restores the flash sprites' scale, alpha and inactive state as makeIt_FirstStatus does;
        // the child widgets stay shown.
        flashSpr1.transform.localScale = originalFlashScale;

        flashSpr1.alpha = 0.0f;
        flashSpr1.gameObject.SetActive(false);

        flashSpr2.transform.localScale = originalFlashScale;
        flashSpr2.alpha = 0.0f;
        flashSpr2.gameObject.SetActive(false);

        if (callMeWhenFinish != null)
            callMeWhenFinish();
    }

}
