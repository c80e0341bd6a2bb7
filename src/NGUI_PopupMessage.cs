/*
 * Same flow as the popup base, bound to a general message box. showMsgBox stores a close callback
 * and writes only non-null title and message text, so a null keeps the previous text. It reveals
 * the close button after activeBtnDelayTime seconds, or at once when that is zero.
 */
using UnityEngine;

/// <summary>
/// NGUI_PopupMessage
/// </summary>
public class NGUI_PopupMessage : MonoBehaviour {

	//use general msg-box
	[Header ("GENERAL MSG BOX")]
	public UIWidget	generalMsgWidget;
	public UILabel genTitleLabel;
	public UILabel genMsgLabel;
	public UIButton	genMsgClosebutton;

	System.Action generalMsgWidget_CallWhenClose;

	public float activeBtnDelayTime = 2f;

	//------------------------------------
	void Start() {

	}

	public bool isMsgBoxOn() {
		return generalMsgWidget.gameObject.activeSelf;
	}

	public void showMsgBox(string title_, string msg_, System.Action callWhenClose_) {
		generalMsgWidget_CallWhenClose = callWhenClose_;

		if (null != title_)
			genTitleLabel.text = title_;

		if (null != msg_)
			genMsgLabel.text = msg_;
		
		generalMsgWidget.gameObject.SetActive (true);

		genMsgClosebutton.gameObject.SetActive (false);

		if (0f == activeBtnDelayTime) {
			genMsgClosebutton.gameObject.SetActive (true);
		}
		else {
			AppTools.waitThenCallback (this, activeBtnDelayTime, ()=> {
				genMsgClosebutton.gameObject.SetActive (true);
			});
		}
	}

	public void showMsgBox_withCustomEvent(string title_, string msg_, System.Action<NGUI_PopupMessage> callInside_, System.Action callWhenClose_ ) {
		generalMsgWidget_CallWhenClose = callWhenClose_;
		
		if (null != title_)
			genTitleLabel.text = title_;
		
		if (null != msg_)
			genMsgLabel.text = msg_;
		
		// Custom-event mode keeps the close button hidden; the callInside_ handler receives this
		// box and must call showCloseButton to let the user dismiss it.
		genMsgClosebutton.gameObject.SetActive (false);
		generalMsgWidget.gameObject.SetActive (true);
		
		if (null != callInside_)
			callInside_ (this);
	}
	
	public void changeTitle(string msg_) {
		genTitleLabel.text = msg_;
	}
	
	public void addMainMessage(string msg_) {
		// Appends to the current message rather than replacing it; changeMainMessage replaces it.
		genMsgLabel.text += msg_;
	}
	
	public void changeMainMessage(string msg_) {
		genMsgLabel.text = msg_;
	}
	
	public void showCloseButton() {
		//use when custom handler on
		genMsgClosebutton.gameObject.SetActive (true);
	}

	//------------------------------------
	//delegates
	public void onClick_CloseMsgBox() {
		generalMsgWidget.gameObject.SetActive (false);

		if (null != generalMsgWidget_CallWhenClose) {
			// Cleared before invoking, so the callback fires once and a new box opened from within
			// it keeps its own callback.
			System.Action fn = generalMsgWidget_CallWhenClose;
			generalMsgWidget_CallWhenClose = null;
			fn ();
		}
	}

}
