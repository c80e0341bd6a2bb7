/*
 * Stores one callback through init and calls it from onClikc.
 */
using UnityEngine;
using System;

public class UGUI_ButtonControl : MonoBehaviour
{
	private Action call_whenButtonClick;

	public void init(Action _ac)
	{
		call_whenButtonClick = _ac;
	}

	public void onClikc()
	{
		call_whenButtonClick();
	}
}
