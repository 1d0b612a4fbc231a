/// <summary>
/// Baccarat hand outcomes, numbered differently from the matching BaccaratBetType members.
/// </summary>
public enum BaccaratWinSide
{
	PLAYER,
	BANKER,
	TIE
}
