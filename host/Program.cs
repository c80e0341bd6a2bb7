// The player's part: loads the boot scene "dev_title" (it goes on to "main"), runs frames at 60 per second
// of game time, and reads typed commands on standard input (the device stand-in); `show` prints the screen
// as text (the renderer stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
	// Frames run after each touch, release, tap half and click, so the game sees it (1/30 s).
	public const int ReactFrames = 2;
	public static int frame;

	public static void Main()
	{
		Scenes.RegisterAll();
		SceneManager.LoadScene("dev_title");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Run(line)) break;
		}
		Application.Quit();
		Console.WriteLine("quit (saved)");
	}

	// One command; false for `quit`.
	public static bool Run(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (a[0])
			{
				case "frames": Frames(int.Parse(a[1])); break;
				case "seconds": Frames((int)Math.Round(F(a[1]) * 60f)); break;
				case "touch": Input.TouchDown(F(a[1]), F(a[2])); Frames(ReactFrames); break;
				case "move": Input.TouchMove(F(a[1]), F(a[2])); Frames(ReactFrames); break;
				case "release": Input.TouchUp(); Frames(ReactFrames); break;
				case "tap":
					Input.TouchDown(F(a[1]), F(a[2]));
					Frames(ReactFrames);
					Input.TouchUp();
					Frames(ReactFrames);
					break;
				case "click": Click(a[1], a.Length > 2 ? int.Parse(a[2]) : 1); Frames(ReactFrames); break;
				case "slide": Slide(a[1], F(a[2])); Frames(ReactFrames); break;
				case "drag": Drag(a[1], F(a[2]), a.Length > 3 ? F(a[3]) : 0f); Frames(ReactFrames); break;
				case "pause": Application.Pause(true); Frames(ReactFrames); break;
				case "resume": Application.Pause(false); Frames(ReactFrames); break;
				case "show": Show(); break;
				case "quit": return false;
				default: Console.WriteLine("commands: frames N, seconds S, touch X Y, move X Y, release, tap X Y, click NAME [N], slide NAME V, drag NAME DX [DY], pause, resume, show, quit"); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("bad arguments: " + line);
		}
		return true;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++, frame++)
			EngineLoop.Frame(1f / 60f);
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static string Path(GameObject go)
	{
		string p = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			p = t.name + "/" + p;
		return p;
	}

	// Hierarchy order: root name, then each level's child index.
	static IEnumerable<T> Sorted<T>(IEnumerable<T> items) where T : Component
	{
		return items.OrderBy(c => Order(c.transform), StringComparer.Ordinal);
	}

	static string Order(Transform t)
	{
		string key = "";
		for (; t.parent != null; t = t.parent)
		{
			int i = 0;
			while (t.parent.GetChild(i) != t) i++;
			key = "/" + i.ToString("D4") + key;
		}
		return t.name + key;
	}

	static bool Named(GameObject go, string name) { return Path(go) == name || Path(go).EndsWith("/" + name); }

	// Presses the n-th (1-based) active button or toggle whose path ends with name, as NGUI's camera
	// would (a UGUI Button or Toggle as its EventSystem would); false when there is none.
	public static bool Click(string name, int n = 1)
	{
		List<GameObject> hits = Sorted(Object.FindObjectsOfType<UIButton>()).Select(b => b.gameObject)
			.Concat(Sorted(Object.FindObjectsOfType<UIToggle>()).Select(t => t.gameObject))
			.Concat(Sorted(Object.FindObjectsOfType<UnityEngine.UI.Selectable>()).Where(s => !(s is UnityEngine.UI.Slider)).Select(s => s.gameObject))
			.Where(go => Named(go, name)).Distinct().ToList();
		if (n < 1 || n > hits.Count)
		{
			Console.WriteLine("click: no active button " + name + (n > 1 ? " #" + n : ""));
			return false;
		}
		bool sent = Press(hits[n - 1]);
		Console.WriteLine("click " + Path(hits[n - 1]) + (hits.Count > 1 ? " (" + n + " of " + hits.Count + ")" : "") + (sent ? "" : ": refused"));
		return sent;
	}

	static bool Press(GameObject go)
	{
		UnityEngine.UI.Button b = go.GetComponent<UnityEngine.UI.Button>();
		UnityEngine.UI.Toggle t = go.GetComponent<UnityEngine.UI.Toggle>();
		if (b != null && b.interactable) b.onClick.Invoke();
		else if (t != null && t.interactable) t.isOn = !t.isOn || (t.group != null && !t.group.allowSwitchOff);
		else return b == null && t == null && UICamera.Click(go);
		return true;
	}

	// Drags the active UGUI slider whose path ends with name to the value.
	public static bool Slide(string name, float value)
	{
		UnityEngine.UI.Slider s = Object.FindObjectsOfType<UnityEngine.UI.Slider>().FirstOrDefault(x => Named(x.gameObject, name));
		if (s == null) { Console.WriteLine("slide: no active slider " + name); return false; }
		s.value = value;
		Console.WriteLine("slide " + Path(s.gameObject) + " to " + s.value.ToString(CultureInfo.InvariantCulture));
		return true;
	}

	// Drags the active draggable object (a scroll view's content) whose path ends with name by dx, dy pixels.
	public static bool Drag(string name, float dx, float dy)
	{
		UIDragScrollView d = Object.FindObjectsOfType<UIDragScrollView>().FirstOrDefault(x => Named(x.gameObject, name));
		bool sent = d != null && UICamera.Drag(d.gameObject, new Vector2(dx, dy));
		Console.WriteLine(d == null ? "drag: no active draggable " + name : "drag " + Path(d.gameObject) + (sent ? "" : ": refused"));
		return sent;
	}

	// The screen as text: the active panels and pop-ups, then every shown label with its path.
	public static void Show()
	{
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "--- frame {0}, {1:F2} s, loading {2:P0}, state {3}",
			frame, Time.time, gameGlobal.totalLoadingProgress, gameGlobal.gameState));
		foreach (UIPanel p in Sorted(Object.FindObjectsOfType<UIPanel>()))
			Console.WriteLine("[" + Path(p.gameObject) + "]");
		foreach (UILabel l in Sorted(Object.FindObjectsOfType<UILabel>()))
			if (l.enabled)
				Console.WriteLine("  " + Path(l.gameObject) + ": \"" + l.text.Replace("\n", "\\n") + "\"");
		foreach (UnityEngine.UI.Text l in Sorted(Object.FindObjectsOfType<UnityEngine.UI.Text>()))
			if (l.enabled && l.text.Length > 0)
				Console.WriteLine("  " + Path(l.gameObject) + ": \"" + l.text.Replace("\n", "\\n") + "\"");
	}
}
