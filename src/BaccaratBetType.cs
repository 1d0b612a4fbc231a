/// <summary>
/// Sides a baccarat bet can be placed on, with NONE at zero meaning no bet.
/// </summary>
public enum BaccaratBetType
{
	NONE,
	BANKER,
	PLAYER,
	TIE
}
