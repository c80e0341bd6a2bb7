// Replacement for NGUI: UISpriteAnimation, stepping the UISprite on its object through frames over time.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	// The stand-in's own: the frame sprite names (NGUI takes the atlas's names starting with namePrefix).
	public List<string> spriteNames = new List<string>();

	bool mActive = true;
	float mDelta;
	int mIndex;

	public int frameIndex { get { return mIndex; } set { mIndex = value; } }

	void Update()
	{
		if (!mActive || spriteNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= spriteNames.Count) { mIndex = 0; mActive = loop; }
			if (mActive) Show();
		}
	}

	void Show()
	{
		UISprite sp = GetComponent<UISprite>();
		if (sp != null && mIndex < spriteNames.Count) sp.spriteName = spriteNames[mIndex];
	}

	public void Pause() { mActive = false; }

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		Show();
	}
}
