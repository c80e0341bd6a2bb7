/*
 * A loading screen that starts loading the next scene in the background and drives a logo progress
 * bar from its progress. Start records the load start time and launches CRT_ShowLogo. That
 * coroutine feeds load progress into setProgressValue and stamps the first-phase time once loading
 * reaches 0.9. Update shows the elapsed time when showNumber is set. The remaining coroutines fade
 * the logo colours over 0.3 seconds or flash a white overlay for one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class dev_title : MonoBehaviour {

	public bool showNumber; // 숫자 노출 여부.

	public Text txtTimer;

	private float m_startTime;

	private bool m_TransitionIsDone = false;

	public Image fullWhiteFlash;
	public Image logFullBG;
	public Image logoProgressBarBg;
	public Image logoProgressBar;

	public string nextSceneName;

	Color m_bgDefaultColor = new Color32(100,100,100,255);

	AsyncOperation mSceneLoadOp = new AsyncOperation();
	public Text progressData;


	public AudioClip introSound;
	// Use this for initialization
	void Start () {

		// 시작 시간.
		gameData.instPlayData.loading_StartedTime = System.DateTime.Now.Ticks;

		StartCoroutine (this.CRT_ShowLogo ());


		MobileInsight_Wrap.init ();

	}

	void reset()
	{
		m_startTime = Time.time;

		m_TransitionIsDone = false;

		// Returns the bar to empty with a grey background and shows the debug text only when
		// showNumber is set.
		logoProgressBar.fillAmount = 0;
		logoProgressBarBg.color = m_bgDefaultColor;

		txtTimer.gameObject.SetActive (showNumber);
		progressData.gameObject.SetActive (showNumber);

	}

	void setProgressValue(float nv_)
	{
		// Both colours move with the same value: at 0.5 the background is halfway from grey to
		// white and the bar halfway from white to black.
		logoProgressBarBg.color = Color.Lerp (
			m_bgDefaultColor,
			Color.white,
			nv_);
		logoProgressBar.color = Color.Lerp (
			Color.white,
			Color.black,
			nv_
		);

		logoProgressBar.fillAmount = nv_;
	}


	IEnumerator CRT_ShowLogo()
	{

		mSceneLoadOp = SceneManager.LoadSceneAsync (nextSceneName, LoadSceneMode.Single);

		while (mSceneLoadOp.progress < 0.9f) {          
			// Maps load progress onto the first 30% of the bar; progress 0.5 fills it to 0.15.
			setProgressValue (Mathf.Lerp(0,0.3f,mSceneLoadOp.progress));
			yield return null;
		}
		gameData.instPlayData.loading_FirstPhaseDoneTime = System.DateTime.Now.Ticks;
	}

	IEnumerator CRT_ChangeLogoPlay()
	{

		logFullBG.color = Color.black;

		LeanTween.color (logFullBG.rectTransform, Color.white, 0.3f);

		LeanTween.color (logoProgressBarBg.rectTransform, Color.white, 0.3f);
		LeanTween.color (logoProgressBar.rectTransform, Color.black, 0.3f).setOnComplete(
			() =>
			{
				// The flag is set only when the bar's colour tween finishes.
				m_TransitionIsDone = true;
			}
		);
		yield return null;
	}


	IEnumerator CRT_DoFlash()
	{
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		// After two frame ends, shows a half-transparent white overlay for one frame, then clears
		// it.
		fullWhiteFlash.color = new Color (1, 1, 1, 0.5f);
		yield return new WaitForEndOfFrame ();
		fullWhiteFlash.color = new Color (1, 1, 1, 0f);

	}

	// Update is called once per frame
	void Update () {
		// Elapsed seconds since the time reset() stored, shown to three decimals.
		float t = Time.time - m_startTime;
		if (showNumber) {
			txtTimer.text = t.ToString ("n3");
		}



	}



}
