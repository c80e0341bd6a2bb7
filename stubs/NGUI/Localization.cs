// Replacement for NGUI: Localization (texts per language) and UILocalize (a label or sprite named by a key).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, Dictionary<string, string>> sTexts = new Dictionary<string, Dictionary<string, string>>();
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

	// Loads one language's texts (key -> text).
	public static void Set(string languageName, Dictionary<string, string> dictionary)
	{
		sTexts[languageName] = dictionary;
	}

	public static bool Exists(string key)
	{
		Dictionary<string, string> d;
		return key != null && sTexts.TryGetValue(sLanguage, out d) && d.ContainsKey(key);
	}

	// The text of key in the current language; the key itself when there is none.
	public static string Get(string key)
	{
		return Exists(key) ? sTexts[sLanguage][key] : key;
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
