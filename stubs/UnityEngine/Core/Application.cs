// Stand-in for the Unity engine: Application (settings from the environment), RuntimePlatform, SystemLanguage, Screen.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		// GAME_DATA_DIR, read on every access (default ./savedata); created when missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "./savedata" : dir).TrimEnd('/', '\\');
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// GAME_SYSTEM_LANGUAGE names a SystemLanguage value; English by default.
		public static SystemLanguage systemLanguage
		{
			get
			{
				return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}

		// The stand-in plays the game's phone build.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool quitRequested { get; private set; }

		public static void Quit()
		{
			Life.SendToAll("OnApplicationQuit");
			quitRequested = true;
		}

		// The stand-in's own: the device pauses (true) or resumes (false) the app; OnApplicationPause goes to all.
		public static void Pause(bool paused)
		{
			Life.SendToAll("OnApplicationPause", new object[] { paused });
		}

		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }

		internal static void Reset() { quitRequested = false; targetFrameRate = -1; }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}
}
