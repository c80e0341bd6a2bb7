// Replacement for NGUI: UICamera, the event camera; Click(go) is the stand-in's own entry for pressing a widget.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public LayerMask eventReceiverMask = -1;

	// The Camera of the first active UICamera, as NGUI's mainCamera; null when there is none.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in Object.FindObjectsOfType<UICamera>())
			{
				Camera cam = uc.enabled ? uc.GetComponent<Camera>() : null;
				if (cam != null) return cam;
			}
			return null;
		}
	}

	// Presses go as NGUI's camera would after a touch on it: sends OnClick to its components (UIButton
	// then runs its onClick). Refused when go is inactive, its collider is off, or no enabled UICamera
	// receives its layer (with no UICamera in the scene any layer is received). Returns whether sent.
	public static bool Click(GameObject go)
	{
		if (!Receives(go)) return false;
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// A drag over go by delta as a finger would make it (stand-in's own): OnPress(true), OnDrag(delta),
	// OnPress(false); refused as Click is.
	public static bool Drag(GameObject go, Vector2 delta)
	{
		if (!Receives(go)) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	static bool Receives(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		bool anyCamera = false, received = false;
		foreach (UICamera uc in Object.FindObjectsOfType<UICamera>())
		{
			if (!uc.enabled) continue;
			anyCamera = true;
			if ((uc.eventReceiverMask.value & (1 << go.layer)) != 0) received = true;
		}
		if (anyCamera && !received) return false;
		Collider2D c = go.GetComponent<Collider2D>();
		return c == null || c.enabled;
	}
}
