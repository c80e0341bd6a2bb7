/*
 * Shows a countdown digit that fades out each time uiReact.notify5SecWarning fires, and hides it
 * when gameFlow.goToShop fires. Handlers are attached in OnEnable and detached in OnDisable, so
 * events arrive only while the component is enabled.
 */
using UnityEngine;

public class Last5SecNotify_NGUI : MonoBehaviour
{
    public Sprite[] numberSprite;
    public UI2DSprite targetSprite;

    private LTDescr m_ltdesc;

    private void OnEnable()
    {
        uiReact.notify5SecWarning += notify5SecWarning;
        gameFlow.goToShop += onPlayerDead;
    }

    private void OnDisable()
    {
        uiReact.notify5SecWarning -= notify5SecWarning;
        gameFlow.goToShop -= onPlayerDead;
    }

    private void notify5SecWarning(int time_)
    {
        if (!this.targetSprite.gameObject.activeSelf)
        {
            this.targetSprite.gameObject.SetActive(true);
        }

        // A value t shows sprite t - 1, so numberSprite needs an entry for every value sent; for
        // example, 3 shows numberSprite[2].
        int key = time_ - 1; //cast int to image from index
        targetSprite.sprite2D = this.numberSprite[key];
        targetSprite.alpha = 1f;
        // Fades alpha from 1 to 0 over gameConfig.timeDur.shortTime through onAlphaUpdate.
        m_ltdesc = LeanTween.value(this.targetSprite.gameObject, onAlphaUpdate, 1f, 0f, gameConfig.timeDur.shortTime);
    }

    private void onAlphaUpdate(float v_)  
    {
        targetSprite.alpha = v_;
    }

    private void onPlayerDead()
    {
        // LeanTween.cancel on the GameObject stops every tween on it, not only the fade. Before
        // the first warning m_ltdesc is null, and nothing is cancelled.
        if (m_ltdesc != null)
        {
            LeanTween.cancel(this.targetSprite.gameObject);
        }

        // Resets to numberSprite[4], so the array needs at least five entries, then hides the
        // sprite until the next warning shows it again.
        targetSprite.sprite2D = this.numberSprite[4];
        targetSprite.alpha = 1f;

        this.targetSprite.gameObject.SetActive(false);
    }
}
