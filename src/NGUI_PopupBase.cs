/*
 * Drives a single NGUI popup. Each show call stores one close callback, fills or clears the labels
 * and activates the base widget. It then reveals the close button at once, or after
 * delayOfCloseBtnActive seconds through AppTools.waitThenCallback. The custom-handler variant
 * leaves the close button hidden and passes the popup to the caller, which must later call
 * showCloseButton. onClick_CloseMsgBox hides the widget and fires the stored callback.
 */
using UnityEngine;

/// <summary>
/// ngui popup base
/// </summary>
public class NGUI_PopupBase : MonoBehaviour {

	public UIWidget	baseWidget;
	public UILabel titleLabel;
	public UILabel msgLabel;
	public UIButton closeButton;

	/// <summary>
	/// Holds only the latest callback; a second show before closing replaces the first, which then
	/// never runs.
	/// </summary>
	System.Action m_FN_CallAtPopupClose;
	public float delayOfCloseBtnActive = 2f;
	
	//------------------------------------
	//propertys
	public bool IsActive {
		get {
			// With no base widget assigned, the popup counts as inactive instead of throwing.
			if (null == baseWidget)
				return false;

			return baseWidget.gameObject.activeSelf;
		}
	}

	//------------------------------------
	//public methods
	void Start() {

	}

	public void showPopup(System.Action callWhenClose_) {
		m_FN_CallAtPopupClose = callWhenClose_;

		if (null != titleLabel)
			titleLabel.text = string.Empty;
		if (null != msgLabel)
			msgLabel.text = string.Empty;

		baseWidget.gameObject.SetActive (true);
		closeButton.gameObject.SetActive (false);

		// A delay of exactly zero shows the button at once; any other value, e.g. 2, defers it.
		if (0f == delayOfCloseBtnActive) {
			closeButton.gameObject.SetActive (true);
		}
		else {
			AppTools.waitThenCallback (this, delayOfCloseBtnActive, ()=> {
				closeButton.gameObject.SetActive (true);
			});
		}
	}

	public void showPopup(string title_, string msg_, System.Action callWhenClose_) {
		m_FN_CallAtPopupClose = callWhenClose_;

		if (null != title_ && null != titleLabel)
			titleLabel.text = title_;
		if (null != msg_ && null != msgLabel)
			msgLabel.text = msg_;

		baseWidget.gameObject.SetActive (true);
		closeButton.gameObject.SetActive (false);

		if (0f == delayOfCloseBtnActive) {
			closeButton.gameObject.SetActive (true);
		}
		else {
			AppTools.waitThenCallback (this, delayOfCloseBtnActive, ()=> {
				closeButton.gameObject.SetActive (true);
			});
		}
	}

	public void showPopup_withCustomHandler(string title_, string msg_, System.Action<NGUI_PopupBase> callInside_, System.Action callWhenClose_ ) {
		m_FN_CallAtPopupClose = callWhenClose_;

		if (null != title_)
			titleLabel.text = title_;
		if (null != msg_)
			msgLabel.text = msg_;

		closeButton.gameObject.SetActive (false);
		baseWidget.gameObject.SetActive (true);

		if (null != callInside_)
			callInside_ (this);
	}

	public void setTitleText(string msg_) {
		titleLabel.text = msg_;
	}
	
	public void setMessage(string msg_) {
		msgLabel.text = msg_;
	}

	public void appendMessage(string msg_) {
		msgLabel.text += msg_;
	}

	public void showCloseButton() {
		//use when custom handler on
		closeButton.gameObject.SetActive (true);
	}
	
	//------------------------------------
	//delegates
	public void onClick_CloseMsgBox() {
		baseWidget.gameObject.SetActive (false);

		if (null != m_FN_CallAtPopupClose) {
			// The field is cleared before invoking, so the callback runs once per show, and a show
			// called from inside it keeps its new callback.
			System.Action fn = m_FN_CallAtPopupClose;
			m_FN_CallAtPopupClose = null;
			fn ();
		}
	}

}
