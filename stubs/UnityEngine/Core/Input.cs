// Stand-in for the Unity engine: Input with one touch fed from outside (TouchDown/TouchMove/TouchUp, stand-in's own); the mouse mirrors it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		enum Kind { Down, Move, Up }
		static readonly Queue<(Kind, Vector2)> s_Events = new Queue<(Kind, Vector2)>();
		static bool s_Touching;
		static Touch s_Touch;

		// Each takes effect on the next frame: Began, then Moved/Stationary, Ended for one frame, then no touch.
		public static void TouchDown(float x, float y) { s_Events.Enqueue((Kind.Down, new Vector2(x, y))); }
		public static void TouchMove(float x, float y) { s_Events.Enqueue((Kind.Move, new Vector2(x, y))); }
		public static void TouchUp() { s_Events.Enqueue((Kind.Up, s_Touch.position)); }

		public static int touchCount { get { return s_Touching ? 1 : 0; } }
		public static Touch[] touches { get { return s_Touching ? new[] { s_Touch } : new Touch[0]; } }
		public static Touch GetTouch(int index)
		{
			if (!s_Touching || index != 0) throw new ArgumentException("Index out of bounds.");
			return s_Touch;
		}
		public static Vector3 mousePosition { get { return new Vector3(s_Touch.position.x, s_Touch.position.y, 0f); } }
		public static bool GetMouseButton(int button) { return button == 0 && s_Touching && s_Touch.phase != TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Touching && s_Touch.phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Touching && s_Touch.phase == TouchPhase.Ended; }

		// One phase change per frame, so a down and an up fed together still give a Began frame and an Ended frame.
		internal static void Step()
		{
			if (s_Touching && s_Touch.phase == TouchPhase.Ended) s_Touching = false;
			s_Touch.deltaPosition = new Vector2(0f, 0f);
			s_Touch.deltaTime = Time.unscaledDeltaTime;
			while (s_Events.Count > 0)
			{
				(Kind kind, Vector2 pos) = s_Events.Peek();
				if (kind != Kind.Down && !s_Touching) { s_Events.Dequeue(); continue; }
				if (kind == Kind.Down && !s_Touching)
				{
					s_Events.Dequeue();
					s_Touching = true;
					// Every touch gets a tap count of 1 here, whereas Unity raises tapCount for
					// quick repeated taps.
					s_Touch = new Touch { fingerId = 0, position = pos, tapCount = 1, phase = TouchPhase.Began, deltaTime = Time.unscaledDeltaTime };
					return;
				}
				if (kind == Kind.Up)
				{
					s_Events.Dequeue();
					s_Touch.phase = TouchPhase.Ended;
					return;
				}
				Vector2 from = s_Touch.position;
				s_Events.Dequeue();
				while (s_Events.Count > 0 && s_Events.Peek().Item1 == Kind.Move) pos = s_Events.Dequeue().Item2;
				s_Touch.position = pos;
				s_Touch.deltaPosition = new Vector2(pos.x - from.x, pos.y - from.y);
				s_Touch.phase = TouchPhase.Moved;
				return;
			}
			if (s_Touching) s_Touch.phase = TouchPhase.Stationary;
		}

		internal static void Reset()
		{
			s_Events.Clear();
			s_Touching = false;
			s_Touch = new Touch();
		}
	}
}
