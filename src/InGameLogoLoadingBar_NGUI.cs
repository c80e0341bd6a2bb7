/*
 * Drives a logo loading bar from the global loading progress and hands off to the title screen
 * when the scene load ends. Each frame, Update maps gameGlobal.totalLoadingProgress into the range
 * startValue to 1, and setProgressValue colours and fills the widgets from that value. When
 * gameGlobal.sceneLoadState reports done, the bar resets, deactivates and calls
 * gameFlow.activeTitleScreen(true).
 */
using UnityEngine;

public class InGameLogoLoadingBar_NGUI : MonoBehaviour
{
    public UISprite fullWhiteFlash;
    public UI2DSprite logoProgressBarBg;
    public UI2DSprite logoProgressBar;

    public AnimationCurve bgImgColorChange;

    /// <summary>
    /// The frame colour moves linearly from mBgStart to mBgEnd with the value, while the flash and
    /// bar colours follow the bgImgColorChange curve.
    /// </summary>
    private Color mBgStart = new Color32(100,100,100,255);
    private Color mBgEnd = new Color32(224,224,224,255);    //224,224,224,255

    /// <summary>
    /// 初始數值
    /// </summary>
    public float startValue = 0.3f;

    /// <summary>
    /// Setting Value draws the bar once, but Update redraws it from the loading progress every
    /// frame while active, so a set value holds only until the next frame.
    /// </summary>
    public float Value
    {
        get {
            return BarValueCache;
        }

        set {
            BarValueCache = value;
            setProgressValue(BarValueCache);
        }
    }

    private float BarValueCache = 0;


    // Use this for initialization
    private void Start ()
    {
        reset();
    }
    	
	// Update is called once per frame
	private void Update ()
    {
        updateCurrentLoadingStatus();
    }

    /// <summary>
    /// 齊整數值
    /// </summary>
    private void reset()
    {
        //背景閃爍
        fullWhiteFlash.color = Color.black;
        //外框
        logoProgressBarBg.color = mBgStart;
        //進度條
        logoProgressBar.color = Color.white;
        // The fill starts at startValue, the lowest value Update can produce.
        logoProgressBar.fillAmount = startValue;
    }

    /// <summary>
    /// 歸零隱藏
    /// </summary>
    private void hide()
    {
        reset();
        // Deactivating stops Update, so the done check and the title-screen call fire once per
        // activation.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 設值
    /// </summary>
    /// <param name="nv_"></param>
    private void setProgressValue(float nv_)
    {
        fullWhiteFlash.color = Color.Lerp(Color.black, Color.white, bgImgColorChange.Evaluate(nv_));
        logoProgressBarBg.color = Color.Lerp(mBgStart, mBgEnd, nv_);
        logoProgressBar.color = Color.Lerp( Color.white, Color.black, bgImgColorChange.Evaluate(nv_));
        logoProgressBar.fillAmount = nv_;
    }
    
    /// <summary>
    /// 更新當下數值
    /// </summary>
    private void updateCurrentLoadingStatus()
    {
        // Mathf.Lerp clamps its factor to 0..1, so startValue 0.3 with progress 0.5 gives 0.65,
        // and progress beyond 1 stays at 1.
        setProgressValue(Mathf.Lerp(startValue, 1.0f, gameGlobal.totalLoadingProgress));

        if (gameGlobal.sceneLoadState != null && gameGlobal.sceneLoadState.isDone)
        {
            hide();
            gameFlow.activeTitleScreen(true);
        }
    }
}
