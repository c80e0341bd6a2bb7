// Stand-in for the Unity engine: Debug (prints to the console as it comes) and Random (seeded by GAME_RANDOM_SEED).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		/// <summary>
		/// The context object is dropped here, while Unity uses it to link the console entry to
		/// that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		/// <summary>
		/// The log kind is written as a text prefix on standard output, whereas Unity records the
		/// log type beside the message and leaves the text unchanged.
		/// </summary>
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}

	public static class Random
	{
		static System.Random s_Rng = Create();

		static System.Random Create()
		{
			return int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();
		}
		internal static void Reseed() { s_Rng = Create(); }

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }
		/// <summary>
		/// NextDouble never returns 1, so this value lies in [0, 1), while Unity's Random.value can
		/// also be 1. A given seed also yields other numbers than Unity's own generator.
		/// </summary>
		public static float value { get { return (float)s_Rng.NextDouble(); } }

		// Max excluded for ints (Range(5, 5) is 5); both ends included for floats.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? s_Rng.Next(min, max) : s_Rng.Next(max + 1, min + 1);
		}
		public static float Range(float min, float max) { return min + (float)s_Rng.NextDouble() * (max - min); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					float x = Range(-1f, 1f), y = Range(-1f, 1f);
					if (x * x + y * y <= 1f) return new Vector2(x, y);
				}
			}
		}
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					float x = Range(-1f, 1f), y = Range(-1f, 1f), z = Range(-1f, 1f);
					if (x * x + y * y + z * z <= 1f) return new Vector3(x, y, z);
				}
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					float m = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
					if (m > 1e-4f) return new Vector3(v.x / m, v.y / m, v.z / m);
				}
			}
		}
	}
}
