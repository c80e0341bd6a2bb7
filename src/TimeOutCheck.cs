using UnityEngine;

/// <summary>
/// A timeout in milliseconds of unscaled time: start or restart it, then ask isEnd.
/// A timer never started is not active and not ended.
/// </summary>
public class TimeOutCheck
{
	float m_fDurationMs;
	float m_fStartTime;
	bool m_isActive = false;

	public TimeOutCheck(float _fDurationMs)
	{
		m_fDurationMs = _fDurationMs;
	}

	public void start()
	{
		m_fStartTime = Time.unscaledTime;
		m_isActive = true;
	}

	public void restart()
	{
		start();
	}

	public bool isActive()
	{
		return m_isActive;
	}

	/// <summary>
	/// With _stopWhenEnd, an ended timer also stops being active.
	/// </summary>
	public bool isEnd(bool _stopWhenEnd = false)
	{
		bool _isEnd = m_isActive && (Time.unscaledTime - m_fStartTime) * 1000f >= m_fDurationMs;
		if (_isEnd && _stopWhenEnd)
			m_isActive = false;
		return _isEnd;
	}
}
