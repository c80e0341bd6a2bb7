/*
 * Fades a CanvasGroup's alpha with LeanTween each time the object is enabled. Alpha is first set
 * to the start value, and a first fade is scheduled through AppTools.waitThenCallback with
 * m_fFirst_StartDelay. When that fade completes, it may start a second fade that repeats. Without
 * a CanvasGroup the component disables itself and does nothing.
 */
using UnityEngine;

public class UIObjectAlphaAnimate_UGUI : MonoBehaviour {

	[Header("StartAlpha")]
	public float m_fFirst_StartDelay = 0;
	public float m_fFirst_Duration;
	public float m_fFirst_AlphaFrom =0;
	public float m_fFirst_AlphaTo;
	public AnimationCurve First_animationCurve;

	[Header("Loop use")]
	public bool m_isLoof = false;
	public bool m_isLoofSmooth = false;
	public float m_fDuration;
	public float m_fAlphaFrom;
	public float m_fAlphaTo =0;
	public AnimationCurve Loof_animationCurve;//등속 아니---Linear//시작 끝 부드럽게~---EaseInOutCubic//끝부분 빠르게--- EaseOutCubic

	private CanvasGroup mCanvasGroup = null;
	LTDescr mCntTween = null;

	
	void findMyComponent()
	{
		if(mCanvasGroup == null) {
			mCanvasGroup = this.GetComponent<CanvasGroup>();
			
			if(mCanvasGroup == null) {
				// OnEnable still checks the reference itself afterwards and returns.
				this.enabled = false;
			}
		}
	}

	void OnEnable ()
	{
		findMyComponent();
		if(mCanvasGroup == null) {
			return;
		}

		mCanvasGroup.alpha = m_fFirst_AlphaFrom;


		AppTools.waitThenCallback(this, m_fFirst_StartDelay,
		() => {
			doFirstTweening();
			
		});
	}


	void OnDisable()
	{
		// The fades, the looping ones too, stop with the object; OnEnable starts them again.
		LeanTween.cancel(gameObject);
	}

	void doFirstTweening()
	{
		LeanTween.alphaCanvas(mCanvasGroup , m_fFirst_AlphaTo, m_fFirst_Duration).setEase(First_animationCurve).setOnComplete( ()=>{
															
			doSecondTweening();
															
		}).setLoopOnce();
	}

	void doSecondTweening()
	{
		if(m_isLoof) {
			mCanvasGroup.alpha = m_fAlphaFrom;
			// m_isLoof wins when both flags are set. This loop restarts from m_fAlphaFrom each
			// cycle, while the smooth one below goes back and forth. With neither flag set, the
			// first fade is the only one.
			LeanTween.alphaCanvas(mCanvasGroup , m_fAlphaTo, m_fDuration).setEase(Loof_animationCurve).setLoopClamp();
		}
		else if( m_isLoofSmooth ) {
			mCanvasGroup.alpha = m_fAlphaFrom;
			LeanTween.alphaCanvas(mCanvasGroup , m_fAlphaTo, m_fDuration).setEase(Loof_animationCurve).setLoopPingPong();
		}
	}
}
