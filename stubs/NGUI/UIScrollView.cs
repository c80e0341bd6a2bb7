// Replacement for NGUI: UIScrollView (moved by code and by drags through UICamera.Drag), UIDragScrollView, UIGrid and UICenterOnChild.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;
	public OnDragNotification onMomentumMove;

	bool mHasStart;
	Vector3 mStart;
	bool mSpringing;
	bool mDragging;
	bool mMoving;
	Vector3 mSpringTarget;
	float mStrength;
	EventDelegate.Callback mSpringDone;

	// The position the view was laid out at: content sits at its start there, and its centre is the view's centre.
	public Vector3 startPosition
	{
		get
		{
			if (!mHasStart) { mHasStart = true; mStart = transform.localPosition; }
			return mStart;
		}
	}

	void Awake() { mHasStart = false; mStart = startPosition; }

	public void ResetPosition()
	{
		mSpringing = false;
		transform.localPosition = startPosition;
	}

	// NGUI updates the scroll bars from the content position here; the stand-in has no scroll bars.
	public void UpdatePosition() { }

	// A press stops any movement in progress, as a finger on the view would; lifting the finger after a
	// drag lets the view glide to its centred child (onMomentumMove each frame, then onStoppedMoving).
	public void Press(bool pressed)
	{
		if (pressed) { mSpringing = false; mMoving = false; return; }
		if (!mDragging) return;
		mDragging = false;
		mMoving = true;
		UICenterOnChild c = GetComponentInChildren<UICenterOnChild>();
		if (c != null && c.enabled) c.Recenter();
		if (!mSpringing) { mMoving = false; if (onStoppedMoving != null) onStoppedMoving(); }
	}

	// Moves the view by a finger's delta along its axes; the first move of a press reports onDragStarted.
	public void Drag(Vector2 delta)
	{
		if (!mDragging) { mDragging = true; if (onDragStarted != null) onDragStarted(); }
		Vector3 d = delta;
		if (movement == Movement.Horizontal) d.y = 0f;
		if (movement == Movement.Vertical) d.x = 0f;
		transform.localPosition += d;
	}

	// Springs the view to pos over the next frames, then calls done.
	public void SpringTo(Vector3 pos, float strength, EventDelegate.Callback done)
	{
		mSpringTarget = pos;
		mStrength = strength;
		mSpringDone = done;
		mSpringing = true;
	}

	void Update()
	{
		if (!mSpringing) return;
		Vector3 p = Vector3.Lerp(transform.localPosition, mSpringTarget, 1f - Mathf.Exp(-mStrength * Time.unscaledDeltaTime));
		if ((p - mSpringTarget).magnitude < 1f) { p = mSpringTarget; mSpringing = false; }
		transform.localPosition = p;
		if (mMoving && onMomentumMove != null) onMomentumMove();
		if (!mSpringing && mSpringDone != null) mSpringDone();
		if (!mSpringing && mMoving) { mMoving = false; if (onStoppedMoving != null) onStoppedMoving(); }
	}
}

// Hands the presses and drags on its object to the scroll view above it.
public class UIDragScrollView : MonoBehaviour
{
	void OnPress(bool pressed)
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv != null) sv.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv != null) sv.Drag(delta);
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start() { Reposition(); }

	// Lays the children out in one line of cells, in child order.
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public EventDelegate.Callback onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	UIScrollView scrollView
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIScrollView sv = t.GetComponent<UIScrollView>();
				if (sv != null) return sv;
			}
			return null;
		}
	}

	void OnEnable() { Recenter(); }

	// Centres on the active child nearest to the view's centre.
	public void Recenter()
	{
		UIScrollView sv = scrollView;
		if (sv == null) return;
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (sv.transform.localPosition + Offset(sv, t) - sv.startPosition).magnitude;
			if (d < bestDist) { bestDist = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	// Springs the scroll view so that target sits at its centre; onFinished runs when it arrives.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = scrollView;
		if (sv == null || target == null) return;
		mCenteredObject = target.gameObject;
		sv.SpringTo(sv.startPosition - Offset(sv, target), springStrength, () => { if (onFinished != null) onFinished(); });
	}

	// target's offset from the view's origin, in the view's parent space, along the axes the view moves on.
	static Vector3 Offset(UIScrollView sv, Transform target)
	{
		Vector3 o = Vector3.Scale(sv.transform.InverseTransformPoint(target.position), sv.transform.localScale);
		if (sv.movement == UIScrollView.Movement.Horizontal) o.y = 0f;
		if (sv.movement == UIScrollView.Movement.Vertical) o.x = 0f;
		o.z = 0f;
		return o;
	}
}
