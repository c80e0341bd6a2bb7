/*
 * Wraps a UI Slider, exposing its value and forwarding value changes to a callback set by init.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UGUI_SlideControll : MonoBehaviour
{
	public Slider mySlider;

	private Action call_whenSlideClick;

	//	getter
	public float value
	{
		get { return mySlider != null ? mySlider.value : 0; }
	}

	public void Awake()
	{
		findSlider();
	}

	/// <summary>
	/// An assigned slider is kept; otherwise a child slider is searched first, then one on this
	/// object, and value reads 0 if none is found.
	/// </summary>
	void findSlider()
	{
		if (mySlider == null)
		{
			mySlider = gameObject.GetComponentInChildren<Slider>();
			if (mySlider == null)
			{
				mySlider = gameObject.GetComponent<Slider>();
			}
		}
	}

	public void init(Action _ac)
	{
		call_whenSlideClick = _ac;
	}

	public void onValueChange()
	{
		call_whenSlideClick();
	}
}
