/*
 * Controls a planet's display states: animation with particles, a black masked silhouette with
 * hidden marks, a timed white damage flash, and an optional boss HP bar. Masking suppresses
 * particles, so playAni starts them only while the planet is unmasked. The flash is driven through
 * a float on the first part's shared material. Any LeanTween running on this GameObject is
 * cancelled before a new flash starts or the flash is reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetControl : MonoBehaviour
{
    [Header ("OTHERS")]
    public Animator mAnimator;
    public SpriteRenderer[] hiddenMark;

    [Header ("NAME")]
    public string title = string.Empty;

    [Header ("PARTS")]
    public SpriteRenderer[] rootParts;
    public Color[] sprPartsColors;
    public ParticleSystem[] rootParticle;
    public GameObject BossHpBar;

    public const string mMat_FlashAmountName = "_FlashAmount";

    private PolygonCollider2D m_pc2d;
    private bool      mIsMasked = false;


    // Start is called before the first frame update
    void Start()
    {
        // The Animator is fetched here, replacing any Inspector reference; particles and flash are
        // cleared so the planet starts idle.
        mAnimator = GetComponent<Animator>();
        this.playParticle(false);
        this.setWhiteOff();
    }

    /// <summary>
    /// Calls for non-boss planets do nothing; a boss gets its HP bar switched on and its animation
    /// started.
    /// </summary>
    public void showOnStage(bool bossFlag_)
    {
        if (bossFlag_) {
            this.check_HpBar_IfOff_then_TurnOn();
            this.playAni();
        }

    }

    /// <summary>
    /// Returns the planet to the stopped, unmasked state; the HP bar is hidden unless showHpBar_ is
    /// true.
    /// </summary>
    public void resetToFirstStatus(bool showHpBar_ = false)
    {
        this.stopAni();
        this.changeTo_MaskedStatus(false);

        this.BossHpBar.SetActive(showHpBar_);
    }

    public void playAni()
    {
        mAnimator.SetBool("play", true);
        if (!this.mIsMasked) {
            this.playParticle(true);
        }
    }

    public void stopAni()
    {
        mAnimator.SetBool("play", false);
        this.playParticle(false);
    }

    public void changeTo_DisableStatus()
    {
        for(int i = 0; i < this.hiddenMark.Length; ++i) {
            this.hiddenMark[i].gameObject.SetActive(false);
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Masking paints every part black and shows the hiddenMark sprites in white. Unmasking
    /// restores each part from sprPartsColors at the same index, so that array must be at least as
    /// long as rootParts.
    /// </summary>
    public void changeTo_MaskedStatus(bool toBlack_)
    {
        this.playParticle(false);
        this.setWhiteOff();

        Color _flashCol = toBlack_ ? Color.black : Color.white;

        // 마스킹 부분 색상 조정.
        if (toBlack_) {
            for (int i = 0; i < this.rootParts.Length; i++) {
                this.rootParts[i].color = _flashCol;
            }
        }
        else {
            for (int i = 0; i < this.rootParts.Length; i++) {
                this.rootParts[i].color = (this.sprPartsColors[i] != Color.white) ? this.sprPartsColors[i] : _flashCol;
            }
        }

        for (int i = 0; i < this.hiddenMark.Length; ++i) {
            this.hiddenMark[i].gameObject.SetActive(toBlack_);
            this.hiddenMark[i].color = Color.white;
        }

        this.mIsMasked = toBlack_;
    }

    public void showDamagedFx(float time_ = 0.15f)
    {
        this.doWhiteFlash(time_);
    }

    /// <summary>
    /// Cancels any running LeanTween on this object, then tweens _FlashAmount from 0.7 to 0 over
    /// time_ seconds. It writes sharedMaterial, so every renderer using that material flashes too.
    /// </summary>
    public void doWhiteFlash(float time_ = 0.15f)
    {
        if (LeanTween.isTweening(this.gameObject)) {
            LeanTween.cancel(this.gameObject);
        }

        LeanTween.value(this.gameObject,
            (value_) => {
                this.rootParts[0].sharedMaterial.SetFloat(PlanetControl.mMat_FlashAmountName, value_);
            }
            , 0.7f
            , 0f
            , time_);
    }

    /// <summary>
    /// Cancels any flash tween and sets _FlashAmount back to 0; does nothing when rootParts is null
    /// or empty.
    /// </summary>
    public void setWhiteOff()
    {
        if (this.rootParts != null && this.rootParts.Length > 0) {
            if (LeanTween.isTweening(this.gameObject)) {
                LeanTween.cancel(this.gameObject);
            }

            this.rootParts[0].sharedMaterial.SetFloat(PlanetControl.mMat_FlashAmountName, 0);
        }
    }

    /// <summary>
    /// Reads the current flash amount, or returns 0 when there are no parts.
    /// </summary>
    public float getWhiteValue()
    {
        if (this.rootParts != null && this.rootParts.Length > 0) {
            return this.rootParts[0].sharedMaterial.GetFloat(PlanetControl.mMat_FlashAmountName);
        }

        return 0f;
    }

    /// <summary>
    /// Uses Destroy in play mode and DestroyImmediate in edit mode, where deferred destruction does
    /// not run.
    /// </summary>
    public void deleteBossHpBarObject_forGallery()
    {
        if (Application.isPlaying) {
            Destroy(this.BossHpBar.gameObject);
        }
        else {
            DestroyImmediate(this.BossHpBar.gameObject);
        }
    }

    /// <summary>
    /// Switches on the bar, its boss_hp_bar child and that child's Slider, each only if it is found
    /// and currently off.
    /// </summary>
    private void check_HpBar_IfOff_then_TurnOn()
    {
        if (this.BossHpBar != null) {
            if (!this.BossHpBar.activeSelf) {
                this.BossHpBar.SetActive(true);
            }

            var _tr = this.BossHpBar.transform.Find("boss_hp_bar");
            if (_tr != null) {
                if (!_tr.gameObject.activeSelf) {
                    _tr.gameObject.SetActive(true);
                }

                var _slider = _tr.gameObject.GetComponent<Slider>();
                if (_slider != null) {
                    _slider.enabled = true;
                }

            }
        }
    }

    private void playParticle(bool start_)
    {
        for (int i = 0; i < this.rootParticle.Length; ++i) {
            if (start_) {
                this.rootParticle[i].Play();
            }
            else {
                this.rootParticle[i].Stop();
            }
        }
    }
}
