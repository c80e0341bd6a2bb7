using System;
using UnityEngine;

/// <summary>
/// Debug helpers; dmsg carries the library's own debug lines.
/// </summary>
public static class dbgex {
	public static Action<string> dmsg = null;

	public static void checkRunningDevice()
	{
		string _msg = string.Format("device: {0}, {1}x{2}, {3}", Application.platform, Screen.width, Screen.height, Application.systemLanguage);
		Debug.Log(_msg);
		if (dmsg != null)
			dmsg(_msg);
	}

	public static string double2str(double _v)
	{
		return _v.ToString("F3");
	}

	public static string float2str(float _v)
	{
		return _v.ToString("F3");
	}
}
