/// <summary>
/// Declares the two values GameEndReason can take, StageSuccess and TimeOver.
/// </summary>
public enum GameEndReason
{
	StageSuccess,
	TimeOver,
}
