using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of scene "BkgndScroller"; its children are the stars. A scroll moves every star up or down
/// the screen at up to maxSpeedOfStars times its scale factor, wrapping round at the screen's
/// edges and fading near them. A timed scroll speeds up and slows down again over scrollingTime;
/// an endless one speeds up over scrollingTime and runs until scrollingStop.
/// </summary>
public class StarBkgndScroller : MonoBehaviour
{
	public float scrollingTime = 1f;
	public float maxSpeedOfStars = 10f;

	List<ATinyStar> m_Stars = new List<ATinyStar>();
	bool m_isScrolling = false;
	bool m_isInfinity = false;
	float m_fDir = 1f;
	float m_fElapsed = 0f;

	void Awake()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			ATinyStar _star = new ATinyStar();
			_star.gameObject = transform.GetChild(i).gameObject;
			Vector3 _pos = _star.gameObject.transform.position;
			_star.upsidePos = new Vector3(_pos.x, gameConfig.stage.maxStagePosy, _pos.z);
			_star.downsidePos = new Vector3(_pos.x, gameConfig.stage.minStagePosy, _pos.z);
			_star.scaleFactor = _star.gameObject.transform.localScale.x;
			_star.isPlanet = false;
			m_Stars.Add(_star);
		}
	}

	public void scrollingStart(bool _isInfinity, bool _isUp)
	{
		m_isInfinity = _isInfinity;
		m_fDir = _isUp ? 1f : -1f;
		m_fElapsed = 0f;
		m_isScrolling = true;
	}

	public void doInfinityScrollUp()
	{
		scrollingStart(true, true);
	}

	public void doInfinityScrollDown()
	{
		scrollingStart(true, false);
	}

	public void scrollingStop()
	{
		m_isScrolling = false;
	}

	void Update()
	{
		if (!m_isScrolling)
			return;

		m_fElapsed += Time.deltaTime;
		float _fRate = scrollingTime > 0f ? m_fElapsed / scrollingTime : 1f;
		float _fSpeed;
		if (m_isInfinity)
		{
			_fSpeed = maxSpeedOfStars * Mathf.Clamp01(_fRate);
		}
		else
		{
			if (_fRate >= 1f)
			{
				m_isScrolling = false;
				return;
			}
			_fSpeed = maxSpeedOfStars * Mathf.Sin(Mathf.PI * _fRate);
		}

		foreach (ATinyStar _star in m_Stars)
		{
			float _fHeight = _star.upsidePos.y - _star.downsidePos.y;
			Vector3 _pos = _star.gameObject.transform.position;
			float _fY = _pos.y - _star.downsidePos.y + m_fDir * _fSpeed * _star.scaleFactor * Time.deltaTime;
			_fY = Mathf.Repeat(_fY, _fHeight);
			_star.gameObject.transform.position = new Vector3(_pos.x, _star.downsidePos.y + _fY, _pos.z);
			_star.changeAlpha(Mathf.Sin(Mathf.PI * _fY / _fHeight));
		}
	}
}
