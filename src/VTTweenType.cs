/// <summary>
/// Lists the easing kinds a tween can be given, by name only.
/// </summary>
public enum VTTweenType
{
	Linear,
	OutCirc,
	InCirc,
	InCubic,
	SimpleQuad,
}
