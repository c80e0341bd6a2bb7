/*
 * Maps a stepped UI Scrollbar onto a number between minValue and maxValue, shows it on a label and
 * reports it through a callback. Awake finds missing references, fixes the step count and installs
 * default callbacks; init then supplies the owner's callbacks. Moving the bar recomputes
 * currentValue from the bar position, while setValue moves the bar from a number. Both rebuild the
 * label and raise the change callback with needRestartAtChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_NumberOptionScrollbarControl : MonoBehaviour
{
	public delegate void DelegateOfCallWhenValueLabelChanged(ref string targetStr_, float currentValue_, float minValue_, float maxValue_);

	[HideInInspector]
	public float defaultValue;
	public bool needRestartAtChange;
	public float minValue = 0;
	public float maxValue = 1f;
	public int scrollbarSteps = 3;
	public string suffixString = string.Empty;

	[HideInInspector]
	public float currentValue;
	public Scrollbar sbMain;
	public Text valueLabel;

	System.Action<float, bool>						callWhenValueChanged;
	DelegateOfCallWhenValueLabelChanged				callWhenValueLabelChanged;

	void Awake()
	{
		if(sbMain == null) {
			sbMain = transform.gameObject.GetComponentInChildren<Scrollbar>();
		}
		if(valueLabel == null) {
			valueLabel = transform.Find("txt_value").gameObject.GetComponent<Text>();
		}

		if(scrollbarSteps == 0) {
			// Zero steps means one step per whole number: min 0 and max 10 give 11 steps.
			scrollbarSteps = (int)maxValue - (int)minValue + 1;
		}

		sbMain.numberOfSteps = scrollbarSteps;

		callWhenValueLabelChanged = new DelegateOfCallWhenValueLabelChanged(updateValueLabelString);
		callWhenValueChanged = new System.Action<float, bool>(dummyValueChanged);
	}

	void Start()
	{
		// Runs once after Awake, so a suffix of "%" is shown as " %".
		suffixString = " " + suffixString;
	}

	void dummyValueChanged(float v_, bool b_) { }

	void updateValueLabelString(ref string targetStr_,
								float currentValue_, float minValue_, float maxValue_)
	{
		targetStr_ = currentValue.ToString() + suffixString;
	}




	public void init(float defaultValue_, System.Action<float, bool> cbValueChanged_,
						DelegateOfCallWhenValueLabelChanged cbValueTextChanged_ = null
					)
	{
		defaultValue = defaultValue_;
		// This first recompute still reports to the callback held before the assignment below,
		// which after Awake is the no-op one.
		scrollbar_valueChanged_byUI();
		callWhenValueChanged = cbValueChanged_;
		if(cbValueTextChanged_ != null) {
			callWhenValueLabelChanged = cbValueTextChanged_;
		}
	}


	public void scrollbar_valueChanged_byUI()
	{
		// Example: min 0, max 10 and the bar at 0.3 give 3.
		this.currentValue = (maxValue - minValue) * sbMain.value + minValue;
		
		string newTargetStr = string.Empty;	// something new ...
		this.callWhenValueLabelChanged(ref newTargetStr,
										this.currentValue,
										this.minValue,
										this.maxValue
										);
		valueLabel.text = newTargetStr;
		
		callWhenValueChanged(currentValue, needRestartAtChange);
	}


	public void setValue(float num_)
	{
		// Writing 0 directly means a number equal to the minimum never divides 0 by 0 when min
		// equals max.
		if(num_ == minValue) {
			sbMain.value = 0;
		}
		else {
			sbMain.value = (num_ - minValue) / (maxValue - minValue);
		}

		string newTargetStr = string.Empty;	// something new ...
		this.callWhenValueLabelChanged(ref newTargetStr,
										this.currentValue,
										this.minValue,
										this.maxValue
										);
		valueLabel.text = newTargetStr;
		
		callWhenValueChanged(num_, needRestartAtChange);
	}



	public void reset()
	{
		setValue(defaultValue);
	}
}
