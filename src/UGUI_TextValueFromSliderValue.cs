/*
 * Writes a slider's float value as plain text into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_TextValueFromSliderValue : MonoBehaviour
{
	private Text myText;



	void Awake()
	{
		myText = GetComponent<Text>();
	}
	


	public void onSliderValueChanged_TextChange(float newValue_)
	{
		myText.text = newValue_.ToString();
	}
}
