/*
 * Mirrors log messages from two events into a scrolling list of pooled item objects under
 * logListParent. Event handlers only queue each string, and LateUpdate drains the queue once per
 * frame, turning each string into an activated pooled item. Before draining, it deactivates the
 * whole list once it holds 100 items. copyToClipboard joins the labels of the list's children into
 * one text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UGUI_AppLogView : MonoBehaviour
{
	public GameObject logItemPrefab;
	public RectTransform logListParent;
	private MibeniaObjectPool2 mObjectQ;
	private List<string> mLogStrQ;


	// Use this for initialization
	void Awake()
	{
		mLogStrQ = new List<string>();
		mObjectQ = new MibeniaObjectPool2(logListParent.transform);
		// Existing children are removed before the pool is filled, so the list starts empty.
		AppTools.destroyAllChildOf(logListParent.transform);
		mObjectQ.addNewPool(logItemPrefab,
							logListParent.transform,
							100);

		// Both subscriptions are undone in OnDestroy, so these events stop calling into a
		// destroyed view.
		dbgex.dmsg += addStringToLabel;
		uiReact.applog += addStringToLabel;
	}

	void OnDestroy()
	{
		dbgex.dmsg -= addStringToLabel;

		uiReact.applog -= addStringToLabel;
	}


	void LateUpdate()
	{
		if(mObjectQ == null) {
			return;
		}

		// At 100 active items the list is cleared all at once rather than trimmed, so the next
		// message starts a fresh list.
		if(mObjectQ.activeObjectCount(logItemPrefab) > 99) {
			mObjectQ.deactiveAllObjectInQuene();
		}

		if(mLogStrQ.Count > 0) {
			for(int si = 0; si < mLogStrQ.Count; ++si) {
				directAddStringToLabel(mLogStrQ[si]);
			}
			mLogStrQ.Clear();
		}
	}


	void addStringToLabel(string value_)
	{
		mLogStrQ.Add(value_);
	}


	void directAddStringToLabel(string value_)
	{
		GameObject getGO = mObjectQ.getObject(logItemPrefab, Vector3.zero, false);

		RectTransform getRT = getGO.GetComponent<RectTransform>();
		// Anchored position, rotation and scale are reset after reparenting, so every item sits at
		// the same local origin and size.
		getRT.SetParent(logListParent.transform);
		getRT.anchoredPosition3D = Vector3.zero;
		getRT.localRotation = Quaternion.identity;
		getRT.localScale = Vector3.one;

		getGO.layer = logListParent.gameObject.layer;

		getGO.SetActive(true);

		// set value
		UGUI_AppLog apLog = getGO.GetComponent<UGUI_AppLog>();
		apLog.addMessage(value_);
	}


	public void copyToClipboard()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);

		Transform trParent = logListParent.transform;
		for(int ni = 0; ni < trParent.childCount; ++ni) {
			Transform trChild = trParent.GetChild(ni);
			if(trChild) {
				UGUI_AppLog apLog = trChild.GetComponent<UGUI_AppLog>();
				sb.AppendLine(apLog.msgLabel.text);
			}
		}

		UniClipboard.SetText(sb.ToString());
	}
}
