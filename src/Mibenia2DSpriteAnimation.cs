using System;
using UnityEngine;

/// <summary>
/// Frame animation on the SpriteRenderer of its object. Plays from Start and loops by default;
/// it steps at most one frame per Update, so every index is shown. A run that does not loop stops
/// on its last frame and calls its finish callback once.
/// </summary>
public class Mibenia2DSpriteAnimation : MonoBehaviour
{
	public int framerate = 30;
	public bool loop = true;
	public Sprite[] frames;

	SpriteRenderer m_Renderer;
	int m_iIndex = 0;
	float m_fTime = 0f;
	bool m_isPlaying = false;
	Action m_onFinished;

	public int framesPerSecond { get { return framerate; } set { framerate = value; } }
	public int Gframerate { get { return framerate; } set { framerate = value; } }
	public int GIndex { get { return m_iIndex; } }
	public int SIndex { set { m_iIndex = value; m_fTime = 0f; updateSprite(); } }

	void Start()
	{
		m_isPlaying = true;
	}

	void Update()
	{
		if (!m_isPlaying || frames == null || frames.Length == 0 || framerate <= 0)
			return;

		m_fTime += Time.deltaTime;
		float _fFrameTime = 1f / framerate;
		if (m_fTime < _fFrameTime)
			return;
		m_fTime = Mathf.Min(m_fTime - _fFrameTime, _fFrameTime);

		if (m_iIndex + 1 >= frames.Length)
		{
			if (!loop)
			{
				m_isPlaying = false;
				Action _onFinished = m_onFinished;
				m_onFinished = null;
				if (_onFinished != null)
					_onFinished();
				return;
			}
			m_iIndex = 0;
		}
		else
		{
			m_iIndex++;
		}
		updateSprite();
	}

	void updateSprite()
	{
		if (m_Renderer == null)
			m_Renderer = GetComponent<SpriteRenderer>();
		if (m_Renderer != null && frames != null && m_iIndex >= 0 && m_iIndex < frames.Length)
			m_Renderer.sprite = frames[m_iIndex];
	}

	public void ResetToBeginning()
	{
		m_iIndex = 0;
		m_fTime = 0f;
		updateSprite();
	}

	public void Play(Action _onFinished)
	{
		m_onFinished = _onFinished;
		m_isPlaying = true;
		if (m_Renderer == null)
			m_Renderer = GetComponent<SpriteRenderer>();
		if (m_Renderer != null)
			m_Renderer.enabled = true;
	}

	public void Pause()
	{
		m_isPlaying = false;
	}
}
