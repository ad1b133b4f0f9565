/// <summary>
/// Where the current level stands: flying, won or lost.
/// </summary>
public enum eGameState
{
	PLAYING,
	WIN,
	GAMEOVER
}
