/*
 * Shows a frame rate on this object's Text, refreshed every frequency seconds by a coroutine.
 * Update adds each frame's timeScale / deltaTime to accum and counts the frame. The coroutine
 * averages those, tracks the minimum and maximum, counts samples per 10-fps band, writes the text
 * and colour, then zeroes accum and nowFrames for the next window. OnEnable and Start both start
 * the coroutine only when none is held, and OnDisable stops and forgets it, so re-enabling
 * restarts it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UGUI_ShowFPS : MonoBehaviour
{
	public bool	 detailedFps = true;
	public bool	 updateColor = true;
	public float frequency = 0.5f;
	public int	 nbDecimal = 1;

	private float accum;
	private int	  nowFrames;
	private float fps = 60.0f;
	private float maxFrames = 0;
	private float minFrames = 60.0f;

	private int fps10Cnt = 0;	// under  10 fps
	private int fps20Cnt = 0;	// under  20 fps
	private int fps30Cnt = 0;	// under  30 fps
	private int fps40Cnt = 0;	// under  40 fps
	private int fps50Cnt = 0;	// under  50 fps

	private int mFpsSumCnt = 1;
	private int mFpsSum = 60;
	private Color color = Color.white;
	private System.Text.StringBuilder mSbFPS = new System.Text.StringBuilder();

	private Text mLabel;
	private Coroutine mCrtUpdateFPS;


	void Awake()
	{
		mLabel = GetComponent<Text>();
	}

	void OnEnable()
	{
		mLabel = GetComponent<Text>();
		if(mCrtUpdateFPS == null) {
			mCrtUpdateFPS = StartCoroutine(FPS());
		}
	}
	
	void OnDisable()
	{
		if(mCrtUpdateFPS != null) {
			StopCoroutine(mCrtUpdateFPS);
			mCrtUpdateFPS = null;
		}
	}
	

	// Use this for initialization
	void Start() 
	{
		if(mCrtUpdateFPS == null) {
			mCrtUpdateFPS = StartCoroutine(FPS());
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
		// Example: at 60 frames per second and timeScale 1, each frame adds about 60, so 30 frames
		// add 1800 and average to 60.
		accum += Time.timeScale/ Time.deltaTime;
		++nowFrames;
	}
	
	IEnumerator FPS()
	{
		while(true) {
			// build string
			mSbFPS.Remove(0, mSbFPS.Length);
			// If no frame was counted since the last sample, there is nothing to read yet.
			if(nowFrames == 0) {
				yield return new WaitForSeconds(frequency);
				continue;
			}
			fps = accum / nowFrames;
			mFpsSum += nowFrames;
			// mFpsSumCnt starts at 1, so the band ratios divide by the samples taken plus one.
			++mFpsSumCnt;

			if(detailedFps) {
				// zone
				if(fps > maxFrames) {
					maxFrames = fps;
				}
				if(fps < minFrames) {
					minFrames = fps;
				}

				// Bands include their upper bound and never overlap: 25 fps counts only under 30,
				// and anything above 50 falls in no band.
				if(fps <= 10.0f) {
					++fps10Cnt;
				}
				else if(fps <= 20.0f) {
					++fps20Cnt;
				}
				else if(fps <= 30.0f) {
					++fps30Cnt;
				}
				else if(fps <= 40.0f) {
					++fps40Cnt;
				}
				else if(fps <= 50.0f) {
					++fps50Cnt;
				}

				mSbFPS.AppendFormat("{0:f2}\n({1:f2}~{2:f2})", fps, minFrames, maxFrames);
				
				if(detailedFps) {
					mSbFPS.AppendFormat("\n9fps:{0}({1:f2})\n19fps:{2}({3:f2})\n29fps:{4}({5:f2})\n39fps:{6}({7:f2})\n49fps:{8}({9:f2})", 
				                fps10Cnt, (float)fps10Cnt / (float)mFpsSumCnt,
								fps20Cnt, (float)fps20Cnt / (float)mFpsSumCnt,
								fps30Cnt, (float)fps30Cnt / (float)mFpsSumCnt,
								fps40Cnt, (float)fps40Cnt / (float)mFpsSumCnt,
								fps50Cnt, (float)fps50Cnt / (float)mFpsSumCnt);
				}
			}
			else {
				mSbFPS.AppendFormat("{0:f2}", fps);
			}

			if(updateColor) {
				// 30 and above shows green, above 10 up to below 30 red, and 10 or lower yellow.
				if(fps >= 30) {
					color = Color.green;
				}
				else if(fps > 10) {
					color = Color.red;
				}
				else {
					color = Color.yellow;
				}
			}
			else {
				color = Color.white;
			}

			accum	 = 0.0f;
			nowFrames= 0;

			mLabel.color = color;
			mLabel.text = mSbFPS.ToString();

			yield return new WaitForSeconds(frequency);
		}
	}
}
