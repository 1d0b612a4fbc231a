/// <summary>
/// Betting cycle states; None is zero, which is the value of an unset field.
/// </summary>
public enum BettingState
{
	None = 0,
	Betting,
	Racing,
	Initializing
}
