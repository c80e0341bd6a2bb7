using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine timers, hierarchy and ray helpers. The coroutines run on the given host, so
/// deactivating the host cancels them.
/// </summary>
public static class AppTools
{
	public static Coroutine waitThenCallback(this MonoBehaviour _host, float _fSec, Action _callback)
	{
		return _host.StartCoroutine(CRT_waitThenCallback(_fSec, _callback));
	}

	static IEnumerator CRT_waitThenCallback(float _fSec, Action _callback)
	{
		yield return new WaitForSeconds(_fSec);
		_callback();
	}

	/// <summary>
	/// Tests the condition every frame and calls back once, the first time it is true.
	/// </summary>
	public static Coroutine conditionSatisfactionThenCallback(this MonoBehaviour _host, Func<bool> _condition, Action _callback)
	{
		return _host.StartCoroutine(CRT_conditionThenCallback(_condition, _callback));
	}

	static IEnumerator CRT_conditionThenCallback(Func<bool> _condition, Action _callback)
	{
		while (!_condition())
			yield return null;
		_callback();
	}

	/// <summary>
	/// Calls back every frame for the given seconds.
	/// </summary>
	public static Coroutine DurationTimeCallback(MonoBehaviour _host, float _fSec, Action _everyFrame)
	{
		return _host.StartCoroutine(CRT_DurationTimeCallback(_fSec, _everyFrame));
	}

	static IEnumerator CRT_DurationTimeCallback(float _fSec, Action _everyFrame)
	{
		for (float _fTime = 0f; _fTime < _fSec; _fTime += Time.deltaTime)
		{
			_everyFrame();
			yield return null;
		}
	}

	public static void destroyAllChildOf(Transform _parent)
	{
		for (int i = _parent.childCount - 1; i >= 0; i--)
			UnityEngine.Object.Destroy(_parent.GetChild(i).gameObject);
	}

	/// <summary>
	/// Up to _maxResults hits, nearest first; the unused slots have no collider.
	/// </summary>
	public static RaycastHit2D[] RayHits2D(Vector2 _origin, Vector2 _dir, ContactFilter2D _filter, int _maxResults, float _fDistance)
	{
		RaycastHit2D[] _hits = new RaycastHit2D[_maxResults];
		Physics2D.Raycast(_origin, _dir, _filter, _hits, _fDistance);
		return _hits;
	}

	public static RaycastHit2D RayHit2D(Vector2 _origin, Vector2 _dir, float _fDistance, int _layerMask)
	{
		return Physics2D.Raycast(_origin, _dir, _fDistance, _layerMask);
	}

	/// <summary>
	/// NGUI EventDelegates that call a public method by name with the given parameters.
	/// </summary>
	public static class NGUI_Button
	{
		public static EventDelegate.Parameter makeParam(UnityEngine.Object _obj, Type _expectedType)
		{
			EventDelegate.Parameter _param = new EventDelegate.Parameter(_obj, null);
			_param.expectedType = _expectedType;
			return _param;
		}

		public static EventDelegate makeEventDele(MonoBehaviour _target, string _methodName, EventDelegate.Parameter[] _params = null)
		{
			EventDelegate _dele = new EventDelegate(_target, _methodName);
			if (_params != null)
				_dele.parameters = _params;
			return _dele;
		}
	}
}
