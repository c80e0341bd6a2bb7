// Replacement for NGUI: Localization (texts per language) and UILocalize (a label or sprite named by a key).
using UnityEngine;

public static class Localization
{
	static string sLanguage = "English";

	// Changing the language re-localises every active UILocalize.
	public static string language
	{
		get { return sLanguage; }
		set
		{
			if (sLanguage == value) return;
			sLanguage = value;
			foreach (UILocalize loc in Object.FindObjectsOfType<UILocalize>()) loc.OnLocalize();
		}
	}

	// The text of key in the current language: no language texts ship here, so the key itself.
	public static string Get(string key)
	{
		return key;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted;

	void OnEnable() { if (mStarted) OnLocalize(); }

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	// Sets the label's text (or the sprite's name) to the key's text; an empty key takes the label's text.
	public void OnLocalize()
	{
		UILabel lbl = GetComponent<UILabel>();
		if (string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		if (string.IsNullOrEmpty(key)) return;
		string val = Localization.Get(key);
		if (lbl != null) lbl.text = val;
		else
		{
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = val;
		}
	}
}
