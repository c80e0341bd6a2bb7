// Replacement for NGUI: UITweener and the Tween* classes; they animate in Update on the engine's frames.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWait;
	float mFactor;
	float mDirection = 1f;

	float amountPerDelta { get { return duration > 0f ? mDirection / duration : 1000f * mDirection; } }

	void Update() { DoUpdate(); }

	void DoUpdate()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		// In this stub the starting frame's dt still advances mFactor below, and Play runs this at
		// once; NGUI's UITweener counts the starting frame as zero time, so its tween begins
		// exactly at the from value.
		if (!mStarted) { mStarted = true; mWait = delay; }
		if (mWait > 0f) { mWait -= dt; return; }

		mFactor += amountPerDelta * dt;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mFactor = Mathf.Clamp01(mFactor);
			mDirection = -mDirection;
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else Sample(mFactor, false);
	}

	// Runs the finish handlers from a swapped-out list, so they may Begin or set new handlers; then they are
	// registered again after any handlers set meanwhile.
	void Finish()
	{
		UITweener before = current;
		current = this;
		List<EventDelegate> ran = onFinished;
		onFinished = new List<EventDelegate>();
		try { EventDelegate.Execute(ran); }
		finally
		{
			foreach (EventDelegate del in ran) EventDelegate.Add(onFinished, del);
			current = before;
		}
	}

	void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled) { enabled = true; mStarted = false; }
		DoUpdate();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	// Gets or adds T on go and sets it to run forward once from the start.
	public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.delay = delay;
		comp.style = Style.Once;
		comp.animationCurve = null;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}

	// A zero duration applies the end value at once and leaves the tween disabled.
	protected static T EndIfInstant<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		// Only a UIRect is used in this stub: without one, the value reads 1 and sets are lost;
		// NGUI's TweenAlpha also drives a SpriteRenderer or the renderer's material.
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
		comp.from = comp.value;
		comp.to = alpha;
		return EndIfInstant(comp, duration);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return EndIfInstant(comp, duration);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return EndIfInstant(comp, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return EndIfInstant(comp, duration);
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.width = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
		comp.from = widget.width;
		comp.to = width;
		return EndIfInstant(comp, duration);
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight comp = Begin<TweenHeight>(widget.gameObject, duration);
		comp.from = widget.height;
		comp.to = height;
		return EndIfInstant(comp, duration);
	}
}
