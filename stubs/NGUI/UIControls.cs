// Replacement for NGUI: UIButton, UIToggle and UISlider, which react to the OnClick that UICamera sends.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public GameObject tweenTarget;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] protected string mNormalSprite;
	[SerializeField] protected string mDisabledSprite;
	[SerializeField] protected bool mEnabledState = true;

	// Off when the component is disabled, isEnabled was cleared or its collider is off.
	public bool isEnabled
	{
		get
		{
			if (!enabled || !mEnabledState) return false;
			Collider2D c = GetComponent<Collider2D>();
			return c == null || c.enabled;
		}
		set
		{
			mEnabledState = value;
			Collider2D c = GetComponent<Collider2D>();
			if (c != null) c.enabled = value;
			UpdateSprite();
		}
	}

	// The normal sprite defaults to the one the target shows.
	public string normalSprite
	{
		get
		{
			UISprite sp = TargetSprite();
			if (string.IsNullOrEmpty(mNormalSprite) && sp != null) mNormalSprite = sp.spriteName;
			return mNormalSprite;
		}
		set { mNormalSprite = value; UpdateSprite(); }
	}
	public string disabledSprite { get { return mDisabledSprite; } set { mDisabledSprite = value; UpdateSprite(); } }

	UISprite TargetSprite() { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>(); }

	// Shows the sprite for the current state on the target.
	void UpdateSprite()
	{
		string name = isEnabled ? normalSprite : mDisabledSprite;
		UISprite sp = TargetSprite();
		if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;
	bool mStarted;

	// Before Start a new value only changes startsActive; Start then applies it and notifies once.
	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set { if (!mStarted) startsActive = value; else if (mValue != value) Set(value); }
	}

	void Start()
	{
		mStarted = true;
		Set(startsActive);
	}

	void Set(bool state)
	{
		mValue = state;
		UIToggle before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}

	void OnClick()
	{
		Collider2D c = GetComponent<Collider2D>();
		if (enabled && (c == null || c.enabled)) value = !value;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UISlider : UIProgressBar { }
