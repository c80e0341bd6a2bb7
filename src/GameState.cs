/// <summary>
/// Declares four GameState values, None first, so a default GameState is None.
/// </summary>
public enum GameState
{
	None,
	FirstRunOfApp,
	TitleScreen,
	MissionStarted,
}
