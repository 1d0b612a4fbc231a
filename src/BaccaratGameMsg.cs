/// <summary>
/// Baccarat round signals: betting starts, the game starts, and time runs out.
/// </summary>
public enum BaccaratGameMsg
{
	BETTING_START,
	GAME_START,
	TIME_OVER
}
