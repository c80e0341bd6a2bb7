// Stand-in for the Unity engine: Time and EngineLoop, the one frame-loop entry for host/ and tests (stand-in's own).
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_Unscaled, s_FixedTime;
		internal static float s_Delta, s_UnscaledDelta;
		internal static bool s_InFixed;

		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
		public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
		public static float unscaledTime { get { return (float)s_Unscaled; } }
		// The stand-in's "real" clock is its frame clock (unscaled game time), so runs repeat exactly.
		public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_Time = s_Unscaled = s_FixedTime = 0;
			s_Delta = s_UnscaledDelta = 0f;
			s_InFixed = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public static class EngineLoop
	{
		// One frame of dt seconds: time, input, starts, fixed steps (FixedUpdate, physics, WaitForFixedUpdate), Update,
		// coroutines, LateUpdate, end of frame, pending destroys, scene loads.
		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.s_UnscaledDelta = dt;
			Time.s_Delta = dt * Time.timeScale;
			Time.s_Unscaled += dt;
			Time.s_Time += Time.s_Delta;
			Input.Step();
			Life.RunStarts();
			while (Time.fixedDeltaTime > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixed = true;
				try
				{
					Coroutines.s_Step++;
					Life.RunTick(Life.Tick.Fixed);
					Physics2D.Simulate(Time.fixedDeltaTime);
					Coroutines.Pass(Coroutines.Phase.Fixed);
				}
				finally { Time.s_InFixed = false; }
			}
			Life.RunStarts();
			Life.RunTick(Life.Tick.Update);
			Coroutines.Pass(Coroutines.Phase.Frame);
			Life.RunTick(Life.Tick.Late);
			Coroutines.Pass(Coroutines.Phase.EndOfFrame);
			Life.RunDestroys();
			SceneManagement.SceneManager.Step();
		}

		public static void RunFrames(int n, float dt = 1f / 60f)
		{
			for (int i = 0; i < n; i++) Frame(dt);
		}

		public static void RunSeconds(float seconds)
		{
			RunFrames((int)System.Math.Ceiling(seconds * 60f - 1e-3));
		}

		// For tests: destroys every object (no messages), clears scenes, time, input, coroutines; keeps scene builders.
		public static void Reset()
		{
			Life.Reset();
			Coroutines.Reset();
			SceneManagement.SceneManager.Reset();
			Input.Reset();
			Time.Reset();
			Random.Reseed();
			Application.Reset();
		}
	}
}
