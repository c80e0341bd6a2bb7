/*
 * Binds a Toggle to a boolean option with a default value and owner callbacks. Awake finds the
 * toggle and label and installs no-op callbacks. init stores the default and callbacks, then reset
 * sets the toggle to that default. When the toggle changes, valueChanged reads isOn, and
 * applyValue lets the label callback rewrite the text before the value callback runs.
 */
using UnityEngine;
using UnityEngine.UI;


public class UGUI_ToggleOptionControl : MonoBehaviour
{
	public delegate bool DelegateOfCallWhenValueLabelChanged(ref string targetStr_, bool currentValue_);


	[HideInInspector]
	public bool defaultValue;
	public bool needRestartAtChange;
	
	[HideInInspector]
	public bool currentValue;
	public Text targetLabel;
	public Toggle targetToggle;

	private System.Action<bool, bool>					call_whenValueChanged;
	private DelegateOfCallWhenValueLabelChanged			call_whenLabelChanged;

	
	// Use this for initialization
	void Awake()
	{
		// find components...
		if(targetToggle == null) {
			targetToggle = gameObject.GetComponent<Toggle>();
		}
		if(targetLabel == null) {
			targetLabel = gameObject.GetComponentInChildren<Text>();
		}

		// don't care param callbacks initiation
		call_whenValueChanged = new System.Action<bool, bool>(dummy_ValueChanged);
		// The default label callback returns false, so the label text is left alone until init
		// supplies one.
		call_whenLabelChanged = new DelegateOfCallWhenValueLabelChanged(dummy_LabelChanged);
	}
	
	
	void dummy_ValueChanged(bool value_, bool needRestart_)
	{
		// nothing do now...
	}
	
	bool dummy_LabelChanged(ref string targetStr_,
							bool currentValue_)
	{
		// nothing do now...
		return false;
	}
	
	
	public void init(bool defaultValue_,
					 System.Action<bool, bool> cbValueChanged_,
					 DelegateOfCallWhenValueLabelChanged cbValueTextChanged_ = null)
	{
		defaultValue = defaultValue_;
		call_whenValueChanged = cbValueChanged_;
		if(cbValueTextChanged_ != null) {
			call_whenLabelChanged = cbValueTextChanged_;
		}
		
		// set to default
		reset();
	}
	

	
	protected void applyValue()
	{
		string targetStr = targetLabel.text;
		// The callback receives the current label text by ref, and its return value decides
		// whether the rewritten text is kept.
		if(this.call_whenLabelChanged(ref targetStr, currentValue)) {
			targetLabel.text = targetStr;
		}
		
		call_whenValueChanged(currentValue, needRestartAtChange);
	}
	
	
	
	public void valueChanged()
	{
		currentValue = targetToggle.isOn;
		applyValue();
	}
	
	public void setValue_byCode(bool value_)
	{
		this.currentValue = value_;
		// Only sets state; unlike valueChanged, no callback is called here.
		targetToggle.isOn = value_;
	}
	
	
	public void reset()
	{
		setValue_byCode(defaultValue);
	}
}
