/*
 * Works like a number option built on a Slider. The slider's 0..1 value is snapped to
 * scrollbarSteps evenly spaced positions, mapped onto minValue..maxValue, shown through the label
 * callback and reported with needRestartAtChange. manualSetup lets code replace the range and
 * derive the step count from a step size, while manualSetValue and reset move the slider from a
 * number. Awake must run before init, since init replaces the callbacks Awake installs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_NumberOptionSliderControl : MonoBehaviour
{
	public delegate void DelegateOfCallWhenValueLabelChanged(ref string targetStr_, float currentValue_, float minValue_, float maxValue_);

	[HideInInspector]
	public bool NumberOfScrollingOn;
	public float scrollingStepUnit;
	[HideInInspector]
	public float defaultValue;
	public bool needRestartAtChange;
	public float minValue = 0;
	public float maxValue = 1f;
	public int scrollbarSteps = 3;
	public string suffixString = string.Empty;

	[HideInInspector]
	public float currentValue;
	public Slider sbMain;
	public Text valueLabel;

	System.Action<float, bool>						callWhenValueChanged;
	DelegateOfCallWhenValueLabelChanged				callWhenValueLabelChanged;

	void Awake()
	{
		if(sbMain == null) {
			sbMain = transform.gameObject.GetComponentInChildren<Slider>();
		}
		if(valueLabel == null) {
			valueLabel = transform.Find("TXT_SliderValue").gameObject.GetComponent<Text>();
		}

		if(scrollbarSteps == 0) {
			// Zero steps means one step per whole number, so a range of 2 to 6 gives 5.
			scrollbarSteps = (int)maxValue - (int)minValue + 1;
		}

		callWhenValueLabelChanged = new DelegateOfCallWhenValueLabelChanged(updateValueLabelString);
		callWhenValueChanged = new System.Action<float, bool>(dummyValueChanged);
	}

	void Start()
	{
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
		// Recomputes from the slider's present position before the owner's callback is stored, so
		// that first report goes to the previous callback.
		onValueChanged();
		callWhenValueChanged = cbValueChanged_;
		if(cbValueTextChanged_ != null) {
			callWhenValueLabelChanged = cbValueTextChanged_;
		}
	}


	public void manualSetup(float minV_, float maxV_, float incStep_)
	{
		minValue = minV_;
		maxValue = maxV_;
		scrollingStepUnit = incStep_;
		// Example: a range of 0 to 1 with a step of 0.25 gives floor(4) + 1 = 5 positions,
		// counting both ends.
		scrollbarSteps = Mathf.FloorToInt((maxValue - minValue) / scrollingStepUnit) + 1;
	}


	public void manualSetValue(float num_)
	{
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
		manualSetValue(defaultValue);
	}

	public void onValueChanged(float value_)
	{
		// calculate value
		if(scrollbarSteps > 1) {
			// Snapping example: with 3 steps, 0.4 becomes round(0.8) / 2 = 0.5, and the slider is
			// moved to that snapped position. With 1 step or fewer, the raw value is used.
			value_ = (Mathf.Round(value_ * (scrollbarSteps - 1))) / (scrollbarSteps - 1);
			sbMain.value = value_;
		}
		
		currentValue = (maxValue - minValue) * value_ + minValue;
		
		// set label
		string newTargetStr = string.Empty;	// something new ...
		this.callWhenValueLabelChanged(ref newTargetStr,
										this.currentValue,
										this.minValue,
										this.maxValue
										);
		valueLabel.text = newTargetStr;
		
		// callback ...
		callWhenValueChanged(currentValue, needRestartAtChange);
	}

	public void onValueChanged()
	{
		// Overload without a parameter that reads the slider's own value, as init does.
		onValueChanged(sbMain.value);
	}
}
