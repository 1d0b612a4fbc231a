/// <summary>
/// Four light states, with Off at zero as the default value.
/// </summary>
public enum LightState
{
	Off,
	OffOnSingle,
	OnRound,
	OffOnWhole
}
