/*
 * Shows a sprite that fades out each time the game's dead-and-main-ball-shoot flow fires, then
 * hides it again. Awake caches the sprite's alpha and position tweeners and builds the hide
 * callback, running it once so the sprite starts hidden. Start hooks notifyMinusSec into the
 * ordered flow delegate at order 5 and hides the sprite when the shop opens.
 */
using UnityEngine;

public class SecMinus : MonoBehaviour
{
    public UISprite m_Sprite;

    UIAlphaAni m_LabelAlpha;
    EventDelegate End_tweening;

    TweenPosition LabelTween;
    System.Action onGoToShop;
    void Awake()
    {
        m_LabelAlpha = m_Sprite.gameObject.GetComponent<UIAlphaAni>();
        // The same delegate is passed to the fade as its completion callback, so the sprite
        // deactivates itself once its alpha reaches 0.
        End_tweening = new EventDelegate(delegate
        {
            m_Sprite.gameObject.SetActive(false);
        });
        LabelTween = m_Sprite.gameObject.GetComponent<TweenPosition>();
        End_tweening.Execute();
    }
    void Start()
    {
        OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, notifyMinusSec, 5);
        uiReact.goToShop += onGoToShop = () => { End_tweening.Execute(); };
    }

    // Start's handlers are global, so they are removed when this object goes.
    void OnDestroy()
    {
        OrderlyDelegate.RemoveOrderDelegate(ref gameFlow.deadAndMainballShoot, notifyMinusSec, 5);
        uiReact.goToShop -= onGoToShop;
    }

    void notifyMinusSec()
    { 
        // Both branches restart the 1-to-0 fade and rewind the position tween. The hidden branch
        // first activates the sprite, while the already-visible branch calls Init on the alpha
        // tweener before forcing the fade again.
        if (!m_Sprite.gameObject.activeSelf)
        {
            m_Sprite.gameObject.SetActive(true);
            m_LabelAlpha.forciblyAlphaTween(gameConfig.timeDur.shortTime, gameConfig.timeDur.veryShortTime, 1f, 0f, UITweener.Style.Once, End_tweening);
            LabelTween.enabled = true;
            LabelTween.ResetToBeginning();
        }else{
            m_LabelAlpha.Init(); 
            m_LabelAlpha.forciblyAlphaTween(gameConfig.timeDur.shortTime, gameConfig.timeDur.veryShortTime, 1f, 0f, UITweener.Style.Once, End_tweening);
            LabelTween.enabled = true;
            LabelTween.ResetToBeginning();
        }

    }
}
