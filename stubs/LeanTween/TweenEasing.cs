// Replacement for LeanTween and DOTween: the easing curves both use, picked by ease name.
using System;

internal static class TweenEasing
{
	// "easeOutBack" (LeanTween) or "OutBack" (DOTween); a name without In/Out is linear.
	public static Func<float, float> ByName(string name)
	{
		if (name.StartsWith("ease")) name = name.Substring(4);
		if (name.StartsWith("InOut"))
		{
			Func<float, float> f = In(name.Substring(5));
			return t => t < 0.5f ? f(2f * t) * 0.5f : 1f - f(2f - 2f * t) * 0.5f;
		}
		if (name.StartsWith("In")) return In(name.Substring(2));
		if (name.StartsWith("Out"))
		{
			Func<float, float> f = In(name.Substring(3));
			return t => 1f - f(1f - t);
		}
		return t => t;
	}

	static Func<float, float> In(string family)
	{
		switch (family)
		{
			case "Quad": return t => t * t;
			case "Cubic": return t => t * t * t;
			case "Quart": return t => t * t * t * t;
			case "Quint": return t => t * t * t * t * t;
			case "Sine": return t => 1f - (float)Math.Cos(t * Math.PI / 2);
			case "Expo": return t => t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
			case "Circ": return t => 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
			case "Back": return t => t * t * (2.70158f * t - 1.70158f);
			default: return t => t;
		}
	}
}
