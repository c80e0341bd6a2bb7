// Stand-in for the gree unity-webview plug-in (WebViewObject): holds the URL, its history, the margins and the visibility; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	readonly List<string> history = new List<string>();

	public string Url { get { return history.Count > 0 ? history[history.Count - 1] : null; } }
	public bool Visible { get; private set; }
	public int[] Margins { get; } = new int[4];

	public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView) { }

	public void LoadURL(string url) { history.Add(url); }

	public void SetVisibility(bool v) { Visible = v; }

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Margins[0] = left; Margins[1] = top; Margins[2] = right; Margins[3] = bottom;
	}

	public bool CanGoBack() { return history.Count > 1; }

	public void GoBack()
	{
		if (CanGoBack()) history.RemoveAt(history.Count - 1);
	}
}
